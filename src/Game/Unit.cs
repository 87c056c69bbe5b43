/*
 * Drives one spawned unit. Start loads its stats from LevelConfig by unitType, faces it toward the
 * enemy side and snaps it to the ground. Update then attacks the closest target or advances, while
 * healers instead hold a position behind the front. Boost and stun are remaining seconds that
 * speed up or slow down movement and cooldown through BuffedDeltaTime. When health drops to zero,
 * TakeDamage spawns the death effect, and the next Update removes the unit from LevelLogic's
 * targets and destroys it.
 */
using UnityEngine;

namespace Game
{
	public class Unit : Target
	{
		public UnitType unitType = UnitType.Sword;
		/// <summary>
		/// True for player 1's units, which move toward positive x.
		/// </summary>
		bool goRight;
		Vector2 size;
		float moveSpeed;
		public float boost;
		public float stun;

		public RuntimeAnimatorController player1Controller, player2Controller;
		/// <summary>
		/// Height above the ground hit: 0 to 0.3 for walkers and 1 to 1.3 for fliers.
		/// </summary>
		float offset;
		Animator animator;
		SpriteRenderer spriteRenderer;

		/// <summary>
		/// Scales deltaTime by active buffs. With deltaTime 0.02, boost_percent 0.5 and
		/// stun_percent 0.25, boost alone gives 0.03, stun alone 0.015, and both together 0.025.
		/// </summary>
		float BuffedDeltaTime()
		{
			float deltaT = deltaTime;
			if(boost > 0)
				deltaT += deltaTime * LevelConfig.boost_percent;
			if(stun > 0)
				deltaT -= deltaTime * LevelConfig.stun_percent;
			return deltaT;
		}

		// Use this for initialization
		void Start()
		{
			spriteRenderer = GetComponent<SpriteRenderer>();
			animator = GetComponent<Animator>();
			// Needs castle set before Start runs, as Castle.TrainUnit does right after
			// Instantiate.
			if(castle.playerNum == 1)
				animator.runtimeAnimatorController = player1Controller;
			else
				animator.runtimeAnimatorController = player2Controller;
			isUnit = true;
			flies = false;
			if(unitType == UnitType.Sword)
			{
				health = LevelConfig.sword_health;
				maxHealth = LevelConfig.sword_health;
				moveSpeed = LevelConfig.sword_speed;
				attackDamage = LevelConfig.sword_attackDamage;
                attackRate = LevelConfig.sword_attackRate;
                attackDistance = LevelConfig.sword_attakDistance;
				attackBlast = LevelConfig.sword_attackBlast;
				attacksAir = LevelConfig.sword_attacksAir;
				attacksGround = LevelConfig.sword_attacksGround;
			}
			else if(unitType == UnitType.Archer)
			{
				health = LevelConfig.archer_health;
				maxHealth = LevelConfig.archer_health;
				moveSpeed = LevelConfig.archer_speed;
				attackDamage = LevelConfig.archer_attackDamage;
                attackRate = LevelConfig.archer_attackRate;
                attackDistance = LevelConfig.archer_attakDistance;
				attackBlast = LevelConfig.archer_attackBlast;
				attacksAir = LevelConfig.archer_attacksAir;
				attacksGround = LevelConfig.archer_attacksGround;
			}
			else if(unitType == UnitType.Heal)
			{
				health = LevelConfig.heal_health;
				maxHealth = LevelConfig.heal_health;
				moveSpeed = LevelConfig.heal_speed;
				attackDamage = LevelConfig.heal_attackDamage;
                attackRate = LevelConfig.heal_attackRate;
                attackDistance = LevelConfig.heal_attakDistance;
				attackBlast = LevelConfig.heal_attackBlast;
				attacksAir = LevelConfig.heal_attacksAir;
				attacksGround = LevelConfig.heal_attacksGround;
			}
			else if(unitType == UnitType.Mace)
			{
				moveSpeed = LevelConfig.mace_speed;
				health = LevelConfig.mace_health;
				maxHealth = LevelConfig.mace_health;
				attackDamage = LevelConfig.mace_attackDamage;
                attackRate = LevelConfig.mace_attackRate;
                attackDistance = LevelConfig.mace_attakDistance;
				attackBlast = LevelConfig.mace_attackBlast;
				attacksAir = LevelConfig.mace_attacksAir;
				attacksGround = LevelConfig.mace_attacksGround;
			}
			else if(unitType == UnitType.Dragon)
			{
				flies = true;
				moveSpeed = LevelConfig.dragon_speed;
				health = LevelConfig.dragon_health;
				maxHealth = LevelConfig.dragon_health;
				attackDamage = LevelConfig.dragon_attackDamage;
                attackRate = LevelConfig.dragon_attackRate;
                attackDistance = LevelConfig.dragon_attakDistance;
				attackBlast = LevelConfig.dragon_attackBlast;
				attacksAir = LevelConfig.dragon_attacksAir;
				attacksGround = LevelConfig.dragon_attacksGround;
			}
			// Spreads the distance by a random ±10%.
			attackDistance += attackDistance * (Random.value * 0.2f - 0.1f);
			if(castle != null)
			{
				// Player 1's units face and walk right; the sprite is flipped for player 2.
				goRight = castle.playerNum == 1;
				spriteRenderer.flipX = !goRight;
				size = GetSize();
				offset = Random.value * 0.3f;
				if(flies)
					offset = 1 + Random.value * 0.3f;
				MoveToGround();
			}
		}
		
		void Update()
		{
			// Buff timers count down in plain deltaTime, not buffed time.
			if(boost > 0) boost-=deltaTime;
			if(stun > 0) stun-=deltaTime;
			if(health > 0)
			{
				//auto shoot
				if(attackCooldown > 0)
				{
					// The cooldown stops at zero or below and is refilled only when a shot is
					// fired.
					attackCooldown -= BuffedDeltaTime();
				}
				if(castle != null)
				{
					if(unitType == UnitType.Heal)
					{
						Target closestTarget = GetClosestTarget(false, true, true);
						// Only hurt allies are healed. A closest ally at full health sends the
						// healer to its positioning branch instead.
						if(closestTarget != null && ((Unit)closestTarget).health < ((Unit)closestTarget).maxHealth)
						{
							if(attackCooldown <= 0)
							{
								animator.SetInteger("AnimState", 2);
								Projectile newProjectle = (Instantiate(LevelLogic.instance.lifeForce) as GameObject).GetComponent<Projectile>();
								newProjectle.damage = attackDamage;
								newProjectle.blast = attackBlast;
								newProjectle.parentTarget = this;
								newProjectle.finalTarget = closestTarget;
								attackCooldown = attackRate;
							}
							else if(attackCooldown > 0.2f)
							{
								animator.SetInteger("AnimState", 0);
							}
						}
						else
						{
							animator.SetInteger("AnimState", 1);
							// A healer with no one to heal keeps 0.2 to 1.3 units behind the
							// front friendly unit: it walks forward when farther, backs off when
							// nearer, and waits there or when no unit is ahead.
							if(IsUnitAhead(1.3f))
							{
								spriteRenderer.flipX = !goRight;
								ChangePosX((goRight ? 1 : -1) * BuffedDeltaTime() * moveSpeed, true);
							}
							else if(IsUnitAhead(0.2f) || !IsUnitAhead(0))
							{
								// While backing off or waiting, the healer faces its own castle.
								spriteRenderer.flipX = goRight;
								animator.SetInteger("AnimState", 0);
							}
							else
							{
								spriteRenderer.flipX = goRight;
								ChangePosX((goRight ? -1 : 1) * BuffedDeltaTime() * moveSpeed, true);
							}
							MoveToGround();
						}
					}
					else
					{
						// Other units look only for enemies. Archers fire arrows, dragons fire
						// bombs, and sword and mace hits are melee projectiles.
						Target closestTarget = GetClosestTarget(true, false, false);
						if(closestTarget != null)
						{
							if(attackCooldown <= 0)
							{
								animator.SetInteger("AnimState", 2);
								if(unitType == UnitType.Archer)
								{
									Projectile newArrow = (Instantiate(LevelLogic.instance.arrow) as GameObject).GetComponent<Projectile>();
									newArrow.damage = attackDamage;
									newArrow.blast = attackBlast;
									newArrow.parentTarget = this;
									newArrow.finalTarget = closestTarget;
									newArrow.unitType = unitType;
								}
								else if(unitType == UnitType.Dragon)
								{
									Projectile newProjectle = (Instantiate(LevelLogic.instance.bomb) as GameObject).GetComponent<Projectile>();
									newProjectle.damage = attackDamage;
									newProjectle.blast = attackBlast;
									newProjectle.parentTarget = this;
									newProjectle.finalTarget = closestTarget;
									newProjectle.unitType = unitType;
								}
								else
								{
									Projectile newMelee = (Instantiate(LevelLogic.instance.melee) as GameObject).GetComponent<Projectile>();
									newMelee.damage = attackDamage;
									newMelee.blast = attackBlast;
									newMelee.parentTarget = this;
									newMelee.finalTarget = closestTarget;
									newMelee.unitType = unitType;
								}
								attackCooldown = attackRate;
							}
							else if(attackCooldown > 0.2f)
							{
								// Idle is set only while more than 0.2 seconds of cooldown remain;
								// below that the animator state is left as it is.
								animator.SetInteger("AnimState", 0);
							}
						}
						else
						{
							animator.SetInteger("AnimState", 1);
							// With no target found, the unit walks toward the enemy side and
							// re-snaps to the ground.
							ChangePosX((goRight ? 1 : -1) * BuffedDeltaTime() * moveSpeed, true);
							MoveToGround();
						}
					}
				}
			}
			else
			{
				LevelLogic.instance.targets.Remove(this);
				if(healthBar != null)
					healthBar.Delete();
				Object.Destroy(gameObject);
			}
		}
		void MoveToGround()
		{
			// Casts 400 units straight down against layer mask 1, Unity's Default layer. With no
			// hit, the height is left unchanged.
			RaycastHit2D raycastHit = Physics2D.Raycast(transform.position, Vector2.down, 400f, 1);
			if (raycastHit)
			{
				// The centre sits half the size's height plus offset above the hit point.
				ChangePosY(raycastHit.point.y + size.y/2 + offset);
			}
		}
		public override void TakeDamage(float damage)
		{
			base.TakeDamage(damage);
			// The death effect is spawned at z -10; Update removes and destroys the unit
			// afterwards.
			if(health <= 0)
			{
				GameObject deadEffect = Instantiate(LevelLogic.instance.deadEffect) as GameObject;
				deadEffect.transform.position = new Vector3(transform.position.x, transform.position.y, -10f);
			}
		}
	}
}

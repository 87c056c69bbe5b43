/*
 * A tower starts destroyed, with zero health. While destroyed, each frame in which
 * IsUnitAhead(0.2f) holds restores a fifth of tower_health. Once alive, it regenerates toward
 * maxHealth and, if it has a castle, shoots arrows at the closest valid target.
 */
using UnityEngine;

namespace Game
{
	public class Tower : Target
	{
		// Use this for initialization
		public void Start()
		{
			health = 0;
			maxHealth = LevelConfig.tower_health;
			attackDamage = LevelConfig.tower_attackDamage;
			attackRate = LevelConfig.tower_attackRate;
			attackDistance = LevelConfig.tower_attackDistance;
			attackBlast = LevelConfig.tower_attackBlast;
			attacksAir = true;
			attacksGround = true;
		}
		
		// Update is called once per frame
		void Update()
		{
			if(health > 0)
			{
				// Passing negative damage heals. With tower_regenerationPercentPerSecond at 0.02,
				// the tower regains 2% of tower_health each second.
				if(health < maxHealth)
					TakeDamage(-LevelConfig.tower_health * LevelConfig.tower_regenerationPercentPerSecond * deltaTime);
				if(castle != null)
				{
					//shoot
					if(attackCooldown > 0)
					{
						attackCooldown -= deltaTime;
					}
					else
					{
						Target closestTarget = GetClosestTarget(true, true, false);
						if(closestTarget != null && ((closestTarget.flies && attacksAir) || (!closestTarget.flies && attacksGround)))
						{
							Projectile newObject = (Instantiate(LevelLogic.instance.arrow) as GameObject).GetComponent<Projectile>();
							newObject.damage = attackDamage;
							newObject.blast = attackBlast;
							newObject.parentTarget = this;
							newObject.finalTarget = closestTarget;
							newObject.unitType = UnitType.Archer;
							attackCooldown = attackRate;
						}
					}
				}
			}
			else if(IsUnitAhead(0.2f))
			{
				TakeDamage(-LevelConfig.tower_health / 5);
			}
		}

		public override void TakeDamage(float damage)
		{
			base.TakeDamage(damage);
			// Each call that leaves health at or below zero spawns the wreck effect at z -10.
			if(health <= 0)
			{
				GameObject deadEffect = Instantiate(LevelLogic.instance.towerDestroyEffect) as GameObject;
				deadEffect.transform.position = new Vector3(transform.position.x, transform.position.y, -10f);
			}
		}
	}
}

/*
 * Base class for anything that can be attacked. Each instance adds itself to LevelLogic's shared
 * target list on Awake, and GetClosestTarget, IsUnitAhead and Spell all scan that list. TakeDamage
 * keeps health between 0 and maxHealth and creates a health bar on first need, shown only while
 * the target is damaged. Sides are told apart by comparing castle references.
 */
using UnityEngine;
using Base;

namespace Game
{
	public class Target : BaseMonoBehaviour
	{
		public float health = 1;
		public float maxHealth = 1;

		public Castle castle;
		public bool flies;
		
		protected float attackDamage;
		protected float attackRate;
		protected float attackDistance;
		protected float attackBlast;
		protected bool attacksAir;
		protected bool attacksGround;
		public bool isUnit;

		protected float attackCooldown;

		protected BaseFillBar healthBar;

		/// <summary>
		/// An override that skips calling base leaves the object out of the target list, so nothing
		/// can find or hit it.
		/// </summary>
		protected virtual void Awake () {
			LevelLogic.instance.targets.Add(this);
		}
		
		public virtual void TakeDamage(float damage) {
			health -= damage;
			// At zero, health is pinned and the bar is left as it was; GetClosestTarget and Spell
			// skip targets at zero health.
			if(health <= 0) {
				health = 0;
			}else {
				if(health > maxHealth) health = maxHealth;
				
				if(healthBar == null) {
					healthBar = ((GameObject)GameObject.Instantiate(LevelLogic.instance.healthBar)).GetComponentInChildren<BaseFillBar>();
					healthBar.FollowObject(gameObject, new Vector2(0, 0.5f));
				}
				if(health < maxHealth) {
					// For example, health 3 of 5 shows the bar at 0.6.
					healthBar.percent = health/maxHealth;
					healthBar.Show(true);
				}else
					healthBar.Show(false);
			}
		}

		/// <summary>
		/// Returns the nearest qualifying target by horizontal distance, or null if none qualifies.
		/// With enemy set it picks other castles; otherwise it picks this castle. onlyLowHealth
		/// keeps only targets below max health. When two targets are equally near, the earlier
		/// entry in the list wins.
		/// </summary>
		protected virtual Target GetClosestTarget(bool enemy, bool onlyUnits, bool onlyLowHealth) {
			Target foundTarget = null;
			float foundTargetDistance = 0;

			foreach(Target target in LevelLogic.instance.targets) {
				if(onlyLowHealth && target.health >= target.maxHealth)
					continue;
				if(onlyUnits && target.isUnit == false)
					continue;
				if(target == this)
					continue;
				if(enemy && target.castle == castle)
					continue;
				if(!enemy && target.castle != castle)
					continue;
				if(target.health <= 0)
					continue;
				if(target.flies && !attacksAir)
					continue;
				if(!target.flies && !attacksGround)
					continue;
				float distance = Mathf.Abs(transform.position.x - target.transform.position.x);
				if(distance >= attackDistance)
					continue;
				if(foundTarget == null || distance < foundTargetDistance) {
					foundTarget = target;
					foundTargetDistance = distance;
				}
			}

			return foundTarget;
		}

		/// <summary>
		/// True if another unit of this castle is more than extraDistance past this one on x: at
		/// larger x for player 1, at smaller x for player 2. Any other playerNum returns false.
		/// </summary>
		protected virtual bool IsUnitAhead(float extraDistance) {
			foreach(Target target in LevelLogic.instance.targets) {
				if(target.castle != castle)
					continue;
				if(!target.isUnit)
					continue;
				if(target == this)
					continue;
				if(castle.playerNum == 1 && target.transform.position.x > transform.position.x + extraDistance)
					return true;
				if(castle.playerNum == 2 && target.transform.position.x < transform.position.x - extraDistance)
					return true;
			}
			return false;
		}
	}
}

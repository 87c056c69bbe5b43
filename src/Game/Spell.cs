/*
 * A one-shot spell object. On Start it applies its spell type to the units in LevelLogic's target
 * list, then destroys itself whether or not castle was set. Boost affects living units of the
 * caster's castle; Storm and Stun affect living units of every other castle. Each affected unit
 * gets an effect instance parented to it.
 */
using UnityEngine;
using Base;

namespace Game {
	public class Spell : BaseMonoBehaviour {
		public Castle castle;
		public SpellType spellType;
		
		void Start () {
			if(castle != null) {
				switch(spellType) {
				case SpellType.Boost:
					CastBoost();
					break;
				case SpellType.Storm:
					CastStorm();
					break;
				case SpellType.Stun:
					CastStun();
					break;
				}
			}
			
			GameObject.Destroy(gameObject);
		}
		
		void CastBoost() {
			// Gets units of the same player and boost them
			foreach(Target target in LevelLogic.instance.targets) {
				if(!target.isUnit ||target.castle != castle || target.health <= 0)
					continue;
				
				Unit unit = (Unit)target;
				unit.boost = LevelConfig.boost_time;
				
				GameObject effect = (GameObject)GameObject.Instantiate(LevelLogic.instance.boostEffect);
				effect.transform.parent = unit.gameObject.transform;
				// Places the effect half the unit's height below its pivot, at its bottom edge,
				// with a local z of -10.
				effect.transform.localPosition = new Vector3(0, -unit.GetSize().y/2, -10);
			}
		}
		
		void CastStorm() {
			// Gets units of the enemy and hit them
			foreach(Target target in LevelLogic.instance.targets) {
				if(!target.isUnit || target.castle == castle || target.health <= 0)
					continue;

				Unit unit = (Unit)target;
				unit.TakeDamage(unit.health * LevelConfig.storm_percent);

				GameObject effect = (GameObject)GameObject.Instantiate(LevelLogic.instance.stormEffect);
				effect.transform.parent = unit.gameObject.transform;
				// Unlike boost and stun, the storm effect sits at the unit's pivot rather than its
				// bottom edge.
				effect.transform.localPosition = new Vector3(0, 0, -10);
			}
		}
		
		void CastStun() {
			// Gets units of the enemy and stun them
			foreach(Target target in LevelLogic.instance.targets) {
				if(!target.isUnit || target.castle == castle || target.health <= 0)
					continue;

				Unit unit = (Unit)target;
				unit.stun = LevelConfig.stun_time;

				GameObject effect = (GameObject)GameObject.Instantiate(LevelLogic.instance.stunEffect);
				effect.transform.parent = unit.gameObject.transform;
				effect.transform.localPosition = new Vector3(0, -unit.GetSize().y/2, -10);
			}
		}
	}
}

using System.Collections.Generic;
using Base;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Level Logic: holds every live target and the prefabs that castles, units and spells create.
	/// </summary>
	public class LevelLogic : BaseGameLogic
	{
		/// <summary>
		///  Singleton pointing to the instance of this class
		/// </summary>
		public static LevelLogic instance = null;

		public List<Target> targets = new List<Target>();

		public GameObject unitSword, unitArcher, unitHeal, unitMace, unitDragon;
		public GameObject spellStun, spellStorm, spellBoost;
		public GameObject arrow, bomb, melee, lifeForce;
		public GameObject healthBar;
		public GameObject deadEffect, towerDestroyEffect, boostEffect, stormEffect, stunEffect;

		/// <summary>
		/// Awake is called before Start.
		/// </summary>
		protected override void Awake()
		{
			instance = this;
		}
	}
}

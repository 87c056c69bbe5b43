/*
 * Tuning values for a level, kept as mutable static fields. Spell reads the boost and stun times
 * and the storm percent.
 */
namespace Game
{
	public class LevelConfig {
		#region Training
		public static float training_totalTime = 8;
		#endregion

		#region Castle
		/// <summary>
		/// Castle and tower entries have attack values but no speed and no flags for hitting ground
		/// or air targets.
		/// </summary>
		public static float castle_health = 60;
		public static float castle_attackRate = 1;
		/// <summary>
		/// Target.GetClosestTarget compares attackDistance only against horizontal x separation,
		/// and a target exactly at that distance is excluded.
		/// </summary>
		public static float castle_attackDistance = 1.5f;
		public static float castle_attackDamage = 2;
		public static float castle_attackBlast = 0.5f;
		#endregion
		#region Tower
		public static float tower_health = 40;
		public static float tower_attackRate = 1;
		public static float tower_attackDistance = 1.5f;
		public static float tower_attackDamage = 1;
		public static float tower_attackBlast = 0;
		public static float tower_regenerationPercentPerSecond = 0.01f;
		#endregion
		#region Sword
		public static float sword_health = 5;
		public static float sword_speed = 0.3f;
		public static float sword_attackRate = 2;
		public static float sword_attakDistance = 0.2f;
		public static float sword_attackDamage = 1;
		public static float sword_attackBlast = 0;
		/// <summary>
		/// GetClosestTarget skips every flying target when attacksAir is false, and every grounded
		/// target when attacksGround is false.
		/// </summary>
		public static bool sword_attacksGround = true;
		public static bool sword_attacksAir = false;
		#endregion
		#region Archer
		public static float archer_health = 3;
		public static float archer_speed = 0.3f;
		public static float archer_attackRate = 2;
		public static float archer_attakDistance = 1;
		public static float archer_attackDamage = 1;
		public static float archer_attackBlast = 0;
		public static bool archer_attacksGround = true;
		public static bool archer_attacksAir = true;
		#endregion
		#region Heal
		public static float heal_health = 2;
		public static float heal_speed = 0.2f;
		public static float heal_attackRate = 0.5f;
		public static float heal_attakDistance = 1.5f;
		/// <summary>
		/// Target.TakeDamage subtracts damage, so a negative value heals. For example, 1 health of
		/// 2 becomes 1.5, and healing never goes above maxHealth.
		/// </summary>
		public static float heal_attackDamage = -0.5f;
		public static float heal_attackBlast = 0;
		public static bool heal_attacksGround = true;
		public static bool heal_attacksAir = true;
		#endregion
		#region Mace
		public static float mace_health = 15;
		public static float mace_speed = 0.15f;
		public static float mace_attackRate = 3;
		public static float mace_attakDistance = 0.3f;
		public static float mace_attackDamage = 3;
		public static float mace_attackBlast = 0.5f;
		public static bool mace_attacksGround = true;
		public static bool mace_attacksAir = false;
		#endregion
		#region Dragon
		public static float dragon_health = 10;
		public static float dragon_speed = 0.15f;
		public static float dragon_attackRate = 3;
		public static float dragon_attakDistance = 1;
		public static float dragon_attackDamage = 2;
		public static float dragon_attackBlast = 0.5f;
		public static bool dragon_attacksGround = true;
		public static bool dragon_attacksAir = true;
		#endregion

		#region Stun
		/// <summary>
		/// Spell.CastStun copies this value into each enemy unit's stun field.
		/// </summary>
		public static float stun_time = 3;
		public static float stun_percent = 0.6f;
		#endregion
		#region Storm
		/// <summary>
		/// Spell.CastStorm deals this fraction of a unit's current health, so a unit with 5 health
		/// takes 1.5 and keeps 3.5. Because the fraction is below 1, a storm alone never brings
		/// health to zero.
		/// </summary>
		public static float storm_percent = 0.3f;
		#endregion
		#region Boost
		/// <summary>
		/// Spell.CastBoost copies this value into each friendly unit's boost field.
		/// </summary>
		public static float boost_time = 5;
		public static float boost_percent = 1;
		#endregion
	}
}

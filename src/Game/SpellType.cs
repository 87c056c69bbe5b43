/*
 * Names three spells, in the order CastSpell maps to orders one to three.
 */
namespace Game
{
	public enum SpellType
	{
		Stun,
		Storm,
		Boost
	}
}

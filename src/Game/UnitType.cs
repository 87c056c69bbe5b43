/*
 * Unit kinds, in the order TrainUnit maps to orders one to five.
 */
namespace Game
{
	public enum UnitType
	{
		Sword,
		Archer,
		Heal,
		Mace,
		Dragon
	}
}

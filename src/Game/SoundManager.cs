namespace Game
{
	/// <summary>
	/// No members of its own; the base class gets this type as its type argument.
	/// </summary>
	public class SoundManager : Base.BaseSoundManager<SoundManager>
	{
	}
}

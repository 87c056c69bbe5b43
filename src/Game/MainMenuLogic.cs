using Base;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Game
{
	/// <summary>
	/// Main Menu Logic
	/// </summary>
	public class MainMenuLogic : BaseGameLogic
	{
		/// <summary>
		///  Singleton pointing to the instance of this class
		/// </summary>
		public static MainMenuLogic instance = null;

		/// <summary>
		/// Awake is called before Start.
		/// </summary>
		protected override void Awake()
		{
			// The most recent instance overwrites the static instance. No duplicate check is made.
			instance = this;
		}
	}
}

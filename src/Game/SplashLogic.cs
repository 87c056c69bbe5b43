using Base;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Game
{
	/// <summary>
	/// Splash Logic
	/// </summary>
	public class SplashLogic : BaseGameLogic
	{
		/// <summary>
		///  Singleton pointing to the instance of this class
		/// </summary>
		public static SplashLogic instance = null;

		/// <summary>
		/// Awake is called before Start.
		/// </summary>
		protected override void Awake()
		{
			// The last object to run Awake becomes the instance. No duplicate check is made.
			instance = this;
		}
	}
}

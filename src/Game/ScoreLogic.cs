using Base;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Game
{
	/// <summary>
	/// Score Logic
	/// </summary>
	public class ScoreLogic : BaseGameLogic
	{
		/// <summary>
		///  Singleton pointing to the instance of this class
		/// </summary>
		public static ScoreLogic instance = null;

		/// <summary>
		/// Awake is called before Start.
		/// </summary>
		protected override void Awake()
		{
			// Each new instance replaces the static reference. Other instances are neither checked
			// nor destroyed.
			instance = this;
		}
	}
}

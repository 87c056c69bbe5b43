using UnityEngine;
using UnityEngine.UI;

namespace Base
{
	public class BaseScoreLabel : BaseMonoBehaviour
	{

		public int score = 0;
		private int showScore = 0;
		public int step = 1000;
		private Text text;

		// Use this for initialization
		void Awake ()
		{
			text = GetComponent<Text> ();
		}
	
		// Update is called once per frame
		void Update ()
		{
			if (score != showScore) {
				// Moves at most step units per second; below half a unit per frame, rounding
				// leaves it stuck.
				showScore = Mathf.RoundToInt (Mathf.MoveTowards (showScore, score, step * Time.deltaTime));
				text.text = showScore.ToString ();
			}
		}
	}
}

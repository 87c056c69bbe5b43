/*
 * Animates HUD widgets for a demo. Update counts time down by 1000 per second from 100000. A
 * coroutine adds a random 0 to 1000 to the score every 5 seconds, plus one life and .1 on both
 * fill bars.
 */
using UnityEngine;
using System.Collections;

using Base;

namespace Demo {
	public class DemoMiscLogic : BaseGameLogic {

		public static DemoMiscLogic instance = null;

		public BaseScoreLabel scoreLabel = null;
		public BaseTimeLabel timeLabel = null;
		public BaseLivesCounter liveCounter = null;
		public BaseFillBar fillBar = null;
		public BaseFillBar fillBarUI = null;

		private float time = 100000;

		protected override void Awake () {
			instance = this;
		}

		private void Start() {

			StartCoroutine ("ChangeValues");
			// These resets run before the coroutine's first 5-second wait ends.
			liveCounter.currentLives = 0;

			fillBar.percent = 0;
			fillBarUI.percent = 0;

		}

		private void Update() {

			time -= Time.deltaTime * 1000;
			timeLabel.time = time;
		}

		IEnumerator ChangeValues() {

			while (true) {

				yield return new WaitForSeconds (5);
				scoreLabel.score += Mathf.RoundToInt (Random.value * 1000);
				liveCounter.currentLives += 1;

				fillBar.percent += .1f;
				fillBarUI.percent += .1f;

			}

		}

    }
}

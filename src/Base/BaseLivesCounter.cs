/*
 * Shows lives as a row of images, setting each one active or inactive on Start and whenever
 * currentLives is assigned.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Base {
	public class BaseLivesCounter : BaseMonoBehaviour {
		public Sprite activeLife;
		public Sprite inactiveLife;
		public List<Image> lifeImages;

		private int _currentLives = 3;

		public int currentLives {
			get {
				return _currentLives;
			}
			set {
				_currentLives = value;
				UpdateLives();
			}
		}
		
		private void Start() {
			UpdateLives();
		}
		
		private void UpdateLives() {
			for(int i = 0; i < lifeImages.Count; i++) {
				// With 5 images and 2 lives, images 0 and 1 are active and 2 to 4 are inactive.
				if (i < currentLives) {
					lifeImages[i].sprite = activeLife;
				}
				else {
					lifeImages[i].sprite = inactiveLife;
				}
			}
		}
	}
}

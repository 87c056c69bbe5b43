/*
 * Fills the slider with the castle's pressTime over training_totalTime, but only while the mode
 * matching this slider is active; otherwise it shows zero.
 */
using UnityEngine;
using UnityEngine.UI;
using Base;

namespace Game
{
	public class ProgressSlider : BaseMonoBehaviour
	{
		public Castle castle;
		public Slider slider;

		void Start()
		{
			slider = GetComponent<Slider>();
		}

		void Update()
		{
			if(castle != null)
			{
				if((castle.trainingUnits && this == castle.trainSlider) || ((castle.castingSpell && this == castle.castSlider)))
				{
					slider.value = castle.pressTime / LevelConfig.training_totalTime;
				}
				else
					slider.value = 0;
			}
		}


	}
}

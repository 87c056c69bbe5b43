/*
 * Every frame, writes the signed duration in `time` (seconds) as colon-separated text into the
 * Text component on this object. Awake caches that component, so it must run first and a Text must
 * be present.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Base
{
    public class BaseTimeLabel : BaseMonoBehaviour
    {
        public float time;
        public bool showZeroDays;
        public bool showZeroHours;
        public bool showZeroMinutes;
        public bool showMilliSeconds;
        
        private Text text;

        private void Awake()
        {
            text = GetComponent<Text>();
        }

        private void Update()
        {
            float absTime = Mathf.Abs(time);
            
            // Each unit subtracts the larger ones already taken, e.g. 90061.5 gives 1 day, 1 hour,
            // 1 minute, 1 second and 500 ms.
            int days = Mathf.FloorToInt(absTime / 24 / 3600);
            int hours = Mathf.FloorToInt((absTime - days * 24 * 3600) / 3600);
            int minutes = Mathf.FloorToInt((absTime - days * 24 * 3600 - hours * 3600) / 60);
            int seconds = Mathf.FloorToInt(absTime - days * 24 * 3600 - hours * 3600 - minutes * 60);
            int milliSeconds = Mathf.FloorToInt((absTime - Mathf.FloorToInt(absTime)) * 1000);

            // The sign comes from `time` and the digits from its absolute value, so -5 prints
            // "-05".
            text.text = time < 0 ? "-" : string.Empty;
            if (days > 0 || showZeroDays)
            {
                text.text += days.ToString().PadLeft(2, '0') + ":";
            }
            // Each condition includes every larger unit's condition, so once a unit is shown, all
            // smaller units are shown too.
            if (days > 0 || showZeroDays || hours > 0 || showZeroHours)
            {
                text.text += hours.ToString().PadLeft(2, '0') + ":";
            }
            if (days > 0 || showZeroDays || hours > 0 || showZeroHours || minutes > 0 || showZeroMinutes)
            {
                text.text += minutes.ToString().PadLeft(2, '0') + ":";
            }
            text.text += seconds.ToString().PadLeft(2, '0');
            if (showMilliSeconds)
            {
                text.text += "." + milliSeconds.ToString().PadLeft(3, '0');
            }
        }
    }
}

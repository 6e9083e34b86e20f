// Stand-in for the Unity engine: Slider.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        private float valueValue;

        public float value
        {
            get { return valueValue; }
            // Not clamped to 0..1 here, unlike Unity.
            set
            {
                if (valueValue == value) return;
                valueValue = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

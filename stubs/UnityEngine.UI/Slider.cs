// Stand-in for UnityEngine.UI.Slider: value kept within minValue..maxValue (rounded with wholeNumbers), onValueChanged on a change.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        public SliderEvent onValueChanged = new SliderEvent();
        float m_Min = 0f, m_Max = 1f, m_Value;
        bool m_WholeNumbers;

        /// <summary>Changing a limit re-clamps the value; a resulting change notifies.</summary>
        public float minValue { get { return m_Min; } set { m_Min = value; Set(m_Value, true); } }
        public float maxValue { get { return m_Max; } set { m_Max = value; Set(m_Value, true); } }
        public bool wholeNumbers { get { return m_WholeNumbers; } set { m_WholeNumbers = value; Set(m_Value, true); } }

        public float value { get { return m_Value; } set { Set(value, true); } }

        public void SetValueWithoutNotify(float input) { Set(input, false); }

        float Clamp(float v)
        {
            // Reversed limits are swapped here, so limits of 5 and 1 keep the value within 1..5;
            // Unity's Slider clamps with Mathf.Clamp(input, minValue, maxValue) and does not swap
            // them.
            float lo = Math.Min(m_Min, m_Max), hi = Math.Max(m_Min, m_Max);
            if (v < lo) v = lo;
            if (v > hi) v = hi;
            if (m_WholeNumbers) v = (float)Math.Round(v);
            return v;
        }

        void Set(float input, bool notify)
        {
            float v = Clamp(input);
            if (v == m_Value) return;
            m_Value = v;
            if (notify && onValueChanged != null) onValueChanged.Invoke(v);
        }

        protected internal override void OnCloned(Component source)
        {
            base.OnCloned(source);
            if (onValueChanged != null) onValueChanged = (SliderEvent)onValueChanged.CopyListeners();
        }
    }
}

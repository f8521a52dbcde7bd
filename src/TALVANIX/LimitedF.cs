/*
 * Float value kept within Min..Max. Its normalized form runs from 0 to 1, and the class converts
 * implicitly to float.
 */
using System;
using UnityEngine;

namespace TALVANIX
{
    [Serializable]
    public class LimitedF : LimitedValue<float>
    {
        public LimitedF() { }

        public LimitedF(float min, float max, float value)
        {
            Set(min, max);
            Value = value;
        }

        protected override float GetValueNormalized()
        {
            return Normalize(Value, Min, Max);
        }

        protected override void SetValueNormalized(float valueNormalized)
        {
            // The input is clamped to 0..1 first, so 0.25 in 10..20 gives 12.5 and 2 gives 20; the
            // Value setter then clamps and raises the change event.
            Value = Mathf.Clamp01(valueNormalized) * GetRange() + Min;
        }

        protected override float GetRange()
        {
            return Max - Min;
        }

        public static float Normalize(float value, float min, float max)
        {
            float range = max - min;
            // An empty or inverted range returns 0 instead of dividing by zero. Otherwise 15 in
            // 10..20 gives 0.5.
            if (range <= 0) return 0;
            value = Mathf.Clamp(value, min, max);
            value -= min;
            value /= range;
            return value;
        }

        public static float Normalize(float value, LimitedF r)
        {
            value = Mathf.Clamp(value, r.Min, r.Max);
            value -= r.Min;
            value /= r.GetRange();
            return value;
        }

        public static implicit operator float (LimitedF v)
        {
            return v.Value;
        }
    }
}

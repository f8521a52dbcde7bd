/*
 * Integer value kept within Min..Max. Its normalized form is a whole percentage from 0 to 100, not
 * a fraction from 0 to 1.
 */
using System;
using UnityEngine;

namespace TALVANIX
{
    [Serializable]
    public class LimitedI : LimitedValue<int>
    {

        public LimitedI(){ }

        public LimitedI(int min, int max, int value)
        {
            Set(min, max);
            Value = value;
        }

        protected override int GetValueNormalized()
        {
            int result = Normalize(Value, Min, Max);
            return result;
        }

        protected override void SetValueNormalized(int valueNormalized)
        {
            // Converts a percent back to a value, truncating: 50 in 10..20 gives 15, and 33 in
            // 0..10 gives 3.
            Value = (int)(Mathf.Clamp01(valueNormalized / 100f) * GetRange()) + Min;
        }

        protected override int GetRange()
        {
            return Max - Min;
        }

        /// <summary>
        /// Integer division truncates: 13 in 10..17 gives 300 / 7 = 42. Empty or inverted ranges
        /// return 0.
        /// </summary>
        public static int Normalize(int value, int min, int max)//0..100
        {
            int range = max - min;
            if (range <= 0) return 0;
            value = Mathf.Clamp(value, min, max);
            value -= min;
            value *= 100;
            value /= range;
            return value;
        }

        public static implicit operator int (LimitedI v)
        {
            return v.Value;
        }
    }
}

/*
 * Float range whose size is Max minus Min. The two-argument constructor sets both borders at once.
 */
using System;

namespace TALVANIX
{
    [Serializable]
    public class RangeF : Range<float>
    {
        public RangeF()
        {
        }

        public RangeF(float min, float max)
        {
            Set(min, max);
        }

        protected override float GetRange()
        {
            return Max - Min;
        }
    }
}

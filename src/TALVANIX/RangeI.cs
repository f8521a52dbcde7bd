/*
 * Int range whose size is Max minus Min. The two-argument constructor sets both borders at once.
 */
using System;

namespace TALVANIX
{
    [Serializable]
    public class RangeI : Range<int>
    {
        public RangeI()
        {
        }

        public RangeI(int min, int max)
        {
            Set(min, max);
        }

        protected override int GetRange()
        {
            return Max - Min;
        }
    }
}

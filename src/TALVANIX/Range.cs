/*
 * Ordered pair of borders, min and max, for a comparable struct type, with MinChanged and
 * MaxChanged events. Every write goes through Set, SetMinValue or SetMaxValue. Each one stores the
 * new border, runs CheckBorders so min never ends above max, then calls the virtual hooks that
 * raise the events. Subclasses give the size of the range.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using UnityEngine;


namespace TALVANIX
{
    [Serializable]
    public abstract class Range<T> : IComparable<T> where T : struct, IComparable<T>, IEquatable<T>
    {
        [SerializeField]
        private T min;
        [SerializeField]
        private T max;

        public readonly UEvent<Range<T>> MinChanged = new UEvent<Range<T>>();
        public readonly UEvent<Range<T>> MaxChanged = new UEvent<Range<T>>();

        /// <summary>
        /// Get size of range.
        /// </summary>
        protected abstract T GetRange();


        [XmlElement]
        public T Min
        {
            get { return GetMinValue(); }
            set { SetMinValue(value); }
        }

        [XmlElement]
        public T Max
        {
            get { return GetMaxValue(); }
            set { SetMaxValue(value); }
        }

        protected Range()
        {
        }

        /// <summary>
        /// Max value of value.
        /// </summary>
        public T GetMaxValue()
        {
            return max;
        }

        public void SetMaxValue(T maximum)
        {
            // Setting an equal maximum raises nothing. A new max below min also pulls min down to
            // it, and only OnMaxChanged is called.
            if (max.CompareTo(maximum) == 0)
                return;

            max = maximum;
            CheckBorders();
            OnMaxChanged();
        }

        public void SetMinValue(T minimum)
        {
            // Mirrors SetMaxValue, but a min above max is itself lowered to max by CheckBorders,
            // so SetMinValue(20) on 0..10 ends as 10..10.
            if (min.CompareTo(minimum) == 0)
                return;

            min = minimum;
            CheckBorders();
            OnMinChanged();
        }

        public T GetMinValue()
        {
            return min;
        }

        public Range<T> Clone()
        {
            // MemberwiseClone is shallow, so the clone shares the event objects, and their
            // listeners, with the original.
            return (Range<T>)MemberwiseClone();
        }

        public void Set(T minimum, T maximum)
        {
            T oldMin = min;
            T oldMax = max;

            min = minimum;
            max = maximum;
            // Both borders are stored before CheckBorders runs, so Set(20, 30) on 0..10 gives
            // 20..30, whereas SetMinValue(20) and then SetMaxValue(30) would give 10..30. Each
            // event fires only if its argument differs from the old border.
            CheckBorders();

            if (!minimum.Equals(oldMin))
                OnMinChanged();
            if (!maximum.Equals(oldMax))
                OnMaxChanged();
        }

        /// <summary>
        /// Both borders are copied at once through Set, so copying 30..40 onto 0..10 ends as 30..40.
        /// </summary>
        public virtual void SetFrom(Range<T> other)
        {
            Set(other.Min, other.Max);
        }

        /// <summary>
        /// Same as SetFrom, the other way round.
        /// </summary>
        public virtual void SetTo(Range<T> other)
        {
            other.Set(Min, Max);
        }

        public int CompareTo(T value)
        {
            // The sign says where the range lies relative to value: in 0..10, CompareTo(-1) is 1,
            // CompareTo(11) is -1 and CompareTo(5) is 0.
            if (Min.CompareTo(value) > 0)
                return 1;
            if (Max.CompareTo(value) < 0) 
                return -1;
            return 0;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{{\"Min\":{0},\"Max\":{1}}}", Min, Max);
        }

        private void CheckBorders()
        {
            int compareMinMax = min.CompareTo(max);
            // Example: min 8 with max 5 becomes 5..5.
            if (compareMinMax > 0)
            {
                min = max;
            }
        }

        public bool IsInsideRange(T value)
        {
            return CompareTo(value) == 0;
        }

        public bool IsGreater(T value)
        {
            // True when value lies above max, for example 11 in 0..10.
            return max.CompareTo(value) == -1;
        }

        public bool IsLess(T value)
        {
            // True when value lies below min, for example -1 in 0..10.
            return min.CompareTo(value) == 1;
        }

        protected virtual void OnMinChanged()
        {
            MinChanged.Invoke(this);
        }

        protected virtual void OnMaxChanged()
        {
            MaxChanged.Invoke(this);
        }
    }
}

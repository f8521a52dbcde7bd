/*
 * Range that also holds one value kept between Min and Max. SetValue clamps the value and raises
 * ValueChanged only when the value really changes. When Range moves a border, the OnMinChanged and
 * OnMaxChanged overrides pull the stored value back inside. Subclasses supply the normalized form.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using UnityEngine;


namespace TALVANIX
{
    [Serializable]
    public abstract class LimitedValue<T> : Range<T> where T : struct, IComparable<T>, IEquatable<T>
    {
        [SerializeField]
        private T value;

        [XmlElement]
        public T Value
        {
            get { return GetValue(); }
            set { SetValue(value); }
        }
        [XmlIgnore]
        public T ValueNormalized
        {
            get { return GetValueNormalized(); }
            set { SetValueNormalized(value); }
        }

        protected LimitedValue()
        {
        }

        protected abstract T GetValueNormalized();

        protected abstract void SetValueNormalized(T v);

        public readonly UEvent<LimitedValue<T>> ValueChanged = new UEvent<LimitedValue<T>>();

        protected override void OnMinChanged()
        {
            base.OnMinChanged();
            // MinChanged listeners run inside base.OnMinChanged, before this clamp, so they still
            // see the old value. The clamp writes the field directly and raises no ValueChanged.
            int compare = value.CompareTo(Min);
            if (compare < 0)
                value = Min;
        }

        protected override void OnMaxChanged()
        {
            base.OnMaxChanged();
            // The same applies on the upper border: MaxChanged fires first, and the value is
            // pulled down without a ValueChanged.
            int compare = value.CompareTo(Max);
            if (compare > 0)
                value = Max;
        }

        public void SetValue(T v)
        {
            // Example in 0..10 holding 5: SetValue(12) stores 10 and raises ValueChanged. A second
            // SetValue(15) also clamps to 10, matches the stored value and returns silently.
            if (v.CompareTo(Min) < 0)
                v = Min;
            else if (v.CompareTo(Max) > 0)
                v = Max;

            if (v.CompareTo(value) == 0)
                return;

            value = v;
            OnValueChanged();
        }

        public T GetValue()
        {
            return value;
        }

        public bool IsValueMinimal()
        {
            return value.Equals(Min);
        }

        public bool IsValueMaximal()
        {
            return value.Equals(Max);
        }

        public void SetFrom(LimitedValue<T> other)
        {
            base.SetFrom(other);
            // Borders are copied first, so the copied value is clamped against the new range
            // rather than the old one.
            Value = other.Value;
        }

        public void SetTo(LimitedValue<T> other)
        {
            base.SetTo(other);
            other.Value = Value;
        }

        public override string ToString()
        {
            // Example: 0..10 holding 5 gives {"Min":0,"Max":10,"Value":5}, with invariant decimal
            // points for floats.
            return string.Format(CultureInfo.InvariantCulture, "{{\"Min\":{0},\"Max\":{1},\"Value\":{2}}}", Min, Max, Value);
        }

        protected virtual void OnValueChanged()
        {
            ValueChanged.Invoke(this);
        }

        public static implicit operator T(LimitedValue<T> v)
        {
            return v.Value;
        }
    }
}

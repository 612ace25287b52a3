/*
 * Holds a long kept within a range and raises OnValueChange on writes. Change applies a delta,
 * Update sets an absolute value, and Check tests a delta against the range without applying it.
 */
using UnityEngine;

namespace TribeMaster.Data
{
    public class LongInfo : ValueInfo<long>
    {
        private long _min;
        private long _max;

        public LongInfo(long value, long min = long.MinValue, long max = long.MaxValue) : base(value)
        {
            _min = min;
            _max = max;
        }

        public long Min
        {
            get { return _min; }
        }

        public long Max
        {
            get { return _max; }
        }

        /// <summary>
        /// A zero delta is rejected; otherwise the value plus the delta must stay within the range.
        /// </summary>
        public bool Check(long value)
        {
            if (value == 0)
            {
                return false;
            }

            if (_value + value < _min)
            {
                return false;
            }

            if (_value + value > _max)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// An out-of-range sum is clamped rather than refused. With value 3 and min 0, Change(-5)
        /// ends at 0.
        /// </summary>
        public void Change(long value)
        {
            if (value == 0)
            {
                return;
            }

            long old = _value;
            _value += value;

            _value = (_value < _min) ? _min : _value;
            _value = (_value > _max) ? _max : _value;

            DoChangeEvent(OnValueChange, old, _value);
        }

        /// <summary>
        /// An unchanged target returns early and fires no event.
        /// </summary>
        public override void Update(long value)
        {
            if (_value == value)
            {
                return;
            }

            long old = _value;
            _value = value;

            _value = (_value < _min) ? _min : _value;
            _value = (_value > _max) ? _max : _value;

            DoChangeEvent(OnValueChange, old, _value);
        }
    }
}

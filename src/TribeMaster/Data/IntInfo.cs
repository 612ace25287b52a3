/*
 * Holds an int kept within a range and raises OnValueChange on writes. Change adds a delta, Update
 * sets an absolute value, and Check tests a delta against the range without applying it.
 */
using UnityEngine;

namespace TribeMaster.Data
{
    public class IntInfo : ValueInfo<int>
    {
        private int _min;
        private int _max;

        public IntInfo(int value, int min = int.MinValue, int max = int.MaxValue) : base(value)
        {
            _min = min;
            _max = max;
        }

        public int Min
        {
            get { return _min; }
        }

        public int Max
        {
            get { return _max; }
        }

        /// <summary>
        /// A zero delta is rejected; otherwise the sum must lie within [min, max]. With value 8 and
        /// max 10, Check(5) is false.
        /// </summary>
        public bool Check(int value)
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
        /// Unlike Check, this applies an out-of-range delta by clamping. With value 8 and max 10,
        /// Change(5) leaves 10 and reports old 8, new 10.
        /// </summary>
        public void Change(int value)
        {
            if (value == 0)
            {
                return;
            }

            int old = _value;
            _value += value;

            _value = (_value < _min) ? _min : _value;
            _value = (_value > _max) ? _max : _value;

            DoChangeEvent(OnValueChange, old, _value);
        }

        /// <summary>
        /// Returns early when the target already equals the value. Listeners receive the clamped
        /// result.
        /// </summary>
        public override void Update(int value)
        {
            if (_value == value)
            {
                return;
            }

            int old = _value;
            _value = value;

            _value = (_value < _min) ? _min : _value;
            _value = (_value > _max) ? _max : _value;

            DoChangeEvent(OnValueChange, old, _value);
        }
    }
}

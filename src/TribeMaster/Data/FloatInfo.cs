/*
 * Holds a float kept within a range, caches its integer part, and raises events when either one
 * changes. Change adds a delta and Update sets an absolute value. Both clamp the result to the
 * range, fire OnValueChange with the old and new values, then fire OnIntvChange only if the
 * truncated integer differs. Check tests a delta against the range without applying it.
 */
using UnityEngine;

namespace TribeMaster.Data
{
    public class FloatInfo : ValueInfo<float>
    {
        /// <summary>
        /// Holds (int)_value, truncated toward zero. Every write to _value in this class refreshes
        /// it.
        /// </summary>
        private int _intv;
        private float _min;
        private float _max;

        public ChangeEvent<int> OnIntvChange;

        /// <summary>
        /// The initial value is stored as given, without clamping to min and max.
        /// </summary>
        public FloatInfo(float value, float min = float.MinValue, float max = float.MaxValue) : base(value)
        {
            _min = min;
            _max = max;
            _intv = (int)value;
        }

        public int Intv
        {
            get { return _intv; }
        }

        public float Min
        {
            get { return _min; }
        }

        public float Max
        {
            get { return _max; }
        }

        public override float Value
        {
            get
            {
                return _value;
            }

            // Direct assignment skips clamping and both events; it only keeps _intv in step.
            set
            {
                _value = value;
                _intv = (int)value;
            }
        }

        /// <summary>
        /// A zero delta counts as rejected. Example: with value 4.5 and max 5, Check(1) is false
        /// because 5.5 exceeds 5.
        /// </summary>
        public bool Check(float value)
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

        public void Change(float value)
        {
            if (value == 0)
            {
                return;
            }

            float old = _value;
            _value += value;

            _value = (_value < _min) ? _min : _value;
            _value = (_value > _max) ? _max : _value;

            DoChangeEvent(OnValueChange, old, _value);

            // Example: 2.9 plus 0.3 gives 3.2, so OnIntvChange(2, 3) fires. A further 0.5 gives
            // 3.7 and fires no integer event.
            int old_intv = _intv;
            _intv = (int)_value;
            if (old_intv != _intv)
            {
                if(OnIntvChange != null)
                {
                    OnIntvChange(old_intv, _intv);
                }
            }
        }

        /// <summary>
        /// Returns before clamping when the target equals the current value. A target outside the
        /// range is clamped, so Update(100) with max 10 ends at 10.
        /// </summary>
        public override void Update(float value)
        {
            if (_value == value)
            {
                return;
            }

            float old = _value;
            _value = value;

            _value = (_value < _min) ? _min : _value;
            _value = (_value > _max) ? _max : _value;

            DoChangeEvent(OnValueChange, old, _value);

            int old_intv = _intv;
            _intv = (int)_value;
            if (old_intv != _intv)
            {
                if (OnIntvChange != null)
                {
                    OnIntvChange(old_intv, _intv);
                }
            }
        }
    }
}

/*
 * Wraps one value with a change event. The Value setter assigns silently, while Update fires
 * OnValueChange with the old and new values only when Equals reports that they differ.
 */
namespace TribeMaster.Data
{
	public class ValueInfo<T>
	{
		protected T _value;

		public ChangeEvent<T> OnValueChange;

		public ValueInfo(T value)
		{
			_value = value;
		}

		public virtual T Value { get { return _value; } set { _value = value; } }

		protected void DoChangeEvent(ChangeEvent<T> change_event, T old, T now)
		{
			if(change_event != null)
				change_event(old, now);
		}

		public virtual void Update(T value)
		{
			if(!_value.Equals(value))
			{
				T old = _value;
				_value = value;
				DoChangeEvent(OnValueChange, old, _value);
			}
		}
	}
}

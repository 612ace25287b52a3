/*
 * One timed effect: an effect key and an amount for a field, with Days counted down by TempInfo.
 */
using TribeMaster.Conf;

namespace TribeMaster.Data
{
	public class TempData
	{
		private int _field;
		private int _days;
		private int _effect_key;
		private float _effect_num;

		public TempData(int field, int days, int key, float value)
		{
			_field = field;
			_days = days;
			_effect_key = key;
			_effect_num = value;
		}

		public int Field { get { return _field; } }
		public int Days { get { return _days; } set { _days = value; } }
		public int EffectKey { get { return _effect_key; } }
		public float EffectNum { get { return _effect_num; } }
	}
}

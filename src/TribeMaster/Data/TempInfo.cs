/*
 * Holds timed effects that count down one day per Dayhandle call and drop out when they reach
 * zero. Adding or expiring an effect recomputes power and food. These effects are not saved: Pack
 * returns an empty table and Init(Hashtable) only clears the list.
 */
using System.Collections;
using System.Collections.Generic;

namespace TribeMaster.Data
{
	public class TempInfo : CommonInfo
	{
		private List<TempData> _temp_list;

		public TempInfo(TribeInfo tribe) : base(tribe)
		{
			_temp_list = new List<TempData>();
		}

		public List<TempData> TempList { get { return _temp_list; } }

		public TempData AddTemp(int field, int days, int key, float value)
		{
			TempData temp = new TempData(field, days, key, value);
			_temp_list.Add(temp);

			_tribe_info.CalcPower();
			_tribe_info.DoFoodChange();
			return temp;
		}

		public float GetEffect(int key)
		{
			float value = 0.0f;
			foreach(TempData data in _temp_list)
			{
				if(data.EffectKey == key)
					value += data.EffectNum;
			}
			return value;
		}

		public float GetEffect(int field, int key)
		{
			float value = 0.0f;
			foreach(TempData data in _temp_list)
			{
				if(data.EffectKey != key)
					continue;
				// A negative Field matches any requested field, so such an effect counts toward
				// every field's total.
				if(field == data.Field || data.Field < 0)
					value += data.EffectNum;
			}
			return value;
		}

		protected override void Dayhandle()
		{
			List<int> remove_index_list = new List<int>();
			for(int i = 0; i < _temp_list.Count; ++i)
			{
				_temp_list[i].Days--;
				if(_temp_list[i].Days <= 0)
					remove_index_list.Add(i);
			}
			// Removing from the highest index down keeps the lower stored indices pointing at the
			// same items, because a forward removal would shift them. For example, when indices 1
			// and 3 expire, 3 is removed first, then 1.
			for(int i = remove_index_list.Count - 1; i >= 0; --i)
			{
				_temp_list.RemoveAt(remove_index_list[i]);
			}

			if(remove_index_list.Count > 0)
			{
				_tribe_info.CalcPower();
				_tribe_info.DoFoodChange();
			}
		}

		private void Reset()
		{
			_temp_list.Clear();
		}

		public override void Init()
		{
			Reset();
		}

		public override void Init(Hashtable table)
		{
			Reset();
		}

		public override Hashtable Pack()
		{
			return new Hashtable();
		}
	}
}

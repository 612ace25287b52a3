/*
 * Holds one birth-year group of ordinary members as separate male and female counts. UpdCount
 * applies signed changes only when neither count would go below zero. The group is saved and
 * loaded through the "birth", "male_count" and "female_count" keys.
 */
using System.Collections;

namespace TribeMaster.Data
{
	/// <summary>
	/// 成员数据
	/// </summary>
	public class MemberData : BasicInfo
	{
		private int _birth;					// 出生年
		private int _male_count;			// 男数量
		private int _female_count;          // 女数量

		public MemberData()
		{
			_birth = 0;
			_male_count = 0;
			_female_count = 0;
		}

		public MemberData(int birth)
        {
			_birth = birth;
			_male_count = 0;
			_female_count = 0;
		}

		public MemberData(int birth, int male_count, int female_count)
        {
			_birth = birth;
			_male_count = male_count;
			_female_count = female_count;
		}

		/// <summary>
		/// 出生年
		/// </summary>
		public int Birth
        {
            get { return _birth; }
        }

		/// <summary>
		/// 男数量
		/// </summary>
		public int MaleCount
        {
            get { return _male_count; }
        }

		/// <summary>
		/// 女数量
		/// </summary>
		public int FemaleCount
        {
            get { return _female_count; }
        }

		/// <summary>
		/// 总数
		/// </summary>
		public int TotalCount
        {
            get { return _male_count + _female_count; }
        }

		/// <summary>
		/// 更新数量
		/// </summary>
		public bool UpdCount(int male_count, int female_count)
        {
			// Both checks run before either count changes, so a rejected call leaves both counts
			// as they were. For example, 3 males with a change of -4 gives -1, so the call returns
			// false.
			if (_male_count + male_count < 0)
            {
				return false;
            }
			if (_female_count + female_count < 0)
            {
				return false;
            }
			_male_count += male_count;
			_female_count += female_count;
			return true;
		}

		/// <summary>
		/// 重置
		/// </summary>
		public void Reset()
        {
			// Birth is cleared as well, so a reset group no longer keeps its year.
			_birth = 0;
			_male_count = 0;
			_female_count = 0;
        }

		/// <summary>
		/// 初始化
		/// </summary>
		public override void Init()
        {
			Reset();
		}
		/// <summary>
		/// 初始化
		/// </summary>
		public override void Init(Hashtable table)
        {
			// Reset comes first, so any key missing from the table reads as 0.
			Reset();
			if (table == null)
            {
				return;
            }
			_birth = !table.ContainsKey("birth") ? _birth : int.Parse(table["birth"].ToString());
			_male_count = !table.ContainsKey("male_count") ? _male_count : int.Parse(table["male_count"].ToString());
			_female_count = !table.ContainsKey("female_count") ? _female_count : int.Parse(table["female_count"].ToString());
		}
		/// <summary>
		/// 打包
		/// </summary>
		public override Hashtable Pack()
        {
			// Uses the same keys as Init(table), so a packed group loads back unchanged.
			return new Hashtable()
			{
				{ "birth", _birth },
				{ "male_count", _male_count },
				{ "female_count", _female_count }
			};
		}

	}
}

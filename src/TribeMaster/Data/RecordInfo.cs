/*
 * Keeps two id sets, oddities and behits, each with a membership test and an add. Both are saved
 * as lists under "odditys" and "behits".
 */
using System.Collections;
using System.Collections.Generic;
using System;
using TribeMaster.Base;

namespace TribeMaster.Data
{
    /// <summary>
    /// 奇遇相关
    /// </summary>
    public class RecordInfo : CommonInfo
    {
        private HashSet<int> _oddity_set = new HashSet<int>();
        private HashSet<int> _behit_set = new HashSet<int>();


        public RecordInfo(TribeInfo tribe) : base(tribe)
        {
            
        }

        public HashSet<int> OdditySet { get { return _oddity_set; } }
        public HashSet<int> BehitSet { get { return _behit_set; } }

        public bool ExistOddity(int id)
        {
            return _oddity_set.Contains(id);
        }

        public void AddOddity(int id)
        {
            // HashSet.Add ignores an id that is already present, so each id is recorded once.
            _oddity_set.Add(id);
        }

        public bool ExistBehit(int id)
        {
            return _behit_set.Contains(id);
        }

        public void AddBehit(int id)
        {
            _behit_set.Add(id);
        }
        /// <summary>
        /// 重置
        /// </summary>
        private void Reset()
        {
            _oddity_set.Clear();
            _behit_set.Clear();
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
            Reset();
            // A null table gives empty sets, and a missing key leaves its set empty.
            if(table == null)
            {
                Init();
                return;
            }
            if(table.ContainsKey("odditys"))
            {
                HashCodeTool.Decode(table["odditys"] as ArrayList, _oddity_set);
            }
            if(table.ContainsKey("behits"))
            {
                HashCodeTool.Decode(table["behits"] as ArrayList, _behit_set);
            }
        }
        /// <summary>
        /// 打包
        /// </summary>
        public override Hashtable Pack()
        {
            // Writes the keys Init(table) reads, with both sets passed through
            // HashCodeTool.Encode.
            return new Hashtable()
            {
                { "odditys", HashCodeTool.Encode(_oddity_set) },
                { "behits", HashCodeTool.Encode(_behit_set) }
            };
        }
    }
}

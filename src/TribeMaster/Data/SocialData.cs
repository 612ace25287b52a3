/*
 * Holds the state of another tribe: its id, name, headcount, repute, relation, status, alliance
 * flag and a per-turn action counter. Repute and relation are bounded values created with limits
 * of -100 and 100. CanAction allows one action while the tribe is not failed, until ResetAction
 * clears the counter. Pack saves every field except the action counter.
 */
using System.Collections;

namespace TribeMaster.Data
{
    /// <summary>
    /// 部落
    /// </summary>
    public class SocialData : BasicInfo
    {
        private int _id;                                // 部落标识
        private string _name;                           // 部落名字
        private int _action;                            // 行动计数,每天加一
        private int _count;                             // 人数
        private IntInfo _repute;                        // 声望
        private FloatInfo _relation;                    // 关系
        private int _status ;                           // 状态  0.失败人  1.生存 2.未知
		private int _isally;							// 是否结盟

        /// <summary>
        /// Defaults to status 1 (alive), not allied, with repute and relation at 0.
        /// </summary>
        public SocialData()
        {
            _id = 0;
            _action = 0;
            _name = string.Empty;
            _count = 0;
			_status = 1;
			_isally = 0;
            _repute = new IntInfo(0, -100, 100);
            _relation = new FloatInfo(0, -100, 100);
        }

        public SocialData(int id, string name, int count, int repute)
        {
            _id = id;
            _action = 0;
            _name = name;
            _count = count;
			_status = 1;
			_isally = 0;
            _repute = new IntInfo(repute, -100, 100);
            _relation = new FloatInfo(0, -100, 100);
        }
        /// <summary>
        /// 部落标识
        /// </summary>
        public int ID
        {
            get { return _id; }
        }
        /// <summary>
        /// 部落名字
        /// </summary>
        public string Name
        {
            get { return _name; }
        }
        /// <summary>
        /// 部落人数
        /// </summary>
        public int Count
        {
            get { return _count; }
            // Setting zero or less clamps the count to 0 and sets status to 0. Raising the count
            // later does not set the status back.
            set {
                    _count = value;
					if(_count <= 0)
					{
                        _count = 0;
						_status = 0;
					}
                }
        }
        /// <summary>
        /// 声望
        /// </summary>
        public int Repute
        {
            get { return _repute.Value; }
            // Sets the value, clamped to -100..100, so callers' += adds only the change.
            set { _repute.Update(value); }
        }
        /// <summary>
        /// 友好关系
        /// </summary>
        public int Relation
        {
            get { return _relation.Intv; }
        }
        /// <summary>
        /// 部落状态
        /// </summary>
        public int Status
        {
			get { return _status; }
        }
        
		public int IsAlly
        {
			get { return _isally; }
        }
		
		public void SetAlly()
        {
			_isally = 1;
        }

		public void SetUnally()
        {
			_isally = 0;
        }
		
		public void SetDeath()
        {
			_status = 0;
        }

        /// <summary>
        /// True only when the status is not 0 and no action has been counted since the last reset.
        /// </summary>
        public bool CanAction()
        {
            return _status != 0 && _action == 0;
        }
        
		public bool CanRelate()
        {
            // Compares against the relation's own maximum. At 100 with a maximum of 100 it returns
            // false.
            return _relation.Value < _relation.Max;
        }

        /// <summary>
        /// 操作计数 + 1
        /// </summary>
        public void AddAction()
        {
            _action++;
        }
        
		public void ResetAction()
        {
            _action = 0;
        }
		
        /// <summary>
        /// 改变人际关系
        /// </summary>
		public void ChangeRelation(float value)
        {
            _relation.Change(value);
			
        }
        
		/// <summary>
		/// Only the action counter is cleared. The other fields keep their values.
		/// </summary>
		public void Reset()
        {
            _action = 0;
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
            // Starts from Reset, so the action counter is 0 after a load. Any key missing from the
            // table keeps the field's current value.
            Reset();
            if(table == null)
            {
                return;
            }
            _id = !table.ContainsKey("id") ? _id : int.Parse(table["id"].ToString());
            _name = !table.ContainsKey("name") ? _name : table["name"].ToString();
            _count = !table.ContainsKey("count") ? _count : int.Parse(table["count"].ToString());
            _repute.Value = !table.ContainsKey("repute") ? _repute.Value : int.Parse(table["repute"].ToString());
            _relation.Value = !table.ContainsKey("relation") ? _relation.Value : float.Parse(table["relation"].ToString());
            _status = !table.ContainsKey("status") ? _status : int.Parse(table["status"].ToString());
            _isally = !table.ContainsKey("isally") ? _isally : int.Parse(table["isally"].ToString());
        }
        /// <summary>
        /// 打包
        /// </summary>
        public override Hashtable Pack()
        {
            // The action counter is not saved, so it restarts at 0 on load.
            return new Hashtable()
            {
                { "id", _id },
                { "name", _name },
                { "count", _count },
                { "repute", _repute.Value },
                { "relation", _relation.Value },
                { "status", _status },
                { "isally", _isally }
            };
        }
    }
}

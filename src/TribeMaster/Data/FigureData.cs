////////////////////////////////////////////////////////////
// File: FigureData.cs
// Date: 2019/03/07
//
// Brief: 数据-人物信息
////////////////////////////////////////////////////////////
using System.Collections;
using System.Collections.Generic;
using TribeMaster.Base;
using TribeMaster.Conf;


namespace TribeMaster.Data
{
    //////////////
    // 村民数据 //
    /////////////
    public class FigureData : BasicInfo
    {
        private int _id;
        private int _sex;
        private int _birth;
        private string _name;
        private int _type;
        /// <summary>
        /// _fieldt is the specialty type, and _fieldv holds its value inside a FloatInfo that both
        /// constructors build with the extra arguments 0 and 100.
        /// </summary>
        private int _fieldt;
        private FloatInfo _fieldv;
        /// <summary>
        /// A parent id of -1 means no parent is set. SetParent fills these fields.
        /// </summary>
        private int _father;
        private int _mother;
        /// <summary>
        /// Child ids in the order AddChild appended them. Duplicates are not checked.
        /// </summary>
        private List<int> _childs;

        //////////
        // 构造 //
        /////////
        public FigureData()
        {
            _id = 0;
            _sex = 0;
            _birth = 0;
            _name = string.Empty;
            _type = 0;
            _fieldt = 0;
            _father = -1;
            _mother = -1;
            _childs = new List<int>();
            // This parameterless constructor is the starting point for Init(table), which then
            // overwrites each field it finds.
            _fieldv = new FloatInfo(0, 0.0f, 100.0f);
        }

        //////////
        // 构造 //
        /////////
        public FigureData(int id, int sex, int birth, string name, int type, int fieldt, float fieldv)
        {
            _id = id;
            _sex = sex;
            _birth = birth;
            _name = name;
            _type = type;
            _fieldt = fieldt;
            _father = -1;
            _mother = -1;
            _childs = new List<int>();
            _fieldv = new FloatInfo(fieldv, 0.0f, 100.0f);
        }

        //////////
        // 标识 //
        /////////
        public int ID
        {
            get { return _id; }
        }

        //////////
        // 性别 //
        /////////
        public int Sex
        {
            get { return _sex; }
        }

        //////////
        // 生日 //
        /////////
        public int Birth
        {
            get { return _birth; }
        }

        //////////
        // 名字 //
        /////////
        public string Name
        {
            get { return _name; }
        }

        //////////
        // 类型 //
        /////////
        public int Type
        {
            get { return _type; }
        }

        //////////////
        // 特长类型 //
        //////////////
        public int Fieldt
        {
            get { return _fieldt; }
        }

        //////////////
        // 特长值 //
        /////////////
        public float Fieldv
        {
            get { return _fieldv.Value; }
        }

        ////////////
        // 父标识 //
        ///////////
        public int Father
        {
            get { return _father; }
        }

        ///////////
        // 母标识 //
        ///////////
        public int Mother
        {
            get { return _mother; }
        }

        ////////////
        // 子标识 //
        ///////////
        public List<int> Childs
        {
            get { return _childs; }
        }

        /////////////
        // 是否首领 //
        ////////////
        public bool IsChief()
        {
            // A figure counts as chief exactly when its type equals FigureKind.Chief.
            return (int)FigureKind.Chief == _type;
        }

        /////////////
        // 更新值 //
        ////////////
        public void ChangeField(float value)
        {
            // The change goes through FloatInfo.Change, not by setting the value directly.
            _fieldv.Change(value);
        }

        //////////
        // 设置 //
        /////////
        public void SetParent(int father, int mother)
        {
            _father = father;
            _mother = mother;
        }

        //////////
        // 添加 //
        /////////
        public void AddChild(int child)
        {
            _childs.Add(child);
        }

        //////////
        // 重置 //
        /////////
        public void Reset()
        {
            // Only the children list is cleared. Other fields keep their values, which is why
            // Init(table) falls back to the current value for any missing key.
            _childs.Clear();
        }

        //////////
        // 初始 //
        /////////
        public override void Init()
        {
            Reset();
        }

        //////////
        // 初始 //
        /////////
        public override void Init(Hashtable table)
        {
            Reset();
            if (table == null)
            {
                return;
            }

            // Each key is optional, and numbers are parsed from their ToString text, so both
            // numeric and string entries load.
            _id = table.ContainsKey("id") ? int.Parse(table["id"].ToString()) : _id;
            _sex = table.ContainsKey("sex") ? int.Parse(table["sex"].ToString()) : _sex;
            _birth = table.ContainsKey("birth") ? int.Parse(table["birth"].ToString()) : _birth;
            _name = table.ContainsKey("name") ? table["name"].ToString() : _name;
            _type = table.ContainsKey("type") ? int.Parse(table["type"].ToString()) : _type;
            _fieldt = table.ContainsKey("fieldt") ? int.Parse(table["fieldt"].ToString()) : _fieldt;
            // The specialty value is written through FloatInfo's Value setter.
            _fieldv.Value = table.ContainsKey("fieldv") ? float.Parse(table["fieldv"].ToString()) : _fieldv.Value;
            _father = table.ContainsKey("father") ? int.Parse(table["father"].ToString()) : _father;
            _mother = table.ContainsKey("mother") ? int.Parse(table["mother"].ToString()) : _mother;
            if (table.ContainsKey("childs"))
            {
                // The children are decoded into the list that was just cleared.
                HashCodeTool.Decode(table["childs"] as ArrayList, _childs);
            }
        }

        //////////
        // 打包 //
        /////////
        public override Hashtable Pack()
        {
            // Every field is written under the same key that Init(table) reads, and the children
            // go through HashCodeTool.Encode.
            var ret = new Hashtable();
            ret.Add("id", _id);
            ret.Add("sex", _sex);
            ret.Add("birth", _birth);
            ret.Add("name", _name);
            ret.Add("type", _type);
            ret.Add("fieldt", _fieldt);
            ret.Add("fieldv", _fieldv.Value);
            ret.Add("father", _father);
            ret.Add("mother", _mother);
            ret.Add("childs", HashCodeTool.Encode(_childs));
            return ret;
        }
    }
}

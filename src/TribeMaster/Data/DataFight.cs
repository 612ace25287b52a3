////////////////////////////////////////////////////////////
// File: DataFight.cs
// Date: 2019/03/07
//
// Brief: 数据-战斗信息
////////////////////////////////////////////////////////////
using System;
using System.Collections;
using System.Collections.Generic;
using TribeMaster.Base;
using TribeMaster.Conf;


namespace TribeMaster.Data
{
    ///////////////
    // 战斗数据 //
    //////////////
    public class FightPack
    {
        /// <summary>
        /// ID 0 has a special meaning in RecordFight: the side that holds it is the side whose
        /// result is recorded.
        /// </summary>
        private int _id;
        /// <summary>
        /// Left is the amount each pack puts at stake. CalcFight sums it per side, takes it from
        /// the loser and splits the loser's total among the winners.
        /// </summary>
        private int _left;
        private int _count;
        private int _power;
        private int _loss;
        private int _gain;

        ////////
        // 构造
        ///////
        public FightPack(int id, int left, int count, int power)
        {
            _id = id;
            _left = left;
            _count = count;
            _power = power;
            // Loss and Gain stay at zero until CalcFight sets them.
            _loss = 0;
            _gain = 0;
        }

        //////////
        // 描述 //
        /////////
        public int ID
        {
            get { return _id; }
        }

        //////////
        // 准备 //
        /////////
        public int Left
        {
            get { return _left; }
        }

        //////////
        // 数量 //
        /////////
        public int Count
        {
            get { return _count; }
        }

        //////////
        // 战力 //
        /////////
        public int Power
        {
            get { return _power; }
        }

        //////////
        // 损失 //
        /////////
        public int Loss
        {
            get { return _loss; }
            set { _loss = value; }
        }

        //////////
        // 增益 //
        /////////
        public int Gain
        {
            get { return _gain; }
            set { _gain = value; }
        }
    }

    ///////////////
    // 战斗数据 //
    //////////////
    public class FightData : BasicInfo
    {
        /// <summary>
        /// Maps a fight type to the number of fights of that type.
        /// </summary>
        private Dictionary<int, int> _record_dict;

        //////////
        // 构造
        ///////
        public FightData()
        {
            _record_dict = new Dictionary<int, int>();
        }

        /////////////
        // 记录字典 //
        ////////////
        public Dictionary<int, int> RecordDict
        {
            get { return _record_dict; }
        }

        /////////////
        // 总数目 //
        ////////////
        public int TotalCount
        {
            get
            {
                int total = 0;
                foreach (var item in _record_dict.Values)
                {
                    total += item;
                }
                return total;
            }
        }

        //////////
        // 添加 //
        /////////
        public void AddRecord(int type, int count = 1)
        {
            // The first record of a type creates the entry with count, and later records add to
            // it.
            if (!_record_dict.ContainsKey(type))
            {
                _record_dict[type] = count;
            }
            else
            {
                _record_dict[type] += count;
            }
        }

        //////////
        // 重置 //
        /////////
        public void Reset()
        {
            _record_dict.Clear();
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

            // A missing table or "records" key leaves the record empty.
            if (table == null || !table.ContainsKey("records"))
            {
                return;
            }

            HashCodeTool.Decode(table["records"] as Hashtable, _record_dict);
        }

        //////////
        // 打包 //
        /////////
        public override Hashtable Pack()
        {
            var ret = new Hashtable();
            ret["records"] = HashCodeTool.Encode(_record_dict);

            return ret;
        }
    }

    ///////////////
    // 战斗信息 //
    //////////////
    public class FightInfo : CommonInfo
    {
        /// <summary>
        /// Each record is kept from the point of view of the side holding ID 0, as converted in
        /// RecordFight.
        /// </summary>
        private FightData _win_data;
        private FightData _fail_data;
        private FightData _draw_data;

        //////////
        // 构造 //
        /////////
        public FightInfo(TribeInfo tribe) : base(tribe)
        {
            _win_data = new FightData();
            _fail_data = new FightData();
            _draw_data = new FightData();
        }

        //////////////
        // 胜利数据 //
        /////////////
        public FightData WinData
        {
            get { return _win_data; }
        }

        //////////////
        // 失败数据 //
        /////////////
        public FightData FailData
        {
            get { return _fail_data; }
        }

        //////////////
        // 平手数据 //
        /////////////
        public FightData DrawData
        {
            get { return _draw_data; }
        }

        //////////////
        // 总计次数 //
        /////////////
        public int TotalCount
        {
            get { return _win_data.TotalCount + _fail_data.TotalCount + _draw_data.TotalCount; }
        }

        //////////////
        // 增加胜利 //
        /////////////
        public void AddWin(int type, int count = 1)
        {
            _win_data.AddRecord(type, count);
        }

        //////////////
        // 增加失败 //
        /////////////
        public void AddFail(int type, int count = 1)
        {
            _fail_data.AddRecord(type, count);
        }

        //////////////
        // 增加平手 //
        /////////////
        public void AddDraw(int type, int count = 1)
        {
            _draw_data.AddRecord(type, count);
        }

        /////////////
        // 获取影响 //
        ////////////
        public int GetImpact()
        {
            int impact = 0;
            ConfManager manager = ConfManager.Instance;

            // The impact is the sum over all results of the per-type impact times its count. For
            // example, 2 wins with win_impact 3 plus 1 fail with fail_impact -2 give 4.
            foreach (var record in _win_data.RecordDict)
            {
                impact += manager.FightTypes[record.Key].win_impact * record.Value;
            }

            foreach (var record in _fail_data.RecordDict)
            {
                impact += manager.FightTypes[record.Key].fail_impact * record.Value;
            }

            foreach (var record in _draw_data.RecordDict)
            {
                impact += manager.FightTypes[record.Key].draw_impact * record.Value;
            }
            return impact;
        }

        //////////
        // 战斗 //
        /////////
        public FightCalc CalcFight(List<FightPack> attack_list, List<FightPack> defense_list)
        {
            float t_attack = 0.0f, t_defense = 0.0f, value = 0.0f;
            foreach (var attack in attack_list)
            {
                t_attack += attack.Power;
            }

            foreach (var defense in defense_list)
            {
                t_defense += defense.Power;
            }

            // The ratio of total attack power to total defense power picks the result group. For
            // example, 300 against 200 gives 1.5.
            value = t_attack / t_defense;
            List<FightCalc> calcs = null;
            foreach (var list in ConfManager.Instance.FightCalcs.Values)
            {
                // 只采用第一个
                foreach (var calc in list)
                {
                    // A group is used when the value lies within its first entry's down_ratio and
                    // up_ratio, inclusive. The first matching group wins.
                    if (value <= calc.up_ratio && value >= calc.down_ratio)
                    {
                        calcs = list;
                    }
                    break;
                }

                if (calcs != null)
                {
                    break;
                }
            }

            // With no matching group, nothing is returned, no losses or gains are set and nothing
            // is recorded.
            if (calcs == null)
            {
                return null;
            }

            // This is a weighted pick: each entry's weight is subtracted from the point until the
            // point falls below a weight. For example, with weights 50, 30, 20 and point 65, the
            // first entry is skipped (65 ≥ 50), then 15 < 30 picks the second.
            int point = ConfManager.Instance.Random(0, 100);
            foreach (var calc in calcs)
            {
                if (point < calc.weight)
                {
                    int a_left = 0, d_left = 0;
                    // One loss percentage is drawn per side and applied to every pack on that
                    // side. Integer division truncates, so 10 members at 15% lose 1.
                    int a_loss = ConfManager.Instance.Random(calc.down_lossa, calc.up_lossa + 1);
                    int d_loss = ConfManager.Instance.Random(calc.down_lossd, calc.up_lossd + 1);

                    foreach (var attack in attack_list)
                    {
                        attack.Loss = attack.Count * a_loss / 100;
                        a_left += attack.Left;
                    }

                    foreach (var defense in defense_list)
                    {
                        defense.Loss = defense.Count * d_loss / 100;
                        d_left += defense.Left;
                    }

                    // When result > 0 the attackers win. Each attacker gets an equal integer share
                    // of the defenders' total Left, so d_left 10 split among 3 attackers gives 3
                    // each and the remainder 1 is dropped. Each defender's Gain is minus its own
                    // Left.
                    if (calc.result > 0)
                    {
                        int share = d_left / attack_list.Count;
                        foreach (var attack in attack_list)
                        {
                            attack.Gain = share;
                        }

                        foreach (var defense in defense_list)
                        {
                            defense.Gain = -defense.Left;
                        }
                    }
                    // 失败
                    else if (calc.result < 0)
                    {
                        // When result < 0 the same split runs the other way. When result is 0
                        // every Gain stays 0.
                        int share = a_left / defense_list.Count;
                        foreach (var attack in attack_list)
                        {
                            attack.Gain = -attack.Left;
                        }

                        foreach (var defense in defense_list)
                        {
                            defense.Gain = share;
                        }
                    }
                    // Only a fight that gets through the weighted pick is recorded.
                    RecordFight(calc.result, attack_list, defense_list);
                    return calc;
                }
                point -= calc.weight;
            }
            return null;
        }

        //////////
        // 记录 //
        /////////
        private void RecordFight(int result, List<FightPack> attack_list, List<FightPack> defense_list)
        {
            // flag becomes 1 if an attacker has ID 0 and -1 if a defender does. The defender loop
            // runs second, so it decides when both sides hold ID 0. With neither, nothing is
            // recorded.
            int flag = 0, a_count = 0, d_count = 0;

            foreach (var attack in attack_list)
            {
                a_count += attack.Count;
                if (attack.ID == 0)
                {
                    flag = 1;
                }
            }

            foreach (var defense in defense_list)
            {
                d_count += defense.Count;
                if (defense.ID == 0)
                {
                    flag = -1;
                }
            }

            float value = 0.0f;
            switch (flag)
            {
                // value is the ID-0 side's head count over the other side's. For example, 30
                // attackers (holding ID 0) against 20 defenders gives 1.5, which selects the fight
                // type.
                case 1: value = a_count / (float)d_count; break;
                case -1: value = d_count / (float)a_count; break;
                default:
                    return;
            }

            FightType type = ConfManager.Instance.GetFightType(value);
            if (type == null)
            {
                return;
            }

            // Multiplying by flag turns the result into the ID-0 side's view. For example, result
            // -1 with ID 0 defending becomes 1 and counts as a win.
            switch (result * flag)
            {
                case 1: _win_data.AddRecord(type.type); break;
                case 0: _draw_data.AddRecord(type.type); break;
                default: _fail_data.AddRecord(type.type); break;
            }
            // The tribe's impact is refreshed because GetImpact reads these records.
            _tribe_info.CalcImpact();
        }

        //////////
        // 重置 //
        /////////
        private void Reset()
        {
            _win_data.Reset();
            _fail_data.Reset();
            _draw_data.Reset();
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

            // A missing key yields null, and FightData.Init(null) leaves that record empty.
            _win_data.Init(table["win"] as Hashtable);
            _fail_data.Init(table["fail"] as Hashtable);
            _draw_data.Init(table["draw"] as Hashtable);
        }

        //////////
        // 打包 //
        /////////
        public override Hashtable Pack()
        {
            var ret = new Hashtable();
            ret["win"] = _win_data.Pack();
            ret["fail"] = _fail_data.Pack();
            ret["draw"] = _draw_data.Pack();

            return ret;
        }
    }
}

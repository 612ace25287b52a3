/*
 * Records which goods the tribe has obtained and the total search spent on them, and sums
 * configured effects and impact over the goods owned. AddGoods applies a goods item's effects to
 * the tribe and then has it recalculate power, impact and food. The getters rescan the set on
 * every call. Only the set and the search total are saved, under "goods" and "search".
 */
using System.Collections;
using System;
using System.Collections.Generic;
using TribeMaster.Base;
using TribeMaster.Conf;

namespace TribeMaster.Data
{
    /// <summary>
    /// 商品信息
    /// </summary>
    public class GoodsInfo : CommonInfo
    {
        private float _use_search = 0;                                  // 已搜索总量
        private HashSet<int> _goods_set = new HashSet<int>();           // 已出现商品

        public GoodsInfo(TribeInfo tribe) : base(tribe)
        {
            
        }

        /// <summary>
        /// 已搜索总量
        /// </summary>
        public float UseSearch
        {
            get { return _use_search; }
        }

        public HashSet<int> GoodsSet
        {
            get { return _goods_set; }
        }

        public bool IsExist(int id)
        {
            return _goods_set.Contains(id);
        }

        /// <summary>
        /// The config lookup uses the indexer, so an unknown id throws before any state changes.
        /// Adding an id that is already present leaves the set as it is, but still adds to the
        /// search total and handles the effects again. The recalculations run after HandleEffect.
        /// </summary>
        public void AddGoods(int id, float search)
        {
            GoodsItem goods = ConfManager.Instance.GoodsItem1s[id];
            _use_search += search;
            _goods_set.Add(id);
			_tribe_info.HandleEffect(goods.effects);
			_tribe_info.CalcPower();
			_tribe_info.CalcImpact();
			_tribe_info.DoFoodChange();
        }

        /// <summary>
        /// 安定度
        /// </summary>
        public int GetImpact()
        {
            // Sums impact over the goods owned. Ids missing from the config are skipped rather
            // than throwing.
            int count = 0;
            ConfManager cm = ConfManager.Instance;
            foreach (int id in _goods_set)
            {
                if( cm.GoodsItem1s.ContainsKey(id))
                {
                    count += cm.GoodsItem1s[id].impact;
                }
            }
            return count;
        }

        /// <summary>
        /// 获取效果
        /// </summary>
        public float GetEffect(int key)
        {
            float value = 0;
            ConfManager cm = ConfManager.Instance;
            foreach (int gid in _goods_set)
            {
                if (cm.GoodsItem1s.ContainsKey(gid))
                {
                    value += cm.GoodsItem1s[gid].GetEffect(key);
                }
            }
            return value;
        }

        /// <summary>
        /// 获取效果
        /// </summary>
        public float GetEffect(int field, int key)
        {
            // Like GetEffect(key), but it only counts goods whose configured field equals field.
            float value = 0;
            GoodsItem good = null;
            ConfManager cm = ConfManager.Instance;
            foreach (int gid in _goods_set)
            {
                if (cm.GoodsItem1s.ContainsKey(gid))
                {
                    good = cm.GoodsItem1s[gid];
                    if(field == good.field)
                    {
                        value += good.GetEffect(key);
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// 重置
        /// </summary>
        private void Reset()
        {
            _use_search = 0;
            _goods_set.Clear();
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
            // With no "goods" key, the tribe starts empty. A missing "search" key leaves the total
            // at 0 from Reset.
            Reset();
            if(table == null || !table.ContainsKey("goods"))
            {
                Init();
                return;
            }
            HashCodeTool.Decode(table["goods"] as ArrayList, _goods_set);
            _use_search = !table.ContainsKey("search")? _use_search : float.Parse(table["search"].ToString());
        }
        /// <summary>
        /// 序列化
        /// </summary>
        public override Hashtable Pack()
        {
            return new Hashtable()
            {
                { "search", _use_search },
                { "goods", HashCodeTool.Encode(_goods_set) }
            };
        }
    }
}

/*
 * Stores the chosen option for each policy id. The effect of a key is summed from the configured
 * option of every stored choice. Load gives any configured policy with no stored choice its
 * default option. Load runs both on a fresh start and after a save is decoded, so policies added
 * to the config later still get defaults.
 */
using System.Collections;
using System.Collections.Generic;
using TribeMaster.Conf;
using TribeMaster.Base;

namespace TribeMaster.Data
{
    /// <summary>
    /// 决策信息
    /// </summary>
    public class PolicyInfo : CommonInfo
    {
        private Dictionary<int, int> _policy_dict = new Dictionary<int, int>();     // 决策列表

        public PolicyInfo(TribeInfo tribe) : base(tribe)
        {
            
        }

        public Dictionary<int, int> PolicyDict
        {
            get { return _policy_dict; }
        }

        /// <summary>
        /// A policy with no stored choice reads as option 0.
        /// </summary>
        public int GetPolicy(int id)
        {
            if(!_policy_dict.ContainsKey(id))
            {
                return 0;
            }
            return _policy_dict[id];
        }

        /// <summary>
        /// Stores the option unchecked, then has the tribe recalculate food.
        /// </summary>
        public void SetPolicy(int id, int opt)
        {
            _policy_dict[id] = opt;
            _tribe_info.DoFoodChange();
        }

        /// <summary>
        /// 取得作用值
        /// </summary>
        public float GetEffect(int key)
        {
            // Every stored pair is looked up in PolicyOpts with no presence check, so each choice
            // has to exist in the config.
            float value = 0;
            PolicyOpt po;
            foreach (KeyValuePair<int, int> item in _policy_dict)
            {
                po = ConfManager.Instance.PolicyOpts[item.Key][item.Value];
                value += po.GetEffect(key);
            }
            return value;
        }

        private void Load()
        {
            foreach (PolicyItem p in ConfManager.Instance.PolicyItem1s.Values)
            {
                // Existing choices are never overwritten, which is why Load can run after decoding
                // a save.
                if (!_policy_dict.ContainsKey(p.id))
                {
                    _policy_dict[p.id] = p.default_opt;
                }
            }
        }

        /// <summary>
        /// 重置
        /// </summary>
        private void Reset()
        {
            _policy_dict.Clear();
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Init()
        {
            Reset();
            Load();
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Init(Hashtable table)
        {
            Reset();
            if(table == null || !table.ContainsKey("policys"))
            {
                Init();
                return;
            }
            HashCodeTool.Decode(table["policys"] as Hashtable, _policy_dict);
            // Saved choices are kept, and only policies missing from the save get their defaults.
            Load();
        }
        /// <summary>
        /// 打包
        /// </summary>
        public override Hashtable Pack()
        {
            return new Hashtable()
            {
                { "policys", HashCodeTool.Encode(_policy_dict) }
            };
        }
    }
}

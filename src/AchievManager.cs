/*
 * Tracks integer stats keyed by stat id, saves them as JSON through the game's data manager, and
 * works out from config which achievement item each achievement kind has reached. Init must run
 * first: LoadInfo creates _info, which every stat method reads, and CalcAchiev then fills
 * _reach_dict. AddStat and SetStat rerun CalcAchiev after a change, so GetAchiev and GetEffect
 * follow the latest stats. Save writes the stats back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TribeMaster.Base;
using TribeMaster.Conf;
using UnityEngine;

public class AchievManager
{
    /// <summary>
    /// Holds the saved state. stats maps stat id to count and is read from and written under the
    /// "stats" key, so a table from Pack fed back into Init restores it.
    /// </summary>
    private class AchievInfo
    {
        public Dictionary<int, int> stats;

        public AchievInfo()
        {
            stats = new Dictionary<int, int>();
        }

        /// <summary>
        /// A null table or one without "stats" leaves stats empty rather than failing.
        /// </summary>
        public void Init(Hashtable table)
        {
            if (null == table)
            {
                return;
            }

            if (table.ContainsKey("stats"))
            {
                HashCodeTool.Decode(table["stats"] as Hashtable, stats);
            }
        }

        public Hashtable Pack()
        {
            Hashtable data = new Hashtable()
            {
                { "stats", HashCodeTool.Encode(stats) }
            };

            return data;
        }
    }

    private AchievInfo _info;
    private GameControl _control;
    /// <summary>
    /// Maps achievement kind to the id of the item reached. Entries are only added or overwritten,
    /// never removed.
    /// </summary>
    private Dictionary<int, int> _reach_dict;

    public AchievManager(GameControl control)
    {
        _info = null;
        _control = control;
        _reach_dict = new Dictionary<int, int>();
    }

    public void Init()
    {
        LoadInfo();
        CalcAchiev();
    }

    public void Save()
    {
        SaveInfo();
    }

    /// <summary>
    /// A stat that was never recorded reads as 0, so it meets only limits of 0 or below.
    /// </summary>
    public int GetStat(int stat)
    {
        if (!_info.stats.ContainsKey(stat))
        {
            return 0;
        }

        return _info.stats[stat];
    }

    /// <summary>
    /// Creates or increments the entry, e.g. a stat at 3 with AddStat(s, 2) becomes 5, then
    /// recalculates achievements.
    /// </summary>
    public void AddStat(int stat, int value = 1)
    {
        if (!_info.stats.ContainsKey(stat))
        {
            _info.stats[stat] = value;
        }
        else
        {
            _info.stats[stat] += value;
        }

        CalcAchiev();
    }

    /// <summary>
    /// Only raises a stat: with 10 stored, SetStat(s, 7) returns without recalculating, while
    /// SetStat(s, 12) stores 12.
    /// </summary>
    public void SetStat(int stat, int value)
    {
        if (_info.stats.ContainsKey(stat) && _info.stats[stat] >= value)
        {
            return;
        }

        _info.stats[stat] = value;

        CalcAchiev();
    }

    /// <summary>
    /// Sums the effect for key over the one reached item per kind; with nothing reached the result
    /// is 0.
    /// </summary>
    public float GetEffect(int key)
    {
        float count = 0;
        ConfManager conf = ConfManager.Instance;
        foreach (int id in _reach_dict.Values)
        {
            count += conf.AchievItem1s[id].GetEffect(key);
        }

        return count;
    }

    public int GetAchiev(int kind)
    {
        if (!_reach_dict.ContainsKey(kind))
        {
            return -1;
        }

        return _reach_dict[kind];
    }

    /// <summary>
    /// For each enabled kind that has items, every item whose limit the stat meets overwrites the
    /// entry, so the last qualifying item in list order wins. Limits 10, 50, 100 and a stat of 60
    /// give the limit-50 item.
    /// </summary>
    private void CalcAchiev()
    {
        ConfManager conf = ConfManager.Instance;
        int value;

        foreach (AchievKind kind in conf.AchievKind1s.Values)
        {
            if (kind.use == 0 ||
                !conf.AchievItem2s.ContainsKey(kind.kind))
            {
                continue;
            }

            value = GetStat(kind.stat);

            foreach (AchievItem item in conf.AchievItem2s[kind.kind])
            {
                if (value >= item.limit)
                {
                    _reach_dict[kind.kind] = item.id;
                }
            }
        }
    }

    /// <summary>
    /// A fresh AchievInfo is made before reading, so missing JSON, a non-table result or a thrown
    /// error leaves empty stats. Errors are only logged.
    /// </summary>
    private void LoadInfo()
    {
        _info = new AchievInfo();

        try
        {
            string json = _control.DataManager.LoadAchiev();
            if (null != json)
            {
                Hashtable table = MiniJson.jsonDecode(json) as Hashtable;
                if (null != table)
                {
                    _info.Init(table);
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message);
        }
    }

    private void SaveInfo()
    {
        _control.DataManager.SaveAchiev(MiniJson.jsonEncode(_info.Pack()));
    }
}

/*
 * Keeps two persistent counters, f_count and r_count, stored as JSON through DataManager, and
 * builds starting data from configuration. Init must run first, because _info stays null until
 * LoadInfo. Each change is saved immediately. BuildData picks a BornItem from the level given by
 * GetLevel plus the advert kind's born offset.
 */
using UnityEngine;
using System;
using System.Collections;

using TribeMaster.Base;
using TribeMaster.Conf;

public class BornManager
{
    /// <summary>
    /// Holds the two counters and converts them to and from a Hashtable for JSON.
    /// </summary>
    class BornInfo
    {
        public int f_count;
        public int r_count;

        //------------------------------------------------------------------

        public BornInfo()
        {
            this.f_count = 0;
            this.r_count = 0;
        }

        //------------------------------------------------------------------

        public void Init(Hashtable table)
        {
            // f_count is reset before parsing but r_count is not, so a missing r_count key keeps
            // its current value.
            this.f_count = 0;
            if (table == null)
            {
                return;
            }
            this.f_count = !table.ContainsKey("f_count") ? f_count :
                int.Parse(table["f_count"].ToString());
            this.r_count = !table.ContainsKey("r_count") ? r_count :
                int.Parse(table["r_count"].ToString());
        }

        public Hashtable Pack()
        {
            Hashtable table = new Hashtable();
            table["f_count"] = this.f_count;
            table["r_count"] = this.r_count;
            return table;
        }
    }

    //-------------------------------------------------------------------------

    private BornInfo _info;
    private GameControl _control;

    //-------------------------------------------------------------------------

    public BornManager(GameControl control)
    {
        // _info stays null until Init loads it.
        _info = null;
        _control = control;
    }

    //-------------------------------------------------------------------------

    public void Init()
    {
        this.LoadInfo();
    }

    /// <summary>
    /// Finishing resets the r_count counter to zero and adds one to f_count.
    /// </summary>
    public void AddFinish()
    {
        _info.r_count = 0;
        _info.f_count++;
        this.SaveInfo();
    }

    public void AddReopen()
    {
        _info.r_count++;
        this.SaveInfo();
    }

    public BornData BuildData(int ad_kind)
    {
        ConfManager manager = ConfManager.Instance;
        int level = this.GetLevel();
        // Example: level 2 with an advert kind whose born value is 3 looks up BornItems[203]. A
        // missing key throws.
        int born = level * 100 + manager.AdvertKinds[ad_kind].born;
        return new BornData(manager.BornItems[born]) { Name = manager.ShowInfos["TribeName"] };
    }

    public int GetLevel()
    {
        // 光环等级
        int level = 1;
        // The Blevel effect value is truncated to int and can only raise the level above 1, never
        // lower it.
        int active_level = (int)_control.AchievManager.GetEffect(
            (int)EffectType.Blevel);
        if (active_level > level)
        {
            level = active_level;
        }
        return level;
    }

    //-------------------------------------------------------------------------

    private void LoadInfo()
    {
        // A fresh BornInfo is created before reading, so null data, non-table JSON or an exception
        // all leave both counters at zero.
        _info = new BornInfo();
        try
        {
            string data = _control.DataManager.LoadBorn();
            if (data != null)
            {
                Hashtable table = MiniJson.jsonDecode(data) as Hashtable;
                if (table != null)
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
        _control.DataManager.SaveBorn(MiniJson.jsonEncode(_info.Pack()));
    }
}

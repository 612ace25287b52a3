/*
 * Keeps the set of achieved legend ids, loads it from DataManager as JSON in Init and writes it
 * back in Save. _info is null until Init runs, so IsExist and CalcLegend need Init first.
 * CalcLegend tests the tribe against each legend's population and technology requirements. It
 * records and returns the first met legend that is not yet achieved; if every met legend is
 * already achieved, it returns the first of those instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TribeMaster.Base;
using TribeMaster.Data;
using TribeMaster.Conf;
using System;

public class LegendManager
{
    //传奇信息
    private LegendInfo _info;
    //游戏控制
    private GameControl _control;

    //构造函数
    public LegendManager(GameControl control)
    {
        // Stays null until Init loads the record.
        _info = null;
        _control = control;
    }

    //初始化
    public void Init()
    {
        this.LoadInfo();
    }

    //存储
    public void Save()
    {
        this.SaveInfo();
    }

    //是否存在记录
    public bool IsExist(int id)
    {
        // Throws if Init has not been called, since _info is only created in LoadInfo.
        return _info.dones.Contains(id);
    }

    //计算传奇
    public LegendItem CalcLegend(TribeInfo info)
    {
        bool flag = true;
        int count = info.TotalCount;
        // The first met legend already unlocked, claimed again only when no met legend is new.
        LegendItem done = null;

        //检测是否可以解锁传奇
        foreach (var item in ConfManager.Instance.LegendItem1s)
        {
            //数量条件检测, 必须人数大于等于当前人数, 否则直接跳过
            if (item.count_limit > count)
            {
                // A legend whose count_limit is above the tribe's TotalCount is skipped; a limit
                // of 5 against 4 people fails, and 5 against 5 passes.
                continue;
            }
            //科技条件检测
            flag = true;
            // Every listed tech must exist; a legend with an empty tech_limit passes this check.
            foreach (int tid in item.tech_limit)
            {
                //检测所以科技是否必须存在
                if (!info.TechInfo.IsExist(tid))
                {
                    flag = false;
                    break;
                }
            }

            //条件同时ok
            if (flag)
            {
                // An already achieved legend that is met only becomes the fallback and scanning
                // goes on. So if L1 is done and L2 is met and new, L2 is added and returned; if no
                // met legend is new, L1 is returned; if none is met, the result is null.
                if (_info.dones.Contains(item.id))
                {
                    if (done == null)
                    {
                        done = item;
                    }
                    continue;
                }
                //达成传奇
                _info.dones.Add(item.id);
                // The id is added in memory only; it reaches storage when Save is called.
                return item;
            }
        }

        return done;
    }

    //加载数据
    private void LoadInfo()
    {
        // A fresh empty record is made before parsing, so missing text, a non-table result or an
        // exception all leave an empty set.
        _info = new LegendInfo();
        try
        {
            //解析数据
            string text = _control.DataManager.LoadLegend();
            if (text != null)
            {
                Hashtable table = MiniJson.jsonDecode(text) as Hashtable;
                if (table != null)
                {
                    _info.Init(table);
                }
            }
        }
        catch (Exception err)
        {
            // Load failures are only logged; the game continues with no achieved legends.
            Debug.LogError(err.Message);
        }
    }

    //存储数据
    private void SaveInfo()
    {
        //保存文件
        _control.DataManager.SaveLegend(MiniJson.jsonEncode(_info.Pack()));
    }

    //传奇信息
    private class LegendInfo
    {
        //是否达成
        public HashSet<int> dones;

        //构造函数
        public LegendInfo()
        {
            this.dones = new HashSet<int>();
        }

        //初始化
        public void Init(Hashtable table)
        {
            if (table == null)
            {
                return;
            }
            if (table.ContainsKey("dones"))
            {
                // The stored list is decoded by HashCodeTool straight into the dones set.
                HashCodeTool.Decode(table["dones"] as ArrayList, dones);
            }
        }

        //数据打包
        public Hashtable Pack()
        {
            // Writes the single "dones" key that Init reads back.
            return new Hashtable
            {
                { "dones", HashCodeTool.Encode(dones) },
            };
        }
    }
}

/*
 * Keeps a set of saved records keyed by an integer ident, loaded once from local storage and
 * written back whole after every change. Init loads the JSON text from the control's DataManager
 * into an OnfileInfo dictionary. Save and Delete change that dictionary and immediately write it
 * back through SaveInfo, while Get only reads it. Init must run before any other public call,
 * because _info stays null until then.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class OnfileManager
{

    private OnfileInfo _info;   //状态数据

    private GameControl _control;   //管理器



    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="control">GameControl管理器</param>
    public OnfileManager(GameControl control){
        _info = null;
        _control = control;
    }

    /// <summary>
    /// 初始化（启动时最先调用）
    /// </summary>
    public void Init() {
        LoadInfo();
    }

    /// <summary>
    /// 删除存档
    /// </summary>
    public void Delete(int ident){
        // Removing an ident that is not present changes nothing, but the file is still rewritten.
        _info.datas.Remove(ident);
        SaveInfo();
    }

    /// <summary>
    /// 保存存档
    /// </summary>
    public OnfileData Save(int ident, string name, int count, int impact, int power) {
        var data = new OnfileData(ident, name, count, impact, power);
        // The indexer overwrites any existing record with the same ident instead of adding a
        // duplicate.
        _info.datas[ident] = data;
        SaveInfo();
        return data;
    }

    /// <summary>
    /// 获取存档
    /// </summary>
    public OnfileData Get(int ident){
        // A missing ident yields null rather than throwing, so callers must check the result.
        if (!_info.datas.ContainsKey(ident)) {
            return null;
        }
        return _info.datas[ident];
    }



    /// <summary>
    /// 从本地读取状态数据
    /// </summary>
    private void LoadInfo() {
        // _info is replaced before reading, so a missing, unparsable or non-object JSON text
        // leaves an empty set, and the error is only logged.
        _info = new OnfileInfo();

        try {   //读取状态数据
            String json_str = _control.DataManager.LoadOnfile();

            if (json_str != null) {
                Hashtable table = MiniJson.jsonDecode(json_str) as Hashtable;

                if (table != null) {
                    _info.Init(table);
                }
            }
        }catch(Exception e) {
            Debug.LogError(e.Message);
        }
    }

    /// <summary>
    /// 保存状态数据到本地
    /// </summary>
    private void SaveInfo() {
        //保存状态数据
        _control.DataManager.SaveOnfile(MiniJson.jsonEncode(_info.Pack()));
    }



    /// <summary>
    /// 状态数据
    /// </summary>
    private class OnfileInfo {

        public Dictionary<int, OnfileData> datas;



        /// <summary>
        /// 构造函数
        /// </summary>
        public OnfileInfo() {
            datas = new Dictionary<int, OnfileData>();
        }

        /// <summary>
        /// 通过Hashtable初始化状态数据
        /// </summary>
        public void Init(Hashtable table) {
            // Reads back the shape Pack writes: a table whose "datas" entry is a list of record
            // tables.
            if (table == null || !table.ContainsKey("datas")) {
                return;
            }

            var data_list = table["datas"] as ArrayList;
            foreach(var tmp in data_list) {
                OnfileData data = OnfileData.Parse(tmp as Hashtable);

                // If two entries share an ident, the later one in the list wins.
                datas[data.Ident] = data;
            }
        }

        /// <summary>
        /// 打包成Hashtable
        /// </summary>
        public Hashtable Pack() {
            ArrayList data_list = new ArrayList();
            Hashtable result = new Hashtable();

            foreach (var tmp in datas.Values) {
                data_list.Add(tmp.Pack());
            }

            result["datas"] = data_list;
            return result;
        }

    }

}

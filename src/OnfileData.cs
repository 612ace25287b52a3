/*
 * Holds one save slot's record: slot ident, tribe name, population count, impact and power, all
 * set once in the constructor and read through getters. Pack writes them into a Hashtable under
 * lowercase keys, and Parse reads the same keys back.
 */
using System.Collections;
using UnityEngine;

public class OnfileData
{
    //操作编号
    private int _ident;
    //部落名称
    private string _name;
    //部落人数
    private int _count;
    //影响力数
    private int _impact;
    //部落实力
    private int _power;

    //构造函数
    public OnfileData(int ident, string name, int count, int impact, int power)
    {
        _ident = ident;
        _name = name;
        _count = count;
        _impact = impact;
        _power = power;
    }

    //操作编号
    public int Ident { get { return _ident; } }
    //部落名称
    public string Name { get { return _name; } }
    //部落人数
    public int Count { get { return _count; } }
    //影响力数
    public int Impact { get { return _impact; } }
    //部落实力
    public int Power { get { return _power; } }

    //数据打包
    public Hashtable Pack()
    {
        return new Hashtable
        {
            { "ident", _ident},
            { "name", _name},
            { "count", _count},
            { "impact", _impact},
            { "power", _power},
        };
    }

    //解析数据
    public static OnfileData Parse(Hashtable table)
    {
        // A null table gives null instead of a record.
        if (table == null)
        {
            return null;
        }
        // Each value goes through ToString and int.Parse, so numbers and numeric strings both
        // load. A missing key makes the Hashtable return null and ToString throw, and non-integer
        // text makes int.Parse throw.
        int ident = int.Parse(table["ident"].ToString());
        string name = table["name"].ToString();
        int count = int.Parse(table["count"].ToString());
        int impact = int.Parse(table["impact"].ToString());
        int power = int.Parse(table["power"].ToString());

        return new OnfileData(ident, name, count, impact, power);
    }
}

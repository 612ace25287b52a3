/*
 * Pairs a BornItem configuration, fixed at construction, with a tribe name that starts empty and
 * is set afterwards.
 */
using UnityEngine;
using TribeMaster.Conf;

public class BornData
{
    private string _name;
    private BornItem _conf;

    //-------------------------------------------------------------------------

    public BornData(BornItem conf)
    {
        _name = string.Empty;
        _conf = conf;
    }

    //-------------------------------------------------------------------------

    public string Name
    {
        get { return _name; }
        set { _name = value; }
    }

    public BornItem Conf
    {
        get { return _conf; }
    }
}

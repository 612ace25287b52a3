// Stand-in for the Umeng analytics SDK wrapper: each counter it would send is printed.
using System;

public class CallUmeng
{
    private static CallUmeng _instance;

    public static CallUmeng Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CallUmeng();
            }
            return _instance;
        }
    }

    public void AdGain(int type)
    {
        Send("AdGain", type);
    }

    public void AdShow(int type)
    {
        Send("AdShow", type);
    }

    public void RcClick(int id)
    {
        Send("RcClick", id);
    }

    private void Send(string counter, int value)
    {
        Console.WriteLine("[umeng] " + counter + " " + value);
    }
}

using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using TribeMaster.Conf;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game for one test the way the example does, with its own save folder and seeded
/// dice, and plays on as a player would.
/// </summary>
public static class Game
{
    public static ConfManager FreshConfig()
    {
        typeof(ConfManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        ConfManager.Instance.Init();
        return ConfManager.Instance;
    }

    /// <summary>
    /// Loads the scene as the example does. The config is loaded once per run of the game, so the
    /// one a previous test loaded is dropped first.
    /// </summary>
    public static Host Start(int seed = 1, string save_folder = null)
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH",
            save_folder ?? Path.Combine(Path.GetTempPath(), "tribemaster-tests", Guid.NewGuid().ToString("N")));
        typeof(ConfManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        UnityEngine.Random.InitState(seed);
        return new Host();
    }

    /// <summary>
    /// A new story game named name, on the stage screen.
    /// </summary>
    public static Host NewStory(int seed = 1, string name = "石")
    {
        Host host = Start(seed);
        Do(host, "StartManager.OnStotyClick");
        Do(host, "CreateManager.OnSkipClick");
        Do(host, "enter NameInput " + name);
        Do(host, "CreateManager.OnJoinClick");
        return host;
    }

    /// <summary>
    /// Queues an event as its trigger does and lets the event manager show it.
    /// </summary>
    public static void Raise(string name, params object[] args)
    {
        TribeMaster.Event.EventInfo info = StageManager.Instance.EventManager.AllocEvent();
        info._name = name;
        for (int i = 0; i < args.Length; i += 2)
        {
            info._args[args[i]] = args[i + 1];
        }
        StageManager.Instance.EventManager.AppendEvent(info);
        StageManager.Instance.EventManager.Work();
        Engine.Run(0.1f);
    }

    /// <summary>
    /// The century flood comes: its narration is watched and its legend notice confirmed.
    /// </summary>
    public static void FloodEnding(Host host)
    {
        Raise("CenturyFlood");
        Engine.Run(20);
        Do(host, "FinishControl.OnOKClick");
        Do(host, "NoticeControl.OnOKClick");
    }

    public static string Do(Host host, string command)
    {
        return host.Execute(command);
    }

    public static T Shown<T>() where T : Component
    {
        return GameObject.Find("Canvas").GetComponentsInChildren<T>(false).FirstOrDefault();
    }

    /// <summary>
    /// Works one year, answering each event with its first choice, until the year has turned.
    /// </summary>
    public static void PlayYear(Host host)
    {
        int year = StageManager.Instance.TimeManager.CurrentYear;
        Do(host, "ActionControl.OnWorkClick");
        for (int step = 0; step < 2000 && Shown<StageManager>() != null; step++)
        {
            Engine.Run(0.5f);
            if (!Answer(host) && !StageManager.Instance.ViewControl.ShadePanel.activeSelf)
            {
                break;
            }
        }
        Assert.True(Shown<StageManager>() == null || StageManager.Instance.TimeManager.CurrentYear == year + 1);
    }

    /// <summary>
    /// Answers whatever the screen waits for, as a player taking the first choice; false when
    /// nothing waits.
    /// </summary>
    public static bool Answer(Host host)
    {
        AllocControl alloc = Shown<AllocControl>();
        if (alloc != null)
        {
            int total = int.Parse(alloc.TotalText.text);
            InputField[] inputs = alloc.ListPanel.GetComponentsInChildren<InputField>(false);
            for (int i = 0; i < inputs.Length; i++)
            {
                Do(host, "enter " + inputs[i].transform.parent.Find("Text").GetComponent<Text>().text + " " + (total / inputs.Length + (i < total % inputs.Length ? 1 : 0)));
            }
            Do(host, "AllocControl.OnConfirmClick");
            return true;
        }
        foreach (string form in new[] { "OfferControl", "MarryControl" })
        {
            if (Do(host, form + ".OnConfirmClick").Length == 0)
            {
                return true;
            }
        }
        if (Shown<ChildControl>() != null)
        {
            Do(host, "ChildControl.OnCloseClick");
            return true;
        }
        if (Shown<BattleControl>() != null)
        {
            Engine.Run(10);
            Do(host, "BattleControl.OnOKClick");
            return true;
        }
        if (Shown<NoticeControl>() != null)
        {
            Do(host, "NoticeControl.OnOKClick");
            return true;
        }
        if (Shown<FinishControl>() != null)
        {
            Engine.Run(20);
            Do(host, "FinishControl.OnOKClick");
            return true;
        }
        PopupControl popup = Shown<PopupControl>();
        Button first = popup == null ? null : popup.ListControl.gameObject.GetComponentsInChildren<Button>(false).FirstOrDefault();
        if (first != null)
        {
            first.onClick.Invoke();
            return true;
        }
        return popup != null;
    }
}

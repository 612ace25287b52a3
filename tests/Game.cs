using System;
using System.IO;
using System.Reflection;
using TribeMaster.Conf;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh start of the game for one test: its own save folder, config loaded once, seeded dice.
/// </summary>
public static class Game
{
    public static ConfManager FreshConfig()
    {
        typeof(ConfManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        ConfManager.Instance.Init();
        return ConfManager.Instance;
    }

    public static string FreshSaveFolder()
    {
        string path = Path.Combine(Path.GetTempPath(), "tribemaster-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", path);
        return path;
    }
}

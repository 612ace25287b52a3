/*
 * Drives a new story game through text commands (story start, skip, name entry, join), checks that
 * the stage shows 第十四年, then plays one year and checks the next year text, the entered name and a
 * saved "Story" PlayerPrefs key.
 */
using Example;
using Xunit;

public class StartTests
{
    [Fact]
    public void NewStoryGameReachesTheStageAndRunsAYear()
    {
        Host host = Game.Start();
        Assert.Contains("[on] StartManager.OnStotyClick", host.Show());

        // The commands run in this order, and the name 石 entered here later appears inside 石部 on
        // the stage screen.
        Game.Do(host, "StartManager.OnStotyClick");
        Game.Do(host, "CreateManager.OnSkipClick");
        Game.Do(host, "enter NameInput 石");
        Game.Do(host, "CreateManager.OnJoinClick");
        Assert.Contains("StagePanel/ViewControl/YearText: 第十四年", host.Show());

        Game.PlayYear(host);
        string screen = host.Show();
        Assert.Contains("StagePanel/ViewControl/YearText: 第十五年", screen);
        Assert.Contains("石部", screen);
        Assert.True(UnityEngine.PlayerPrefs.HasKey("Story"));
    }
}

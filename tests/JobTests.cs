/*
 * Plays the game end to end through a text host, the way a player would, and checks what appears
 * on screen and in the tribe's data. Each test builds a host with Game.Start or Game.NewStory.
 * Game.Do sends it one command: a handler name, "click" with a button label, or "enter" with an
 * input and a value. host.Show returns the screen as text. Game.Raise brings up a named event with
 * key and value pairs, and Engine.Run moves time on so that timed text and results can appear.
 * Tribe and Printed are helpers that the tests share.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using TribeMaster.Conf;
using TribeMaster.Data;
using UnityEngine;
using Xunit;

/// <summary>
/// One short test a job of the game, played through the example's scene as a player does.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Reads StageManager.Instance on every access, so after a reset or a new game it gives that
    /// game's tribe and not the one from an earlier game.
    /// </summary>
    private static TribeInfo Tribe
    {
        get { return StageManager.Instance.TribeInfo; }
    }

    /// <summary>
    /// Runs a command and returns what the program printed on the console meanwhile: opened
    /// links, ads and analytics.
    /// </summary>
    private static string Printed(Host host, string command)
    {
        // Keeps the real console writer so it can be put back. Console output is process-wide, so
        // a test that left it redirected would also capture other tests' output.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Game.Do(host, command);
            // The engine runs while the console is still redirected, so output printed a little
            // after the command (ad callbacks, opened links, analytics) is captured too.
            Engine.Run(0.2f);
        }
        finally
        {
            // Restoring in finally puts the console back even when the command or the engine run
            // throws.
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>
    /// Opens the achievement list and then the legend list from the title screen. Clicking an entry
    /// by its label must show its requirement text, with live progress such as 0/30.
    /// </summary>
    [Fact]
    public void TitleListsAchievementsAndLegends()
    {
        // Game.Start leaves the host on the title screen with no tribe created yet.
        Host host = Game.Start();
        Game.Do(host, "StartManager.OnAchievClick");
        Assert.Contains("[button] 人丁兴旺 未达成", host.Show());
        Game.Do(host, "click 人丁兴旺");
        Assert.Contains("部落初成：部落结局时人口达到30人（0/30）", host.Show());
        Game.Do(host, "AchievControl.OnListCloseClick");

        Game.Do(host, "StartManager.OnLegendClick");
        string screen = host.Show();
        Assert.Contains("[button] 文明曙光 未达成", screen);
        Game.Do(host, "click 文明曙光");
        Assert.Contains("InfoPanel/ContentText: 人口达到50\n    掌握历法\n    掌握结绳", host.Show());
    }

    /// <summary>
    /// The intro text appears over time, so half a second must pass before the first words are on
    /// screen. Skipping must remove the description and open the name input straight away.
    /// </summary>
    [Fact]
    public void IntroTypesThePlotUntilSkipped()
    {
        Host host = Game.Start();
        Game.Do(host, "StartManager.OnStotyClick");
        Engine.Run(0.5f);
        Assert.Contains("CreatePanel/InfoPanel/DescText: 远古之时", host.Show());
        Game.Do(host, "CreateManager.OnSkipClick");
        string screen = host.Show();
        Assert.DoesNotContain("DescText", screen);
        Assert.Contains("[input] CreatePanel/NamePanel/NameInput", screen);
    }

    /// <summary>
    /// Each row pairs a tribe name that must be refused with the prompt it must bring up: an empty
    /// name, a name with an emoji, a name longer than four characters, and a name an existing tribe
    /// already uses.
    /// </summary>
    [Theory]
    [InlineData("", "部落的名字不能为空。")]
    [InlineData("石😀", "部落的名字里不能有特殊符号。")]
    [InlineData("五个字的名", "部落的名字最多四个字。")]
    [InlineData("熊", "已有部落叫这个名字了。")]
    public void TribeNameIsRefused(string name, string prompt)
    {
        Host host = Game.Start();
        Game.Do(host, "StartManager.OnStotyClick");
        Game.Do(host, "CreateManager.OnSkipClick");
        Game.Do(host, "enter NameInput " + name);
        Game.Do(host, "CreateManager.OnJoinClick");
        Assert.Contains("NamePanel/PromptText: " + prompt, host.Show());
        // A refused name must not start the game, so no stage may be shown afterwards.
        Assert.Null(Game.Shown<StageManager>());
    }

    /// <summary>
    /// Accepting an alliance offer from tribe 1 must show a notice and leave that tribe with IsAlly
    /// set to 1 and a relation of 15.
    /// </summary>
    [Fact]
    public void PopupChoiceAppliesItsOutcome()
    {
        Host host = Game.NewStory();
        Game.Raise("SocialAlly", "id", 1);
        Assert.Contains("小部落熊部派来使者，希望与我们结盟。", host.Show());
        Game.Do(host, "click 同意结盟");
        Assert.Contains("NoticeControl/ContentText: 熊部成为了我们的盟友。", host.Show());
        Assert.Equal(1, Tribe.SocialInfo.GetSocial(1).IsAlly);
        Assert.Equal(15, Tribe.SocialInfo.GetSocial(1).Relation);
    }

    [Fact]
    public void AllocationSharesOutTheWorkers()
    {
        Host host = Game.NewStory();
        Game.Do(host, "ActionControl.OnAllocClick");
        // Reads the number of workers to share out from the screen, so the checks below work for
        // any starting population.
        int total = int.Parse(Game.Shown<AllocControl>().TotalText.text);
        // An entry larger than the workforce is clamped, so the first row's input shows the total
        // and not 999.
        Game.Do(host, "enter 采集： 999");
        Assert.Contains("[input] StagePanel/ShowPanel/AllocControl/ListPanel/Row1/Input: " + total, host.Show());
        Game.Do(host, "enter 采集： 4");
        Game.Do(host, "AllocControl.OnConfirmClick");
        // Confirming while some workers are still unassigned is refused with a prompt, and the
        // panel stays open.
        Assert.Contains("AllocControl/PromptText: 还有族人没有分派活计。", host.Show());
        Game.Do(host, "enter 狩猎： " + (total - 4));
        Game.Do(host, "AllocControl.OnConfirmClick");
        Assert.Null(Game.Shown<AllocControl>());
        Assert.Equal(4, Tribe.AllocInfo.GetAlloc(1).Count);
        // The food yield is gatherers times 2.0 plus hunters times 3.0, cut to an int. With a
        // total of 20, that is 4 × 2 + 16 × 3 = 56. These rates match the ones the help screen
        // lists.
        Assert.Contains("ObtfoodText: 获取食物：" + (int)(4 * 2.0f + (total - 4) * 3.0f), host.Show());
    }

    /// <summary>
    /// Picking a policy marks it and records value 2 for policy 2. The test then starts and works
    /// the trigger itself and runs the event manager, so the policy's popup appears without waiting
    /// for the trigger's normal timing.
    /// </summary>
    [Fact]
    public void PolicyChoiceStartsItsEvent()
    {
        Host host = Game.NewStory();
        Game.Do(host, "ActionControl.OnPolicyClick");
        Game.Do(host, "click 弃老入山");
        Assert.Contains("[marked] 弃老入山", host.Show());
        Assert.Equal(2, Tribe.PolicyInfo.GetPolicy(2));
        Game.Do(host, "PolicyControl.OnCloseClick");
        StageManager.Instance.EventProducer.GetEventTrigger("ExpelOlder").Start();
        StageManager.Instance.EventProducer.GetEventTrigger("ExpelOlder").Work();
        StageManager.Instance.EventManager.Work();
        Engine.Run(0.1f);
        Assert.Contains("PopupControl/TitleText: 弃老", host.Show());
    }

    /// <summary>
    /// The first round offers two items and then tries a third. The third is refused because the
    /// limit has been reached, and it stays unchecked.
    /// </summary>
    [Fact]
    public void OfferingsAreLimitedByFortune()
    {
        Host host = Game.NewStory();
        Game.Raise("OfferPrompt");
        Game.Do(host, "click 准备供奉");
        Game.Do(host, "click 献祭猎物");
        Game.Do(host, "click 献祭五谷");
        string screen = host.Show();
        Assert.Contains("OfferControl/PromptText: 供奉的数量已经达到上限。", screen);
        Assert.Contains("[ ] 献祭五谷", screen);

        // The second round selects an item and closes without confirming. The third opening must
        // still show the hunted-game offering checked and no surplus left.
        Game.Do(host, "OfferControl.OnConfirmClick");
        Game.Raise("OfferPrompt");
        Game.Do(host, "click 准备供奉");
        Game.Do(host, "click 献祭猎物");
        Game.Do(host, "OfferControl.Close");
        Game.Raise("OfferPrompt");
        Game.Do(host, "click 准备供奉");
        screen = host.Show();
        Assert.Contains("[x] 献祭猎物", screen);
        Assert.Contains("OfferControl/SurplusText: 0", screen);
    }

    [Fact]
    public void ChiefMarriesAndHasAChild()
    {
        Host host = Game.NewStory();
        Game.Raise("ChiefMarry");
        Game.Do(host, "click 挑选妻子");
        Assert.Contains("熊妹", host.Show());
        // Records influence before the wedding, so the drop can be checked against the chosen
        // wife's need_impact value from the configuration.
        int influence = Tribe.Cimpact.Intv;
        Game.Do(host, "click 熊妹");
        Game.Do(host, "MarryControl.OnConfirmClick");
        // Single requires exactly one configured figure with this name and throws otherwise.
        Assert.Equal(influence - ConfManager.Instance.FigureItems.Values.Single(f => f.name == "熊妹").need_impact, Tribe.Cimpact.Intv);
        Engine.Run(0.1f);
        // Engine.Run lets the chronicle text update before it is read.
        Assert.Contains("石部首领迎娶了熊妹。", StageManager.Instance.ViewControl.RecordText.text);

        // Choosing the mother and then a field produces a birth notice. The new child is the only
        // figure GetFigures(4) returns, its Fieldt must be 1, and its ID must be listed among the
        // chief's children.
        Game.Raise("ChiefChild");
        Game.Do(host, "click 生育子嗣");
        Game.Do(host, "click 熊妹");
        Game.Do(host, "click 采集");
        Assert.Contains("熊妹生下了一个", host.Show());
        FigureData child = Tribe.FigureInfo.GetFigures(4).Single();
        Assert.Equal(1, child.Fieldt);
        Assert.Contains(child.ID, Tribe.FigureInfo.GetChief().Childs);
    }

    /// <summary>
    /// An alliance request is refused while the relation is below the threshold in the prompt. The
    /// test adds 30 to the relation so that the same button succeeds. Breaking the alliance off and
    /// confirming must set the status back.
    /// </summary>
    [Fact]
    public void AllianceNeedsEnoughRelation()
    {
        Host host = Game.NewStory();
        Game.Do(host, "ActionControl.OnSocialClick");
        Game.Do(host, "click 熊");
        Game.Do(host, "click DoAllyButton");
        Assert.Contains("熊部与我们的关系还不到20，不愿结盟。", host.Show());
        Game.Do(host, "NoticeControl.OnOKClick");
        Tribe.SocialInfo.GetSocial(1).ChangeRelation(30);
        Game.Do(host, "click DoAllyButton");
        Assert.Contains("InfoPanel/StatusText: 盟友", host.Show());
        Game.Do(host, "click UnAllyButton");
        Game.Do(host, "click ConfirmButton");
        Assert.Contains("InfoPanel/StatusText: 未结盟", host.Show());
    }

    /// <summary>
    /// Records tribe 1's head count before the attack, so the test can check that the battle
    /// changed it.
    /// </summary>
    [Fact]
    public void AttackIsFoughtAndSettled()
    {
        Host host = Game.NewStory();
        int count = Tribe.SocialInfo.GetSocial(1).Count;
        Game.Do(host, "ActionControl.OnSocialClick");
        Game.Do(host, "click 熊");
        Game.Do(host, "click AttackButton");
        Game.Do(host, "click ConfirmButton");
        // Ten seconds of engine time lets the battle play out to its closing line.
        Engine.Run(10);
        Assert.Contains("BattleControl/ContentText: 进攻方：我方", host.Show());
        Assert.Contains("战斗结束。", host.Show());
        Game.Do(host, "BattleControl.OnOKClick");
        // A settled attack must count as one fight, change the other tribe's count, and add a line
        // to the chronicle.
        Assert.Equal(1, Tribe.SocialInfo.FightCount);
        Assert.NotEqual(count, Tribe.SocialInfo.GetSocial(1).Count);
        Assert.Contains("石部进攻熊部", StageManager.Instance.ViewControl.RecordText.text);
    }

    [Fact]
    public void DivineFavourAfterARewardedAd()
    {
        Host host = Game.NewStory();
        // Updating Godf with true makes the favour button appear on the action bar.
        Tribe.Godf.Update(true);
        Assert.Contains("<StagePanel/ActionControl/GodfObj>", host.Show());
        Game.Do(host, "ActionControl.OnGodfClick");
        // Printed captures the rewarded-ad message and the analytics line for advert kind 4.
        string printed = Printed(host, "GodfControl.OnBigClick");
        Assert.Contains("rewarded ad played", printed);
        Assert.Contains("[umeng] AdShow 4", printed);
        // Fortune must end equal to the fortune configured for advert kind 4, and the button must
        // be gone afterwards.
        Assert.Equal(ConfManager.Instance.AdvertKinds[4].fortune, Tribe.Fortune.Value);
        Assert.DoesNotContain("GodfObj", host.Show());
    }

    /// <summary>
    /// Opens the reset screen while an event with no handler is pending. The start it advertises
    /// carries through the intro and naming into the new game: the tribe's Ident is 103 and its
    /// population falls in the range the screen showed.
    /// </summary>
    [Fact]
    public void ReopenAfterAnInterstitialTakesItsStart()
    {
        Host host = Game.NewStory();
        Game.Raise("EventWithNoHandler");
        Game.Do(host, "ActionControl.OnResetClick");
        Assert.Contains("插屏重开：人口26~32", host.Show());
        Game.Do(host, "ResetControl.OnZRandomClick");
        Engine.Run(0.5f);
        Game.Do(host, "CreateManager.OnSkipClick");
        Game.Do(host, "enter NameInput 岩");
        Game.Do(host, "CreateManager.OnJoinClick");
        Assert.Equal(103, Tribe.Ident);
        Assert.InRange(Tribe.TotalCount, 26, 32);
    }

    [Fact]
    public void HelpExplainsEachRuleWithLiveNumbers()
    {
        Host host = Game.NewStory();
        Game.Do(host, "ActionControl.OnHelpClick");
        Game.Do(host, "click 分工");
        // The help page builds its text from live data, listing each job's cap and yield per
        // worker.
        Assert.Contains("AssistControl/ContentText: 采集：上限20人，每人2\n    狩猎：上限15人，每人3\n    祭祀：上限0人，每人0", host.Show());
        Game.Do(host, "AssistControl.OnCloseClick");
        Game.Do(host, "HelpControl.OnCloseClick");
        Game.Do(host, "ActionControl.OnPhysicClick");
        Assert.Contains("AssistControl/TitleText: 体魄", host.Show());
        Assert.Contains("当前每日变化：-0.06", host.Show());
    }

    /// <summary>
    /// Adds a goods item and a studied tech first, so that the goods and tech lists have an entry
    /// to show. The test then opens each information screen in turn and closes it before opening
    /// the next.
    /// </summary>
    [Fact]
    public void InformationScreensShowTheTribe()
    {
        Host host = Game.NewStory();
        Tribe.GoodsInfo.AddGoods(1001, 0);
        Tribe.TechInfo.AddTech(101, 1, SourceType.Study);
        Game.Do(host, "ActionControl.OnDetailClick");
        Assert.Contains("DetailControl/ScaleText: 小部落", host.Show());
        Game.Do(host, "DetailControl.OnCloseClick");
        Game.Do(host, "ActionControl.OnPeopleClick");
        // The expected population is read from the tribe, so this check does not depend on a fixed
        // starting size.
        Assert.Contains("PeopleControl/TCountText: " + Tribe.TotalCount, host.Show());
        Game.Do(host, "PeopleControl.OnDetailClick");
        Assert.Contains("PeopleItem/Text1: 14", host.Show());
        Game.Do(host, "PeopleControl.OnListCloseClick");
        Game.Do(host, "ActionControl.OnFigureClick");
        Assert.Contains("FigureItem/Text1: 阿岩", host.Show());
        Assert.Contains("FigureItem/Text2: 首领", host.Show());
        Game.Do(host, "FigureControl.OnCloseClick");
        Game.Do(host, "ActionControl.OnGoodsClick");
        Assert.Contains("GoodsItem/Text1: 野果林", host.Show());
        Game.Do(host, "GoodsControl.OnCloseClick");
        Game.Do(host, "ActionControl.OnTechClick");
        Assert.Contains("TechItem/Text1: 石器", host.Show());
        Game.Do(host, "TechControl.OnCloseClick");
        Game.Do(host, "ActionControl.OnStudyClick");
        Assert.Contains("StudyItem/Text1: 采集：正在研究编筐", host.Show());
    }

    /// <summary>
    /// Turning sound effects off must swap the button, clear CanEffct, and save 0 under the "Effct"
    /// key in PlayerPrefs.
    /// </summary>
    [Fact]
    public void SoundSetupIsKept()
    {
        Host host = Game.NewStory();
        Game.Do(host, "ActionControl.OnSetupClick");
        Assert.Contains("<StagePanel/ShowPanel/SetupControl/EffctOnBtn>", host.Show());
        Game.Do(host, "SetupControl.OnEffctOnClick");
        Assert.Contains("<StagePanel/ShowPanel/SetupControl/EffctOffBtn>", host.Show());
        Assert.False(SoundControl.Instance.CanEffct);
        Assert.Equal(0, PlayerPrefs.GetInt("Effct"));
    }

    [Fact]
    public void ScoreSlotsStartEmpty()
    {
        Host host = Game.NewStory();
        Game.Do(host, "ActionControl.OnOnfileClick");
        string screen = host.Show();
        // Opened from the stage and not from an ending, the score list must show exactly three
        // empty slots and no button to save into a slot.
        Assert.Equal(3, screen.Split('\n').Count(line => line.EndsWith("OnfileItem/Text3: 空位")));
        Assert.DoesNotContain("存入此位", screen);
    }

    [Fact]
    public void LeaderboardWithoutTheServerIsEmpty()
    {
        Host host = Game.NewStory();
        Game.Do(host, "ActionControl.OnRankClick");
        // No score server is running here, so after the request has had time to finish, the
        // leaderboard must show its empty text.
        Engine.Run(0.2f);
        Assert.Contains("RankControl/EmptyText: 暂无排行", host.Show());
    }

    [Fact]
    public void VersionRecommendAndForumOpenTheirLinks()
    {
        Host host = Game.NewStory();
        Game.Do(host, "ActionControl.OnVersionClick");
        Assert.Contains("VersionControl/NewText: 1.1.0", host.Show());
        // Printed captures the link that the update button opens.
        Assert.Contains("[OpenURL] https://example.com/tribemaster/download", Printed(host, "VersionControl.OnUpdateClick"));
        Game.Do(host, "VersionControl.OnCloseClick");
        Game.Do(host, "ActionControl.OnRecomClick");
        Assert.Contains("TechItem/Text1: 山海牧场", host.Show());
        // The recommendation button must print both an analytics line for item 101 and the link it
        // opens.
        string printed = Printed(host, "click 前往");
        Assert.Contains("[umeng] RcClick 101", printed);
        Assert.Contains("[OpenURL] https://example.com/apps/ranch", printed);
        Game.Do(host, "RecomControl.OnCloseClick");
        Assert.Contains("[OpenURL] https://example.com/tribemaster/forum", Printed(host, "ActionControl.OnForumClick"));
    }

    [Fact]
    public void ActivationCodeIsRefused()
    {
        Host host = Game.NewStory();
        Game.Do(host, "ActionControl.OnActiveClick");
        Assert.Contains("ActiveControl/ADRShowPanel/ADRTitleText: 去除广告", host.Show());
        // Pressing pay with no code must prompt for one. An eight-digit code that does not match
        // must be rejected and leave advert removal inactive.
        Game.Do(host, "ActiveControl.OnADRPayClick");
        Assert.Contains("ADRPromptText: 请输入激活码。", host.Show());
        Game.Do(host, "enter ActiveInput 12345678");
        Game.Do(host, "ActiveControl.OnADRPayClick");
        Assert.Contains("ADRPromptText: 激活码不正确。", host.Show());
        Assert.False(GameControl.Instance.ActiveManager.IsActive(ActiveType.Advert));
    }

    [Fact]
    public void ReturnToTitleHidesTheBanner()
    {
        Host host = Game.NewStory();
        // Returning to the title must hide the banner. Starting the story again must resume the
        // same tribe and not open tribe creation.
        string printed = Printed(host, "ActionControl.OnReturnClick");
        Assert.Contains("banner hidden", printed);
        Assert.NotNull(Game.Shown<StartManager>());
        Game.Do(host, "StartManager.OnStotyClick");
        Assert.Equal("石", Tribe.Name.Value);
    }

    [Fact]
    public void LeavingAnEndingWithoutSavingStartsAfresh()
    {
        Host host = Game.NewStory();
        // Game.FloodEnding drives the host to the flood ending, whose text names the legend it
        // grants.
        Game.FloodEnding(host);
        Assert.Contains("EndingPanel/DescText: 百年一遇的大洪水席卷了大地。\n    达成传说：洪水幸存", host.Show());
        // Leaving without saving still records legend 1. The next story start goes to tribe
        // creation, because the old game is not resumed.
        Game.Do(host, "EndingManager.OnNoSaveClick");
        Assert.NotNull(Game.Shown<StartManager>());
        Assert.True(GameControl.Instance.LegendManager.IsExist(1));
        Game.Do(host, "StartManager.OnStotyClick");
        Assert.NotNull(Game.Shown<CreateManager>());
    }

    [Fact]
    public void LosingEveryFighterEndsTheGame()
    {
        // A defender routed by a much stronger attacker loses all its fighters in one of the
        // battle outcomes: new games are played until that outcome comes up.
        EndingManager ending = null;
        // At most 100 seeds are tried. The loop ends early at the first seed whose battle reaches
        // an ending.
        for (int seed = 1; ending == null && seed <= 100; seed++)
        {
            Host host = Game.NewStory(seed);
            // A thousand fighters on tribe 2 makes it the much stronger attacker.
            Tribe.SocialInfo.GetSocial(2).Count = 1000;
            Game.Raise("SocialAttack", "attack_id", 2);
            Game.Do(host, "click 独力迎战");
            Engine.Run(10);
            Game.Do(host, "BattleControl.OnOKClick");
            ending = Game.Shown<EndingManager>();
        }
        Assert.NotNull(ending);
        Assert.Equal(ConfManager.Instance.EndingItems[1].desc, ending.DescText.text);
        // The loss ending must use ending 1's text and show only the second button panel.
        Assert.True(ending.BtnPanel2.activeSelf && !ending.BtnPanel1.activeSelf);
    }
}

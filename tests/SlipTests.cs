/*
 * Covers cases found by following game state across restarts, resets and random draws. Most tests
 * drive the host; others call private game methods by reflection, seed UnityEngine.Random, or edit
 * configuration and tribe data directly so that one path is forced.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using TribeMaster.Conf;
using TribeMaster.Data;
using TribeMaster.Event;
using UnityEngine;
using Xunit;

public class SlipTests
{
    private static TribeInfo Tribe
    {
        get { return StageManager.Instance.TribeInfo; }
    }

    [Fact]
    public void StoryGameResumesAtTheSavedYearAfterARestart()
    {
        // A unique save folder, passed to both Game.Start calls, lets the second start read the
        // first one's save.
        string folder = Path.Combine(Path.GetTempPath(), "tribemaster-tests", System.Guid.NewGuid().ToString("N"));
        Host host = Game.Start(1, folder);
        Game.Do(host, "StartManager.OnStotyClick");
        Game.Do(host, "CreateManager.OnSkipClick");
        Game.Do(host, "enter NameInput 石");
        Game.Do(host, "CreateManager.OnJoinClick");
        Game.PlayYear(host);
        int count = Tribe.TotalCount;

        // A second Start with another seed on the same folder stands for restarting the program.
        // Story mode must resume at year 15 with the saved name and population.
        host = Game.Start(2, folder);
        Game.Do(host, "StartManager.OnStotyClick");
        Assert.NotNull(Game.Shown<StageManager>());
        Assert.Equal(15, StageManager.Instance.TimeManager.CurrentYear);
        Assert.Equal("石", Tribe.Name.Value);
        Assert.Equal(count, Tribe.TotalCount);
    }

    [Fact]
    public void EndlessStartsANewGameInEndlessModeAndResumesItsOwnSave()
    {
        Host host = Game.Start();
        Game.Do(host, "StartManager.OnEndlessClick");
        Assert.NotNull(Game.Shown<CreateManager>());
        Game.Do(host, "CreateManager.OnSkipClick");
        Game.Do(host, "enter NameInput 岩");
        Game.Do(host, "CreateManager.OnJoinClick");
        Assert.NotNull(Game.Shown<StageManager>());
        Assert.Equal(GameMode.Endless, GameControl.Instance.GameMode);
        Game.PlayYear(host);
        // An endless game saves under its own key and writes no story key. Its save survives a
        // later story start, which still goes to tribe creation.
        Assert.True(PlayerPrefs.HasKey("Eldtl-1"));
        Assert.False(PlayerPrefs.HasKey("Story"));

        Game.Do(host, "ActionControl.OnReturnClick");
        Game.Do(host, "StartManager.OnEndlessClick");
        Assert.NotNull(Game.Shown<StageManager>());
        Assert.Equal("岩", Tribe.Name.Value);
        Assert.Equal(15, StageManager.Instance.TimeManager.CurrentYear);

        Game.Do(host, "ActionControl.OnReturnClick");
        Game.Do(host, "StartManager.OnStotyClick");
        Assert.NotNull(Game.Shown<CreateManager>());
        Assert.True(PlayerPrefs.HasKey("Eldtl-1"));
    }

    [Fact]
    public void FloodEndingClaimsNoLegendTheTribeHasNotReached()
    {
        Host host = Game.NewStory();
        // Takes all but two members away across ages 0 to 200, so the tribe is below the
        // population that legend 1 requires, as the next line checks.
        Tribe.MemberInfo.RandReduce(0, 200, Tribe.MemberInfo.TotalCount - 2);
        Assert.True(Tribe.TotalCount < ConfManager.Instance.LegendItem2s[1].count_limit);
        Game.Raise("CenturyFlood");
        Engine.Run(20);
        Game.Do(host, "FinishControl.OnOKClick");

        EndingManager ending = Game.Shown<EndingManager>();
        Assert.NotNull(ending);
        // The flood must end on ending 3 and must not grant legend 1.
        Assert.Equal(ConfManager.Instance.EndingItems[3].desc, ending.DescText.text);
        Assert.False(GameControl.Instance.LegendManager.IsExist(1));
    }

    [Fact]
    public void AddingToATribesReputeAddsOnlyTheChange()
    {
        // Repute starts at 10 here. Adding 5 gives 15; adding 200 would give 215, which ends at
        // 100.
        SocialData tribe = new SocialData(1, "熊", 20, 10);
        tribe.Repute += 5;
        Assert.Equal(15, tribe.Repute);
        tribe.Repute += 200;
        Assert.Equal(100, tribe.Repute);
    }

    [Fact]
    public void AnimalMovesAndBeastFightsTakeTheRowTheirWeightsPick()
    {
        Game.NewStory();
        object animal = StageManager.Instance.EventManager.GetEventHandler("AnimalMove");
        // CalcResult and CalcFight are private, so they are found by reflection as non-public
        // instance methods.
        MethodInfo calc_result = animal.GetType().GetMethod("CalcResult", BindingFlags.NonPublic | BindingFlags.Instance);
        float spower = Tribe.GetSpower();
        // Takes the move table whose first row's power band contains the tribe's power. First
        // throws if no band matches.
        List<AnimalMove> moves = ConfManager.Instance.AnimalMoves.Values.First(l => spower >= l[0].down_power && spower <= l[0].up_power);
        object beast = StageManager.Instance.EventManager.GetEventHandler("BeastCome");
        MethodInfo calc_fight = beast.GetType().GetMethod("CalcFight", BindingFlags.NonPublic | BindingFlags.Instance);
        BeastItem item = ConfManager.Instance.BeastItem1s[31];
        // The fight table is chosen by the tribe's power divided by the beast's power, in the same
        // way as the move table.
        float ratio = Tribe.Power.Value / item.power;
        List<BeastFight> fights = ConfManager.Instance.BeastFights[4].Values.First(l => ratio >= l[0].down_ratio && ratio <= l[0].up_ratio);
        for (int seed = 1; seed <= 40; seed++)
        {
            // Draws the roll once, then reseeds before each call, so the method under test sees
            // the same first draw. Range(0, 100) returns 0 to 99.
            UnityEngine.Random.InitState(seed);
            int roll = UnityEngine.Random.Range(0, 100);
            UnityEngine.Random.InitState(seed);
            // Assert.Same checks that the method returns the same row object, not just an equal
            // one.
            Assert.Same(Pick(moves, m => m.weight, roll), calc_result.Invoke(animal, null));
            UnityEngine.Random.InitState(seed);
            Assert.Same(Pick(fights, f => f.weight, roll), calc_fight.Invoke(beast, new object[] { 4, item }));
        }
    }

    /// <summary>
    /// Walks the rows and subtracts each weight until the roll falls below one. With weights 30, 50
    /// and 20 and a roll of 65: 65 is not below 30, leaving 35, which is below 50, so the second
    /// row is returned. A roll at or above the sum of the weights gives null.
    /// </summary>
    private static T Pick<T>(List<T> rows, System.Func<T, int> weight, int roll) where T : class
    {
        foreach (T row in rows)
        {
            if (roll < weight(row))
            {
                return row;
            }
            roll -= weight(row);
        }
        return null;
    }

    [Fact]
    public void NewGameStartsWithoutThePreviousGamesFightRecordsOrChronicle()
    {
        Host host = Game.NewStory();
        Game.PlayYear(host);
        // Adds a fight record and a chronicle line for the old tribe, so there is something the
        // reset must clear.
        Tribe.FightInfo.AddWin(1, 2);
        Assert.Contains("石部", StageManager.Instance.ViewControl.RecordText.text);
        Game.Do(host, "ActionControl.OnResetClick");
        Game.Do(host, "ResetControl.OnWRandomClick");
        Engine.Run(0.5f);
        Game.Do(host, "CreateManager.OnSkipClick");
        Game.Do(host, "enter NameInput 岩");
        Game.Do(host, "CreateManager.OnJoinClick");
        Assert.Equal("岩", Tribe.Name.Value);
        Assert.Equal(0, Tribe.FightInfo.TotalCount);
        Game.Do(host, "ActionControl.OnWorkClick");
        Engine.Run(0.5f);
        // After one working step, the chronicle must show the new game's year and none of the old
        // tribe's name.
        Assert.Contains("第十四年", StageManager.Instance.ViewControl.RecordText.text);
        Assert.DoesNotContain("石部", StageManager.Instance.ViewControl.RecordText.text);
    }

    [Fact]
    public void OfferingsLastToTheEndOfTheYear()
    {
        Host host = Game.NewStory();
        // Sets the date to day 1 of month 3 in year 14. An offering made then must last for the
        // rest of that year, which is 305 days.
        StageManager.Instance.TimeManager.Init(14, 3, 1);
        Game.Raise("OfferPrompt");
        Game.Do(host, "click 准备供奉");
        Game.Do(host, "click 献祭猎物");
        Game.Do(host, "OfferControl.OnConfirmClick");
        TempData offering = Tribe.TempInfo.TempList.Last();
        Assert.Equal(3, offering.EffectKey);
        Assert.Equal(305, offering.Days);
    }

    [Fact]
    public void FieldOpensOnceWhenSeveralOfItsFiguresComeOfAge()
    {
        Game.NewStory();
        TimeManager time = StageManager.Instance.TimeManager;
        // Adds two figures born thirteen years ago on the same field, 4.
        Tribe.FigureInfo.AddFigure(time.CurrentYear - 13, 0, 5, 4, 30);
        Tribe.FigureInfo.AddFigure(time.CurrentYear - 13, 1, 5, 4, 30);
        List<int> opened = new List<int>();
        Tribe.FigureInfo.OnAllocOpen += id => opened.Add(Tribe.FigureInfo.GetFigure(id).Fieldt);
        // Setting the clock to the last day of the year and working once moves it past year end,
        // so both figures come of age in the same step. The listener records each opened figure's
        // field; field 4 must appear exactly once.
        time.Init(time.CurrentYear, 12, 31);
        time.Work();
        Assert.Equal(1, opened.Count(field => field == 4));
        Assert.True(Tribe.AllocInfo.GetAlloc(4).Open > 0);
    }

    [Fact]
    public void TribeNeverGoesToWarWithItself()
    {
        Game.NewStory();
        StageManager.Instance.TimeManager.Init(17, 1, 1);
        // With tribe 2 removed, tribe 1 is the only tribe left to fight. Each of the 200 rounds
        // resets its action and runs the trigger once.
        Tribe.SocialInfo.SocialDict.Remove(2);
        SocialData only = Tribe.SocialInfo.SocialDict[1];
        EventTrigger trigger = StageManager.Instance.EventProducer.GetEventTrigger("SocialFight");
        for (int i = 0; i < 200; i++)
        {
            only.ResetAction();
            trigger.Start();
            trigger.Work();
            trigger.Stop();
        }
        TribeMaster.Event.EventInfo queued;
        // RemoveEvent returns null once the queue is empty, so this drains every queued event and
        // checks each name.
        while ((queued = StageManager.Instance.EventManager.RemoveEvent()) != null)
        {
            Assert.DoesNotContain("SocialFight", queued._name);
        }
    }

    [Fact]
    public void SearchesSkipKindsWithNothingLeftToFind()
    {
        Game.NewStory();
        // Marks every kind-1 goods item as held and every kind-1 beast as already met. After that,
        // 100 draws from each picker must never return kind 1.
        foreach (GoodsItem goods in ConfManager.Instance.GoodsItem2s[1])
        {
            Tribe.GoodsInfo.AddGoods(goods.id, 0);
        }
        foreach (BeastItem beast in ConfManager.Instance.BeastItem2s[1])
        {
            Tribe.BeastInfo.AddOccur(beast.id);
        }
        object search = StageManager.Instance.EventProducer.GetEventTrigger("SearchGoods");
        MethodInfo goods_pick = typeof(CommonTrigger).GetMethod("GetRandomGoods", BindingFlags.NonPublic | BindingFlags.Instance);
        MethodInfo beast_pick = typeof(CommonTrigger).GetMethod("GetRandomBeast", BindingFlags.NonPublic | BindingFlags.Instance);
        for (int i = 0; i < 100; i++)
        {
            Assert.NotEqual(1, ((RandomGoods)goods_pick.Invoke(search, new object[] { false })).type);
            Assert.NotEqual(1, ((RandomBeast)beast_pick.Invoke(search, null)).kind);
        }
    }

    [Fact]
    public void DisasterTakingEveryMemberEndsTheGame()
    {
        Host host = Game.NewStory();
        // The disaster's count equals the whole membership, so facing it leaves no members and
        // must end on ending 2.
        Game.Raise("NaturalHit", "id", 1, "count", Tribe.MemberInfo.TotalCount);
        Game.Do(host, "click 直面天灾");
        Game.Do(host, "NoticeControl.OnOKClick");
        EndingManager ending = Game.Shown<EndingManager>();
        Assert.NotNull(ending);
        Assert.Equal(ConfManager.Instance.EndingItems[2].desc, ending.DescText.text);
    }

    [Fact]
    public void BlindDateNamesTheYoungOfMarryingAge()
    {
        Host host = Game.NewStory();
        // The birth year is exactly MarryAge years ago. The event text must repeat that year's
        // male and female counts after the update.
        int birth = StageManager.Instance.TimeManager.CurrentYear - ConfManager.Instance.GlobalInfos["MarryAge"];
        Tribe.MemberInfo.UpdMember(birth, 3, 5);
        MemberData member = Tribe.MemberInfo.GetMember(birth);
        Game.Raise("BlindDate");
        Assert.Contains(string.Format("族中{0}个男子、{1}个女子到了婚配的年纪。", member.MaleCount, member.FemaleCount), host.Show());
    }

    [Fact]
    public void JoiningPeopleAreMenAsOftenAsTheMaleRateSays()
    {
        Host host = Game.NewStory();
        foreach (List<RandomPeople2> rows in ConfManager.Instance.RandomPeople2s.Values)
        {
            // A male_rate of 100 in every row makes every joining person male.
            rows.ForEach(row => row.male_rate = 100);
        }
        int year = StageManager.Instance.TimeManager.CurrentYear;
        // Sums female members over the 61 birth years up to the current one. Joining must raise
        // the total by the joining tribe's count and leave this sum unchanged.
        System.Func<int> females = () => Enumerable.Range(year - 60, 61).Sum(b => Tribe.MemberInfo.GetMember(b) == null ? 0 : Tribe.MemberInfo.GetMember(b).FemaleCount);
        int count = Tribe.TotalCount, female = females(), joining = Tribe.SocialInfo.GetSocial(1).Count;
        Game.Raise("SocialJoin", "id", 1);
        Game.Do(host, "click 接纳他们");
        Assert.Equal(count + joining, Tribe.TotalCount);
        Assert.Equal(female, females());
    }

    [Fact]
    public void AnAnnouncedEndOfAllianceEndsItWithNoOutcomeRolled()
    {
        Host host = Game.NewStory();
        Tribe.SocialInfo.GetSocial(1).SetAlly();
        // With the SocialUnAlly outcome entry removed from the configuration, no outcome can be
        // rolled. The alliance must still end once the notice is acknowledged.
        ConfManager.Instance.SocialBacks.Remove("SocialUnAlly");
        Game.Raise("SocialUnAlly", "id", 1);
        Game.Do(host, "click 知道了");
        Assert.Equal(0, Tribe.SocialInfo.GetSocial(1).IsAlly);
    }
}

using System.Collections;
using System.Collections.Generic;
using TribeMaster.Conf;
using TribeMaster.Data;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on, checked on a new story game with the shipped config.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// Read on each use rather than cached, so a test always sees the tribe of whatever game
    /// Game.NewStory last set up.
    /// </summary>
    private static TribeInfo Tribe
    {
        get { return StageManager.Instance.TribeInfo; }
    }

    private static ConfManager Conf
    {
        get { return ConfManager.Instance; }
    }

    [Fact]
    public void RangeLookupsFallBackToTheFirstRowOrNone()
    {
        // A fresh config rather than ConfManager.Instance, because other tests edit shared rows
        // (male rates, social outcomes) and those edits must not reach these lookups.
        ConfManager conf = Game.FreshConfig();
        Assert.Equal(2, conf.GetTribeLevel(50).level);
        // Out-of-range levels fall back to the first row instead of null: -5 gives level 1 while
        // 50 gives level 2.
        Assert.Equal(1, conf.GetTribeLevel(-5).level);
        // NaN compares false with every bound, so it falls back to row 0; positive infinity lands
        // in row 3.
        Assert.Same(conf.SectionFoods[0], conf.GetSectionFood(float.NaN, 50));
        Assert.Same(conf.SectionFoods[3], conf.GetSectionFood(float.PositiveInfinity, 50));
        // Ids below range give null here, unlike the level and section lookups above.
        Assert.Null(conf.GetDeathAgine(-1));
        Assert.Null(conf.GetFightType(-1));
        // Key 2 returns a row whose type is 3, so the argument is not the type value itself.
        Assert.Equal(3, conf.GetFightType(2).type);
    }

    [Fact]
    public void FoodPowerAndInfluenceAddUpFromWorkersTechsAndGoods()
    {
        Game.NewStory();
        Tribe.AllocInfo.GetAlloc(1).Count = 25;
        // 25 workers are set in field 1, yet food counts only 20 of them at 2.0 each.
        Assert.Equal(20 * 2.0f, Tribe.GetObtFood());
        Tribe.TechInfo.AddTech(101, 1, SourceType.Study);
        Tribe.GoodsInfo.AddGoods(1001, 0);
        // Tech 101 multiplies the worker yield by 1.2 and goods 1001 adds a flat 3 after it: 20 *
        // 2.0 * 1.2 + 3 = 51.
        Assert.Equal(20 * 2.0f * 1.2f + 3, Tribe.GetObtFood(), 3);

        // Use is summed over every age band as members in the band times that band's daily food.
        float used = 0;
        foreach (SectionAge age in Conf.SectionAges.Values)
        {
            used += Tribe.GetCount(age) * age.food;
        }
        Assert.Equal(used, Tribe.GetUseFood(), 3);

        int fighters = Tribe.FightCount;
        Tribe.TechInfo.AddTech(203, 2, SourceType.Study);
        // Power changes only when CalcPower runs; tech 203 scales the base of 1.0 per fighter by
        // 1.1.
        Tribe.CalcPower();
        Assert.Equal(fighters * 1.0f * 1.1f, Tribe.Power.Value, 3);
        // Influence is likewise recomputed only on CalcImpact; the expected 24 is the sum 10 + 3 +
        // 8 + 3.
        Tribe.CalcImpact();
        Assert.Equal(10 + 3 + 8 + 3, Tribe.Timpact.Value);
    }

    [Fact]
    public void DailyGrowthFollowsFoodAndRites()
    {
        Game.NewStory();
        float physic = Tribe.Physic.Value;
        float wisdom = Tribe.Wisdom.Value;
        // With the starting allocation one day costs 0.06 physic and 0.01 wisdom.
        StageManager.Instance.TimeManager.Work();
        Assert.Equal(physic - 0.06f, Tribe.Physic.Value, 4);
        Assert.Equal(wisdom - 0.01f, Tribe.Wisdom.Value, 4);

        // 15 in field 2 lifts the food ratio to at least 1.5, where the daily physic change turns
        // into a gain of 0.06.
        Tribe.AllocInfo.GetAlloc(2).Count = 15;
        physic = Tribe.Physic.Value;
        StageManager.Instance.TimeManager.Work();
        Assert.True(Tribe.GetObtFood() / Tribe.GetUseFood() >= 1.5f);
        Assert.Equal(physic + 0.06f, Tribe.Physic.Value, 4);
    }

    [Fact]
    public void BirthAndDeathCapsFollowTheTribe()
    {
        Game.NewStory();
        SectionAge fertile = Conf.SectionAges[2];
        int mothers = 0, fathers = 0;
        Tribe.MemberInfo.GetCount(fertile, ref fathers, ref mothers);
        // The birth limit equals the women in age band 2, and tech 403 adds 2 to it.
        Assert.Equal(mothers, Tribe.MemberInfo.BornLimit);
        Tribe.TechInfo.AddTech(403, 4, SourceType.Study);
        Assert.Equal(mothers + 2, Tribe.MemberInfo.BornLimit);

        TimeManager time = StageManager.Instance.TimeManager;
        // On the last day of the year the next Work rolls into a new year, where the death limit
        // becomes 5% of members in integer math: 99 members give 4.
        time.Init(time.CurrentYear, 12, 31);
        time.Work();
        Assert.Equal(Tribe.MemberInfo.TotalCount * 5 / 100, Tribe.MemberInfo.DeathLimit);
    }

    [Fact]
    public void ResetAllocationKeepsTheSharesWithinThePool()
    {
        Game.NewStory();
        int pool = Tribe.GetCount(Conf.SectionAges[2]);
        Tribe.AllocInfo.GetAlloc(1).Count = 3;
        Tribe.AllocInfo.GetAlloc(2).Count = 1;
        Tribe.AllocInfo.ResetAlloc();
        // ResetAlloc splits the band-2 pool by the ratio of the current counts, here 3:1,
        // truncating each share, so the total can fall below the pool: a pool of 10 gives 7 and 2.
        Assert.Equal((int)(0.75f * pool), Tribe.AllocInfo.GetAlloc(1).Count);
        Assert.Equal((int)(0.25f * pool), Tribe.AllocInfo.GetAlloc(2).Count);
        Assert.True(Tribe.AllocInfo.TotalCount <= pool);
    }

    [Fact]
    public void ResearchInventsATechOnceItsCostIsStudied()
    {
        Game.NewStory();
        List<int> invented = new List<int>();
        Tribe.FigureInfo.OnTechInvent += id => invented.Add(id);
        float speed = Tribe.FigureInfo.GetStudySpeed(1);
        // Daily study speed in field 1 is the chief's Fieldv over 100.
        Assert.Equal(Tribe.FigureInfo.GetChief().Fieldv / 100, speed, 4);
        int days = 0;
        while (!Tribe.TechInfo.IsExist(101))
        {
            StageManager.Instance.TimeManager.Work();
            days++;
        }
        // Tech 101 costs 25 points, so it appears after ceil(25 / speed) days, allowing one day
        // more.
        Assert.InRange(days, (int)System.Math.Ceiling(25 / speed), (int)System.Math.Ceiling(25 / speed) + 1);
        Assert.Contains(101, invented);
        // Points beyond the cost carry over: of days * speed studied, 25 are spent and the rest
        // stays.
        Assert.Equal(days * speed - 25, Tribe.FigureInfo.GetStudyPoint(1), 2);
    }

    [Fact]
    public void StrongAttackerNeverLosesAndTakesTheLosersPeople()
    {
        Game.NewStory();
        // Twenty seeds, so the rules hold over many rolls rather than one draw.
        for (int seed = 1; seed <= 20; seed++)
        {
            Random.InitState(seed);
            FightPack attack = new FightPack(0, 20, 50, 100);
            FightPack defense = new FightPack(1, 8, 10, 10);
            FightCalc result = Tribe.FightInfo.CalcFight(new List<FightPack>() { attack }, new List<FightPack>() { defense });
            // Every figure of the attack pack exceeds the defense's, so it must never lose and
            // never loses more than 5.
            Assert.True(result.result >= 0);
            Assert.InRange(attack.Loss, 0, 5);
            if (result.result > 0)
            {
                // On a win the attacker gains the defender's 8 and the defender's gain is the
                // matching -8.
                Assert.Equal(8, attack.Gain);
                Assert.Equal(-8, defense.Gain);
            }
        }
        // Each CalcFight counts once, so 20 seeds leave 20.
        Assert.Equal(20, Tribe.FightInfo.TotalCount);
    }

    [Fact]
    public void TimedEffectsExpireAfterTheirDays()
    {
        Game.NewStory();
        // A 2-day effect on key 6 holds through the first day's Work and is gone after the second.
        Tribe.TempInfo.AddTemp(-1, 2, 6, 1.5f);
        Assert.Equal(1.5f, Tribe.GetEffect(6));
        StageManager.Instance.TimeManager.Work();
        Assert.Equal(1.5f, Tribe.GetEffect(6));
        StageManager.Instance.TimeManager.Work();
        Assert.Equal(0, Tribe.GetEffect(6));
    }

    [Fact]
    public void PolicyOptionAddsItsEffects()
    {
        Game.NewStory();
        float used = Tribe.GetUseFood();
        Tribe.PolicyInfo.SetPolicy(1, 2);
        // Policy 1 option 2 adds 0.05 and 0.02 to effect 3 and 3 to daily food use.
        Assert.Equal(0.05f + 0.02f, Tribe.GetEffect(3), 4);
        Assert.Equal(used + 3, Tribe.GetUseFood(), 3);
    }

    [Fact]
    public void AchievementsOnlyRiseAndLegendsTakeTheHardestMetThatIsNew()
    {
        Game.NewStory();
        AchievManager achiev = GameControl.Instance.AchievManager;
        achiev.SetStat(1, 40);
        // Stats only rise: setting 5 after 40 keeps 40, so achievement 101 stays met.
        achiev.SetStat(1, 5);
        Assert.Equal(101, achiev.GetAchiev(1));
        Assert.Equal(2, achiev.GetEffect(215));
        achiev.SetStat(1, 60);
        Assert.Equal(2, GameControl.Instance.BornManager.GetLevel());

        // With the starting members and techs only legend 1 is met.
        Assert.Equal(1, GameControl.Instance.LegendManager.CalcLegend(Tribe).id);
        Tribe.MemberInfo.UpdMember(StageManager.Instance.TimeManager.CurrentYear - 20, 20, 20);
        Tribe.TechInfo.AddTech(302, 3, SourceType.Study);
        Tribe.TechInfo.AddTech(303, 3, SourceType.Study);
        Assert.Equal(3, GameControl.Instance.LegendManager.CalcLegend(Tribe).id);
        Tribe.TechInfo.AddTech(101, 3, SourceType.Study);
        Tribe.TechInfo.AddTech(201, 3, SourceType.Study);
        // Legend 3 was claimed by the call above, so 2 is now the hardest met that is new; with
        // both claimed, the next call returns 3 again.
        Assert.Equal(2, GameControl.Instance.LegendManager.CalcLegend(Tribe).id);
        Assert.Equal(3, GameControl.Instance.LegendManager.CalcLegend(Tribe).id);
    }

    [Fact]
    public void SavedTribeLoadsBackTheSame()
    {
        Game.NewStory();
        Tribe.TechInfo.AddTech(101, 1, SourceType.Study);
        Tribe.GoodsInfo.AddGoods(2001, 0);
        Tribe.PolicyInfo.SetPolicy(3, 2);
        Tribe.SocialInfo.GetSocial(1).SetAlly();
        Tribe.FightInfo.AddWin(2);
        Tribe.CalcImpact();
        // The tribe carries a tech, goods, a policy, an ally and a win, so each of those parts has
        // to survive packing and Init.
        string saved = MiniJson.jsonEncode(Tribe.Pack());
        int count = Tribe.TotalCount;

        Tribe.Init(MiniJson.jsonDecode(saved) as Hashtable);
        // Compared after key sorting, since Hashtables keep no fixed key order.
        Assert.Equal(Sorted(saved), Sorted(MiniJson.jsonEncode(Tribe.Pack())));
        Assert.Equal(count, Tribe.TotalCount);
        Assert.Equal(2, Tribe.PolicyInfo.GetPolicy(3));
        Assert.Equal(1, Tribe.SocialInfo.GetSocial(1).IsAlly);
    }

    /// <summary>
    /// The saved data again with every object's keys in order, so two saves of the same data read
    /// alike whatever order their Hashtables keep.
    /// </summary>
    private static string Sorted(string saved)
    {
        return MiniJson.jsonEncode(SortKeys(MiniJson.jsonDecode(saved)));
    }

    private static object SortKeys(object json)
    {
        if (json is IDictionary)
        {
            // Ordinal comparison keeps the order independent of culture.
            SortedDictionary<string, object> sorted = new SortedDictionary<string, object>(System.StringComparer.Ordinal);
            foreach (DictionaryEntry entry in (IDictionary)json)
            {
                sorted[(string)entry.Key] = SortKeys(entry.Value);
            }
            return sorted;
        }
        if (json is IList)
        {
            ArrayList list = new ArrayList();
            foreach (object item in (IList)json)
            {
                list.Add(SortKeys(item));
            }
            return list;
        }
        // Numbers, strings, booleans and nulls pass through unchanged.
        return json;
    }
}

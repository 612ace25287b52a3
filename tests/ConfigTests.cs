/*
 * Loads the configuration tables and the list-row prefabs as the game does, and checks what the
 * game later reads from them: required global keys, fixed row counts, ids in one table that must
 * name rows in another, and the named children and components of each row prefab.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TribeMaster.Conf;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ConfigTests
{
    [Fact]
    public void EveryTableLoadsWithTheKeysTheGameReads()
    {
        // FreshConfig sets ConfManager's private static _instance to null by reflection and runs
        // Init again, so the tables are read from the files rather than reused from an earlier
        // test.
        ConfManager conf = Game.FreshConfig();

        foreach (string key in new[] { "StartYear", "StartMonth", "StartDay", "MarryAge", "RecordYearLimit", "GodfYear",
                                       "DeathRate", "StudyAgeLimit", "AgeLimit", "FightLossR", "FigureOddityAdd" })
        {
            Assert.True(conf.GlobalInfos.ContainsKey(key), key);
        }
        Assert.NotEqual(0, conf.GlobalInfos["GodfYear"]);
        // These are the exact row counts of the data, so adding or removing a popup, fight
        // description or show date means changing these numbers.
        Assert.Equal(41, conf.PopupInfos.Count);
        Assert.Equal(11, conf.FightDescs.Count);
        Assert.Equal(31, conf.ShowDates.Count);
        foreach (string key in new[] { "Attack", "Ally", "UnAlly" })
        {
            Assert.True(conf.SocialHandles.ContainsKey(key), key);
        }
        Assert.Equal(new[] { 1, 2, 3 }, new List<int>(conf.EndingItems.Keys).ToArray());
        Assert.True(conf.LegendItem2s.ContainsKey(1));
        Assert.True(conf.ActiveItems.ContainsKey(1));
        Assert.True(conf.ActiveFuncs.ContainsKey("child_count") && conf.ActiveFuncs.ContainsKey("save_count"));
        // Kind 2 is not checked. For each other kind, its born value plus 100 must be a BornItems
        // id; a born of 2, for example, needs row 102.
        foreach (int kind in new[] { 0, 1, 3, 4 })
        {
            Assert.True(conf.BornItems.ContainsKey(100 + conf.AdvertKinds[kind].born), "advert kind " + kind);
        }
        foreach (BornItem born in conf.BornItems.Values)
        {
            int weight = 0;
            // Each born item must have a BornRands list, or the indexer throws, and that list's
            // weights must add up to 100: weights of 60, 30 and 10 pass, but 60 and 30 fail.
            conf.BornRands[born.id].ForEach(r => weight += r.weight);
            Assert.Equal(100, weight);
        }
        foreach (PolicyItem policy in conf.PolicyItem1s.Values)
        {
            // A policy whose default_opt is not among its options fails, with the policy's name as
            // the message.
            Assert.True(conf.PolicyOpts[policy.id].ContainsKey(policy.default_opt), policy.name);
        }
    }

    [Fact]
    public void EachRowPrefabHasTheChildrenItsListReads()
    {
        // Each entry is child:component. An empty child means the row itself, and an empty
        // component only requires the child to exist, as with Text2: in LegendItem.
        var layouts = new Dictionary<string, string[]>()
        {
            { "PopupItem", new[] { ":Button", "Text:Text" } },
            { "HelpItem", new[] { ":Button", "Text1:Text" } },
            { "ChildItem", new[] { ":Button", "Text1:Text", "Text2:Text" } },
            { "OfferItem", new[] { "Text:Text", "Toggle:Toggle" } },
            { "FigureItem", new[] { "Text1:Text", "Text2:Text", "Text3:Text", "Text4:Text" } },
            { "LegendItem", new[] { ":Button", "Text1:Text", "Text2:", "Text3:" } },
            { "AchievItem", new[] { ":Button", "Text1:Text", "Text2:Text", "Text3:" } },
            { "TechItem", new[] { "Text1:Text", "Text2:Text", "Text3:Text", "Image:Image", "Button:Button" } },
            { "PolicyItem", new[] { "Text1:Text", "Text2:Text", "Button1:Button", "Button1:Image", "Button2:Button", "Button3:Button" } },
            { "PeopleItem", new[] { "Text1:Text", "Text2:Text", "Text3:Text", "Text4:Text" } },
            { "RankItem", new[] { ":Image" } },
            { "StudyItem", new[] { "Text1:Text", "Text2:Text", "Text3:Text" } },
            { "GoodsItem", new[] { "Text1:Text", "Text2:Text" } },
            { "TribeItem", new[] { ":Button", "Text1:Text", "Text2:Text", "Text3:Text", "Text4:Text" } },
            { "OnfileItem", new[] { "Text1:Text", "Text2:Text", "Text3:", "Button1:Button", "Button2:Button", "Button3:Button" } },
        };
        foreach (var layout in layouts)
        {
            GameObject row = UnityEngine.Object.Instantiate(Resources.Load("Prefab/" + layout.Key) as GameObject);
            foreach (string part in layout.Value)
            {
                string[] pair = part.Split(':');
                Transform node = pair[0].Length == 0 ? row.transform : row.transform.Find(pair[0]);
                Assert.True(node != null, layout.Key + "/" + pair[0]);
                if (pair[1].Length > 0)
                {
                    // The component type is found by name among the UnityEngine.UI types of Text's
                    // assembly, and GetComponent is called through reflection; a misspelt name
                    // gives a null type, so MakeGenericMethod throws instead of the assertion
                    // failing.
                    MethodInfo get = typeof(Transform).GetMethod("GetComponent").MakeGenericMethod(typeof(Text).Assembly.GetType("UnityEngine.UI." + pair[1]));
                    Assert.True(get.Invoke(node, null) != null, layout.Key + "/" + part);
                }
            }
        }
        // RankItem's children are checked by position, not by name: each of the first three must
        // carry a Text.
        GameObject rank = UnityEngine.Object.Instantiate(Resources.Load("Prefab/RankItem") as GameObject);
        for (int i = 0; i < 3; i++)
        {
            Assert.NotNull(rank.transform.GetChild(i).GetComponent<Text>());
        }
        GameObject policy = UnityEngine.Object.Instantiate(Resources.Load("Prefab/PolicyItem") as GameObject);
        Assert.NotNull(policy.transform.Find("Button2").GetChild(0).GetComponent<Text>());
    }
}

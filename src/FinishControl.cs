/*
 * Ending screen for the flood ending. On show, it asks LegendManager for a legend matching the
 * tribe, keeps that legend's id (-1 when there is none) and starts TalkThread. TalkThread appends
 * one line of ending text per second. The lines come from EndingFloods config in numbered steps.
 * It ends with the tribe's fate: a destruction line, or the legend's description. The OK button
 * passes EndingType.Flood and the legend id to the stage manager, after showing a notice that
 * names the legend when the id is positive. Hiding stops the talk and clears the text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Conf;
using TribeMaster.Data;

public class FinishControl : FormControl
{
    public Text ContentText;
    public NoticeControl NoticeControl;

    private int _legend_id;
    private Coroutine _talk_coroutine;

    private void Awake()
    {
        _legend_id = -1;
        _talk_coroutine = null;
    }

    public void OnOKClick()
    {
        // Only a positive id shows the legend notice; -1, and also 0, close at once.
        if (_legend_id > 0)
        {
            ConfManager cmanager = ConfManager.Instance;
            LegendItem litem = cmanager.LegendItem2s[_legend_id];

            // Close and HandleEnd are passed as the notice's callback, so they run when
            // NoticeControl invokes it, not during this click.
            NoticeControl.Show(() => {
                Close();
                StageManager.Instance.HandleEnd(EndingType.Flood, _legend_id);
            });
            NoticeControl.PlaySound("ui_work");
            NoticeControl.SetContent(string.Format(ConfManager.Instance.ShowInfos["LegendDesc"], 
                                                   litem.name));
        }
        else
        {
            Close();
            StageManager.Instance.HandleEnd(EndingType.Flood, _legend_id);
        }
    }

    protected override void OnShow()
    {
        gameObject.SetActive(true);
        ContentText.text = string.Empty;
        TribeInfo info = StageManager.Instance.TribeInfo;
        LegendItem litem = GameControl.Instance.LegendManager.CalcLegend(info);
        if (litem == null)
        {
            _legend_id = -1;
        }
        else
        {
            _legend_id = litem.id;
        }

        // The coroutine is kept so OnHide can stop a talk that is still running.
        _talk_coroutine = StartCoroutine(TalkThread(litem));
    }

    protected override void OnHide()
    {
        gameObject.SetActive(false);
        ContentText.text = string.Empty;
        if (_talk_coroutine != null)
        {
            StopCoroutine(_talk_coroutine);
            _talk_coroutine = null;
        }
    }

    private IEnumerator TalkThread(LegendItem legend_conf)
    {
        WaitForSeconds wait = new WaitForSeconds(1.0f);
        ConfManager manager = ConfManager.Instance;
        TribeInfo info = StageManager.Instance.TribeInfo;

        var dict = new Dictionary<int, List<FigureData>>();
        // Figures for each configured type are fetched once at the start; changes made during the
        // talk are not seen.
        foreach (int type in manager.FigureTypes.Keys)
        {
            dict[type] = info.FigureInfo.GetFigures(type);
        }

        List<FigureData> figures = null;
        List<EndingFlood> conf_list = null;
        
        // Steps are read as 1, 2, 3 and so on up to the first missing number; with steps 1, 2 and
        // 4 configured, step 4 is never shown.
        int step = 1;
        while (manager.EndingFloods.ContainsKey(step))
        {
            conf_list = manager.EndingFloods[step];
            foreach (EndingFlood conf in conf_list)
            {
                // A positive type names figures of that type. A negative limit lists all of them;
                // otherwise at most limit of them, so limit 2 with 5 figures gives 2 lines and
                // with 1 figure gives 1.
                if (conf.type > 0)
                {
                    figures = dict[conf.type];
                    if (conf.limit < 0)
                    {
                        foreach (FigureData item in figures)
                        {
                            AppendContent(string.Format(conf.talk, item.Name));
                            yield return wait;
                        }
                    }
                    else
                    {
                        int index = 0;
                        while (index < conf.limit && index < figures.Count)
                        {
                            AppendContent(string.Format(conf.talk, figures[index].Name));
                            yield return wait;
                            ++index;
                        }
                    }
                }
                else if (conf.type < 0)
                {
                    int index = 0;
                    while (index < conf.limit)
                    {
                        AppendContent(conf.talk);
                        yield return wait;
                        ++index;
                    }
                }
                else
                {
                    // Type 0 repeats the talk formatted with the tribe name, limit times.
                    int index = 0;
                    while (index < conf.limit)
                    {
                        AppendContent(string.Format(conf.talk, info.Name.Value));
                        yield return wait;
                        ++index;
                    }
                }
            }

            ++step;
        }

        // A line break, then TribeDestory when no legend was found, otherwise the legend's own
        // description; both are formatted with the tribe name.
        AppendContent("\n");
        if (legend_conf == null)
        {
            AppendContent(string.Format(manager.ShowInfos["TribeDestory"], info.Name.Value));
        }
        else
        {
            AppendContent(string.Format(legend_conf.desc, info.Name.Value));
        }
        
    }

    private void AppendContent(string msg)
    {
        // Messages are joined with no separator added between them.
        ContentText.text += msg;
    }
}

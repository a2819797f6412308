/*
 * Decides which plots run each day and remembers, per type name, the day each type last fired.
 * InitData must run first: it restores the last-day table and registered plots from a save and
 * builds three template pools. GetRuns collects idle registered plots plus new plots drawn from
 * the pools. Every draw goes through TakePlot, which stamps the day and registers a fresh
 * instance. Plots leave the list through RemovePlot when they finish or report nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 剧情管理。每天的剧情: 登记的剧情(由故事线触发), 一次性的故事提示,
/// 至多一个幸福事件, 以及一半机会的一个随机事件; 后两者受 CheckPlotNecessary 与冷却限制
/// </summary>
public class PlotManager : Singleton<PlotManager>
{
    //登记中的剧情, 结束时移除
    List<Plot> m_listPlot = new List<Plot>();
    //各剧情(按类型名)上次发生的天数
    Dictionary<string, int> m_dicLastDay = new Dictionary<string, int>();

    /// <summary>
    /// These pools hold templates only: the template's CheckPlotNecessary and m_CD decide
    /// eligibility, while the fresh copies made by TakePlot do the running.
    /// </summary>
    List<Plot> m_listNotice;
    List<Plot> m_listHappiness;
    List<Plot> m_listRandom;

    public void InitData(Save loadData)
    {
        m_listPlot = new List<Plot>();
        m_dicLastDay = new Dictionary<string, int>();
        if (loadData != null)
        {
            m_dicLastDay = new Dictionary<string, int>(loadData.m_dicPlotLastDay);
            m_listPlot.AddRange(loadData.m_listPlot);
        }

        m_listNotice = new List<Plot>
        {
            new PlotVirusSource(0), new PlotNeedHospital(0), new PlotNeedSerum(0), new PlotReadyForVirusResearch(0),
        };
        m_listHappiness = new List<Plot>
        {
            new HPlotDissatisfied(0), new HPlotFoodSteal(0), new HPlotGroupStrike(0), new HPlotMurder(0), new HPlotSuicide(0),
        };
        m_listRandom = new List<Plot>
        {
            new PlotBurningSun(0), new PlotCropFailure(0), new PlotDogComing(0), new PlotGoodHarvest(0), new PlotJoinUs(0),
            new PlotLoneRanger(0), new PlotFirstMeet(0), new PlotGiveMeFive(0), new PlotHaveHappy(0), new PlotNapalmBomb(0),
            new PlotAirplanePart(0),
        };
    }

    //登记的剧情中只有占领剧情可以存档
    public void Save(Save tSave)
    {
        tSave.m_dicPlotLastDay = new Dictionary<string, int>(m_dicLastDay);
        tSave.m_listPlot = m_listPlot.FindAll(p => p is PlotOccupation);
    }

    public List<IRun> GetRuns()
    {
        int day = GameData.G_iDay;
        List<IRun> runs = new List<IRun>();
        foreach (Plot plot in m_listPlot)
        {
            if (plot.m_State == Plot.PlotState.Idle)
            {
                runs.Add(plot);
            }
        }

        // 故事提示每局只出现一次
        foreach (Plot plot in m_listNotice)
        {
            // Any entry for the type name, whatever its day, keeps the notice from returning.
            if (!m_dicLastDay.ContainsKey(plot.GetType().Name) && plot.CheckPlotNecessary())
            {
                runs.Add(TakePlot(plot, day));
            }
        }

        Plot happiness = PickPlot(m_listHappiness, day);
        if (happiness != null)
        {
            runs.Add(TakePlot(happiness, day));
        }

        // Range(0, 100) yields 0..99, so 50 of the 100 values pass.
        if (UnityEngine.Random.Range(0, 100) < 50)
        {
            Plot random = PickPlot(m_listRandom, day);
            if (random != null)
            {
                runs.Add(TakePlot(random, day));
            }
        }
        return runs;
    }

    Plot PickPlot(List<Plot> pool, int day)
    {
        List<Plot> list = pool.FindAll(p =>
        {
            int lastDay;
            // Example: with m_CD 3 and a last firing on day 10, day 13 gives 3 <= 3 and is
            // excluded, while day 14 is allowed. Types that have never fired are checked only by
            // CheckPlotNecessary.
            if (m_dicLastDay.TryGetValue(p.GetType().Name, out lastDay) && day - lastDay <= p.m_CD)
            {
                return false;
            }
            return p.CheckPlotNecessary();
        });
        // The caller treats a null result as no eligible plot.
        return Tools.RandomListItem(list);
    }

    //池中的剧情作为模板, 每次发生时新建一个
    Plot TakePlot(Plot template, int day)
    {
        m_dicLastDay[template.GetType().Name] = day;
        // Activator needs every pooled type to have a public constructor taking one int; 0 is
        // passed as the number.
        Plot plot = (Plot)Activator.CreateInstance(template.GetType(), 0);
        m_listPlot.Add(plot);
        return plot;
    }

    /// <summary>
    /// 新建剧情; bRegist 为 true 时登记, 没有运行的登记剧情在下一天运行
    /// </summary>
    public T CreatePlot<T>(bool bRegist) where T : Plot
    {
        // The same one-int constructor rule applies to T. With bRegist false the plot is only
        // returned, and a caller can register it later through AddPlot.
        T plot = (T)Activator.CreateInstance(typeof(T), 0);
        if (bRegist)
        {
            m_listPlot.Add(plot);
        }
        return plot;
    }

    //登记一个已建好的剧情
    public void AddPlot(Plot plot)
    {
        m_listPlot.Add(plot);
    }

    public void RemovePlot(Plot plot)
    {
        m_listPlot.Remove(plot);
    }
}

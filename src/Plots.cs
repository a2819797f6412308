/// <summary>
/// Story events that each derive from Plot, split into three steps. CheckPlotNecessary decides
/// whether the event may fire, using mother-nest action states, the day count, research flags or
/// population. OnPlotCalculate picks a branch through _BranchID and changes global game data,
/// writing food, happiness, population, equipment and kill changes into m_ResultData. The
/// mother-nest, virus-source and constitution plots override OnPlotOver to end the plot and show
/// the result through UI events, with the dialog's reply calling FinishPlot. Several constructors
/// set m_CD, and PlotOccupation's FinishPlot can end the game with a win.
/// </summary>
public class PlotNeedHospital : Plot
{
    public PlotNeedHospital(int No ) : base( No, PlotID.MoreHospitalToResearch) { 
    }
    public override bool CheckPlotNecessary()
    {
        // Whether the event may fire rests only on MotherNestPlotMger allowing the NeedHospital
        // action.
        return MotherNestPlotMger.Instance.CanExeAction(MotherNestAction.NeedHospital);
    }
    protected override bool OnPlotCalculate()
    {
        // There is a single branch and it always succeeds, so OnPlotOver below takes the UI path.
        _BranchID = 0;
        return true;
    }
    protected override bool OnPlotOver()
    {
        // The state is set to End and the callback is stored in m_ResultData before that data goes
        // into the GameOverTips event, so the dialog holds the callback. The bool reply is
        // ignored, and either answer finishes the plot.
        m_State = PlotState.End;
        m_ResultData.m_YesOrNoBackCall = (bool b) =>
        {
            FinishPlot();
        };

        if (OnPlotCalculate())
        {
            // The old result form is disposed before the tips event is sent, and the main info
            // view is then refreshed with a null payload.
            DisposeResultForm();
            GameUI.UISingletonBase<UIContent.UIEventCenter>.Instance.EventSend(UIContent.UIEventID.UIEventID_GameOverTips, new UIContent.GameOverTipsEvent(m_ResultData));
            GameUI.UISingletonBase<UIContent.UIEventCenter>.Instance.EventSend(UIContent.UIEventID.UIEventID_MainInfo, null);

            return true;
        }

        //剧情 没触发，没生成记录item 直接认完成
        PlotManager.Instance.RemovePlot(this);
        return false;
    }

}

public class PlotNeedSerum : Plot
{
    public PlotNeedSerum(int No) : base(No, PlotID.MoreSerumToResearch) {
    }
    public override bool CheckPlotNecessary()
    {
        // Same pattern as PlotNeedHospital, gated by the NeedSerum mother-nest action.
        return MotherNestPlotMger.Instance.CanExeAction(MotherNestAction.NeedSerum);
    }
    protected override bool OnPlotCalculate()
    {
        _BranchID = 0;
        return true;
    }
    protected override bool OnPlotOver()
    {
        // Same ending sequence as PlotNeedHospital: set End, store the FinishPlot callback, then
        // send the UI events.
        m_State = PlotState.End;
        m_ResultData.m_YesOrNoBackCall = (bool b) =>
        {
            FinishPlot();
        };

        if (OnPlotCalculate())
        {
            DisposeResultForm();
            GameUI.UISingletonBase<UIContent.UIEventCenter>.Instance.EventSend(UIContent.UIEventID.UIEventID_GameOverTips, new UIContent.GameOverTipsEvent(m_ResultData));
            GameUI.UISingletonBase<UIContent.UIEventCenter>.Instance.EventSend(UIContent.UIEventID.UIEventID_MainInfo, null);

            return true;
        }

        //剧情 没触发，没生成记录item 直接认完成
        PlotManager.Instance.RemovePlot(this);
        return false;
    }

}

public class PlotReadyForVirusResearch : Plot
{
    public PlotReadyForVirusResearch(int No) : base(No, PlotID.ReadyForVirusResearch) {
    }
    public override bool CheckPlotNecessary()
    {
        // Whether the event may fire rests on MotherNestPlotMger allowing the VirusResearch
        // action.
        return MotherNestPlotMger.Instance.CanExeAction(MotherNestAction.VirusResearch);
    }
    protected override bool OnPlotCalculate()
    {
        _BranchID = 0;

        // Turns on the notice for hospital squares. OnPlotOver below calls OnPlotCalculate again,
        // so this side effect runs there as well.
        GameManager.GetMapSquareManager().ActiveTypeSquareNotice(MapSquare.MapSquareType.MapSquareType_Hospital, true);
        return true;
    }
    protected override bool OnPlotOver()
    {
        // Same ending sequence as PlotNeedHospital.
        m_State = PlotState.End;
        m_ResultData.m_YesOrNoBackCall = (bool b) =>
        {
            FinishPlot();
        };

        if (OnPlotCalculate())
        {
            DisposeResultForm();
            GameUI.UISingletonBase<UIContent.UIEventCenter>.Instance.EventSend(UIContent.UIEventID.UIEventID_GameOverTips, new UIContent.GameOverTipsEvent(m_ResultData));
            GameUI.UISingletonBase<UIContent.UIEventCenter>.Instance.EventSend(UIContent.UIEventID.UIEventID_MainInfo, null);

            return true;
        }

        //剧情 没触发，没生成记录item 直接认完成
        PlotManager.Instance.RemovePlot(this);
        return false;
    }
}

public class PlotVirusSource : Plot
{
    public PlotVirusSource(int No) : base(No, PlotID.FindSource) {
    }
    public override bool CheckPlotNecessary() {
        // Needs day 26 or later (25 itself fails) and the TECH_ZOMBIE_VITALS flag set.
        return GameData.G_iDay > 25 && ScienceManager.TECH_ZOMBIE_VITALS;
    }
    protected override bool OnPlotCalculate()
    {
        _BranchID = 0;

        // Turns on the research-square notice and marks the Source action true in
        // MotherNestPlotMger. Both repeat each time OnPlotCalculate runs, including the call from
        // OnPlotOver.
        GameManager.GetMapSquareManager().ActiveTypeSquareNotice(MapSquare.MapSquareType.MapSquareType_Research, true);
        Tools.Log("打开研究任务提示");
        MotherNestPlotMger.Instance.UpdateActionState(MotherNestAction.Source,true);
        return true;
    }
    protected override bool OnPlotOver()
    {
        // Same ending sequence as PlotNeedHospital.
        m_State = PlotState.End;
        m_ResultData.m_YesOrNoBackCall = (bool b) =>
        {
            FinishPlot();
        };

        if (OnPlotCalculate())
        {
            DisposeResultForm();
            GameUI.UISingletonBase<UIContent.UIEventCenter>.Instance.EventSend(UIContent.UIEventID.UIEventID_GameOverTips, new UIContent.GameOverTipsEvent(m_ResultData));
            GameUI.UISingletonBase<UIContent.UIEventCenter>.Instance.EventSend(UIContent.UIEventID.UIEventID_MainInfo, null);

            return true;
        }

        //剧情 没触发，没生成记录item 直接认完成
        PlotManager.Instance.RemovePlot(this);
        return false;
    }
}

public class PlotConstitution : Plot
{
    public PlotConstitution(int No) : base(No, PlotID.Constitution) { }
    protected override bool OnPlotCalculate()
    {
        bool haveTownHall = GameManager.GetMapSquareManager().HaveThisTypeSquare(MapSquare.MapSquareType.MapSquareType_TownHall);
        // With a town hall square on the map the branch is 0 and its notice is turned on. Without
        // one the branch is 1 and no notice is changed.
        _BranchID = haveTownHall ? 0 : 1;
        if (haveTownHall)
        {
            Tools.Log("打开 市政厅立宪任务提示");
            GameManager.GetMapSquareManager().ActiveTypeSquareNotice(MapSquare.MapSquareType.MapSquareType_TownHall, true);
        }
        return true;
    }
    protected override bool OnPlotOver()
    {
        // Same ending sequence as PlotNeedHospital.
        m_State = PlotState.End;
        m_ResultData.m_YesOrNoBackCall = (bool b) =>
        {
            FinishPlot();
        };

        if (OnPlotCalculate())
        {
            DisposeResultForm();
            GameUI.UISingletonBase<UIContent.UIEventCenter>.Instance.EventSend(UIContent.UIEventID.UIEventID_GameOverTips, new UIContent.GameOverTipsEvent(m_ResultData));
            GameUI.UISingletonBase<UIContent.UIEventCenter>.Instance.EventSend(UIContent.UIEventID.UIEventID_MainInfo, null);

            return true;
        }

        //剧情 没触发，没生成记录item 直接认完成
        PlotManager.Instance.RemovePlot(this);
        return false;
    }
}

[System.Serializable]
public class PlotOccupation : Plot
{
    /// <summary>
    /// Fixed when the plot is built. It chooses both the branch and the happiness gain.
    /// </summary>
    public OccupationMger.OccupationType m_OccupationType { get; private set; }
    public PlotOccupation(int No, OccupationMger.OccupationType type) : base(No, PlotID.Occupation)
    {
        m_OccupationType = type;
    }

    protected override bool OnPlotCalculate()
    {
        // The default of 5 holds for Quarter, ThreeQuarters and any value not listed. An unlisted
        // value also leaves _BranchID as it was.
        int happinessToAdd = 5;

        switch (m_OccupationType)
        {
            case OccupationMger.OccupationType.Quarter:
                {
                    _BranchID = 0;
                }
                break;
            case OccupationMger.OccupationType.Half:
                {
                    _BranchID = 1;
                    happinessToAdd = 10;
                }
                break;
            case OccupationMger.OccupationType.ThreeQuarters:
                {
                    _BranchID = 2;
                }
                break;
            case OccupationMger.OccupationType.All:
                {
                    _BranchID = 3;
                    // The gain is the gap up to 100. For example, at happiness 63 it adds 37.
                    happinessToAdd = 100 - GameData.G_iHappiness;
                }
                break;
        }

        GameData.UpdateHappiness(happinessToAdd);

        return true;

    }

    public override void FinishPlot()
    {
        // The plot is removed from PlotManager first, then it either finishes normally or, for
        // All, starts the Win_OccupationAll game over instead of Finish.
        PlotManager.Instance.RemovePlot(this);
        if (m_OccupationType != OccupationMger.OccupationType.All)
            Finish();
        else
        {
            GameManager.GetGameManager().CallGameOver(GameOverType.Win_OccupationAll);
        }
    }
}

public class PlotBurningSun : Plot
{
    public PlotBurningSun(int No) : base(No, PlotID.BurningSun) {
        m_CD = 10;
    }
    public override bool CheckPlotNecessary() {
        //丧尸攻击日 不发
        if (GameManager.GetZombiesManager().ZombieAtkToday)
            return false;

        //高日照，不发
        if (ScienceManager.BrightSunshine)
            return false;

        return true;
    }
    protected override bool OnPlotCalculate() {
        _BranchID = 0;
        // Setting this flag makes CheckPlotNecessary return false for as long as the flag stays
        // set.
        ScienceManager.BrightSunshine = true;
        return true;
    }
}

public class PlotCropFailure : Plot
{
    public PlotCropFailure(int No) : base(No, PlotID.CropFailure)
    {
        m_CD = 5;
    }
    protected override bool OnPlotCalculate()
    {
        // With the pesticide flag set, branch 1 is chosen and no food or happiness is lost.
        if(ScienceManager.TECH_FOOD_PESTICIDES)
        {
            _BranchID = 1;
        }
        else
        {
            _BranchID = 0;

            int foodAll = GameData.g_iAddFoods;
            // Negates half of g_iAddFoods, and integer division truncates. For example, 7 becomes
            // -3, and 1 becomes 0.
            int foodAddOrSub = -foodAll / 2;
            GameData.UpdateFood(foodAddOrSub);
            GameData.UpdateHappiness(-5);
            // Each change is also written into m_ResultData so the result view can show it.
            m_ResultData.UpdateAttriItem(AttriType.Happiness, -5);
            m_ResultData.UpdateAttriItem(AttriType.Food, foodAddOrSub);
        }
        return true;
    }
}

public class PlotDogComing : Plot
{
    public PlotDogComing(int No) : base(No, PlotID.DogComing) {
        m_CD = 14;
    }

    protected override bool OnPlotCalculate()
    {
        Equip dogEquip = GameManager.GetEquipManager().CreateRandomDog();
        // If no dog is created, the plot reports failure and nothing is added.
        if (dogEquip == null) return false;

        GameManager.GetEquipManager().AddEquip(dogEquip);
        m_ResultData.m_GotEquips.Add(dogEquip);
        m_ResultData.UpdateAttriItem(AttriType.Equip, 1);

        return true;
    }
}

public class PlotGoodHarvest : Plot
{
    public PlotGoodHarvest(int No) : base(No, PlotID.GoodHarvest)
    {
        m_CD = 5;
    }
    protected override bool OnPlotCalculate()
    {
        int foodAll = GameData.g_iAddFoods;
        // Half of g_iAddFoods, rounded down for positive values. For example, 9 gives 4.
        int foodAddOrSub = foodAll / 2;
        GameData.UpdateFood(foodAddOrSub);
        m_ResultData.UpdateAttriItem(AttriType.Food, foodAddOrSub);
        GameData.UpdateHappiness(5);
        m_ResultData.UpdateAttriItem(AttriType.Happiness, 5);
        return true;
    }
}

public class PlotJoinUs : Plot
{
    public PlotJoinUs(int No) : base(No, PlotID.JoinUS) {
        m_CD = 14;
    }

    public override bool CheckPlotNecessary() {
        // Needs happiness above 50 through MoreHappyThan and at least one free population slot.
        return GameData.MoreHappyThan(50) && GameData.G_iMaxPeople > GameData.G_iCurrentPeople;
    }

    protected override bool OnPlotCalculate()
    {
        // Capacity is checked again because it may have changed between the check and the
        // calculation.
        if (GameData.G_iMaxPeople <= GameData.G_iCurrentPeople)
            return false;

        Player joinPlayer = GameManager.GetPlayerManager().CreatePlayer(-1);
        GameManager.GetPlayerManager().AddPlayer(joinPlayer);
        m_ResultData.m_RecruitPlayers.Add(joinPlayer);
        m_ResultData.UpdateAttriItem(AttriType.Population, 1);
        // The upper bound of the int Random.Range is exclusive, so the food gain is 1 to 14. Gains
        // of 11 to 14 give branch 0, and 10 or less give branch 1.
        int addFood = UnityEngine.Random.Range(1, 15);
        GameData.UpdateFood(addFood);
        m_ResultData.UpdateAttriItem(AttriType.Food, addFood);
        _BranchID = addFood > 10  ? 0 : 1;
        return true;
    }
}

public class PlotLoneRanger : Plot
{
    public PlotLoneRanger(int No) : base(No,PlotID.TheLoneRanger)
    {
        m_CD = 5;
    }
    protected override bool OnPlotCalculate()
    {
        // Asks for between 5 and 14 kills. The returned count is what is recorded, so it can be
        // lower.
        int killCount =  ZombiesAttackEvent.KillSurroundingZombies(UnityEngine.Random.Range(5, 15));

        // When nothing is killed, the plot reports failure and the result table is left untouched.
        if(killCount > 0)
        {
            m_ResultData.m_AttriTable.Add(AttriType.ZombiesKilled, killCount);
            return true;
        }
        else
        {
            return false;
        }
    }
}

public class PlotNothing : Plot
{
    public PlotNothing(int No) : base(No, PlotID.Nothing) { }
    protected override bool OnPlotCalculate()
    {
        // Single branch with no effects, and it always succeeds.
        _BranchID = 0;
        return true;
    }
} 

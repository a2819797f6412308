/*
 * Runs a science lab mission that pushes one ScienceTech forward. The constructor stores the tech
 * and its level multiplier. MissionAssessment turns the executors' power into a day count. Begin,
 * Cancel and the mission-over message switch the tech's executing flag in ScienceManager on and
 * off. Each Run trains the executors' Scientist skill and writes the tech's progress back.
 * OnMissionCalculate applies the tech's effect and sets its progress to 100.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using System;
using LitJson;

/// <summary>
/// 科技实验室任务
/// </summary>
[System.Serializable]
public class MissionLab : BaseMission
{
	//评估信息：每日进度
	protected int m_iDailyProgress = 0;
	/// <summary>
	/// This level multiplier is taken from ScienceManager once, at construction, and scales daily
	/// progress in CalculateFinishTime.
	/// </summary>
	protected float m_fLvPower = 0;

	private ScienceTech m_TargetTechType;
	public ScienceTech TargetTechType
	{
		get
		{  return m_TargetTechType; }
	}

	public MissionLab(ScienceTech techType)
		: base(MissionType.MissionType_Lab, MissionAttri.Scientist, MaxExecutorCount)
	{
		m_TargetTechType = techType;
		m_fLvPower = GameManager.GetScienceManager().MissionTechLevelMultiplier(m_TargetTechType);
	}

	public override bool CanEditExecutor
	{
		get { return true; }
	}

	protected override void MissionAssessment()
	{
		// This is -1 when the executors produce no daily progress.
		m_iNeedDays = CalculateFinishTime();
	}

	public override bool CanExecute()
	{
		/***********由于科技方面的原因,无法使用该实验室***********/
		bool canExecute = base.CanExecute();
		if (canExecute && !GameManager.GetScienceManager().MissionExecutable(m_TargetTechType))
		{
			// The denial reason is the template's text, or a fallback message that carries the
			// mission type.
			m_executeDeniedReason = m_MissionTemplate!=null ? m_MissionTemplate.dissatisfyDoc : string.Format("实验室任务开启失败,且未找到说明信息{0}", m_Type);
			return false;
		}

		return canExecute;
	}

	private int CalculateFinishTime()
	{
		/****查询每日的进度****/
		m_iDailyProgress = Mathf.FloorToInt(CalculatePower()*m_fLvPower);
		// A zero or negative result returns -1 before the cap is applied, so the later division
		// never divides by zero.
		if (m_iDailyProgress <= 0)
		{
			return -1;
		}
		m_iDailyProgress = Mathf.Min(m_iDailyProgress, GameManager.GetScienceManager().MissionTechLevelMaxPercent(this.m_TargetTechType));

		/****查询剩余完成度****/
		float leftProgress = (100 - GameManager.GetScienceManager().GetProgress(m_TargetTechType));

		int needDayCount = Mathf.CeilToInt(leftProgress / m_iDailyProgress);
		return needDayCount;
	}

	/// <summary>
	/// 计算本任务的点数power
	/// </summary>
	/// <returns></returns>
	private int CalculatePower()
	{
		int pressure = 0;
		if (Tools.IsListNullOrEmpty(this.m_Executors))
		{
			return pressure;
		}
		//所有工作人员点数相加.包含实验室能力相加得到任务的点数
		for (int i = 0; i < this.m_Executors.Count; i++)
		{
			
			// Each executor adds 5 plus Tools.GameMinMax of its Scientist value and G_iDay/4
			// (integer division) with bounds 0 and 100.
			pressure += 5 + (Tools.GameMinMax(m_Executors[i].GetScientist(true) + GameData.G_iDay/4, 0, 100));
		}
		// The sum is scaled by 0.3 and truncated, converted through the first executor's
		// GetAttributeToValue, multiplied by 3.5 and truncated again. For example, a pressure of
		// 100 passes 30.
		float power = m_Executors[0].GetAttributeToValue((int)(pressure*0.3f))*3.5f;

		return (int)power;
	}

	public override void MissionBegin()
	{
		base.MissionBegin();

		// This marks the tech as executing. MissionCancel and PushMissionOverMsg clear the flag
		// again.
		GameManager.GetScienceManager().Excute(m_TargetTechType, true);
	}

	public override void MissionCancel(bool bCheck = true)
	{
		GameManager.GetScienceManager().Excute(m_TargetTechType, false);
		base.MissionCancel(bCheck);
	}

	public override bool Run(int day)
	{
		if (m_State == MissionState.MissionState_Begin)
		{
			m_State = MissionState.MissionState_Run;
		}

		//科学家经验
		if (!Tools.IsListNullOrEmpty(m_Executors))
		{
			for (int i = 0; i < m_Executors.Count; i++)
			{
				m_Executors[i].UpdateSkillValue(Player.PlayerAttribute.PlayerAttribute_Scientist, 1);
			}
		}

		/****每天进度更新****/
		int lastDay = m_iNeedDays - 1;
		if (lastDay > 0)
		{
			//先计算已经完成的进度  利用枚举获取具体的科技类型，设置具体的科技完成给当前的进度
			int progress = lastDay * m_iDailyProgress;
			int leftProgress = 100 - progress;
			GameManager.GetScienceManager().SetProgress(m_TargetTechType, leftProgress);
		}


		return base.Run(day);
	}

	/****各种科技实验室加成****/
	protected override void OnMissionCalculate()
	{
		switch (m_TargetTechType)
		{
			case ScienceTech.Vitals:
				{
					ScienceManager.TECH_ZOMBIE_VITALS = true;
				}
				break;

			case ScienceTech.Stealth:
				{
					ScienceManager.TECH_ZOMBIE_STEALTH = true;
				}
				break;

			case ScienceTech.Antivenom:
				{
					// Besides its flag, Antivenom sets the global player defence ratio to 1.
					GameData.G_fPlayerDefRatio = 1;
					ScienceManager.TECH_ZOMBIE_ANTIVENOM = true;
				}
				break;

			case ScienceTech.Preservation:
				{
					ScienceManager.TECH_FOOD_PRESERVATION = true;
				}
				break;

			case ScienceTech.Pesticides:
				{
					ScienceManager.TECH_FOOD_PESTICIDES = true;

					//科技实验室驱虫器使每个完成的农业基金任务产出+2吨食物
					List<BaseMission> farmList = GameManager.GetMissionManager().m_listMission.FindAll(a => a.m_Type == MissionType.MissionType_PostFarm);
					if (!Tools.IsListNullOrEmpty(farmList))
					{
						for (int i = 0; i < farmList.Count; i++)
						{
							// Once the flag is set, every PostFarm mission in the mission list is
							// assessed again.
							farmList[i].GetMissionAssessment();
						}
					}
				}
				break;

			case ScienceTech.Fertilizer:
				{
					ScienceManager.TECH_FOOD_FERTILIZER = true;

					//每个农业用地额外 +1吨于总产量
					List<MapSquare> have = GameManager.GetMapSquareManager().m_listHaveSquare;
					// Each owned Farm square adds 1 to daily food output, so 3 farms add 3.
					for (int i = 0; i < have.Count; i++)
					{
						if (have[i].m_SquareType == MapSquare.MapSquareType.MapSquareType_Farm)
						{
							GameData.UpdateDailyFoodOutPut(1);
						}							
					}
				}
				break;

			case ScienceTech.Signals:
				{
					ScienceManager.TECH_SIGNALS = true;
				}
				break;

			case ScienceTech.Radio:
				{
					ScienceManager.TECH_RADIO = true;

					int posHouse = 3;
					// Radio creates two players with house position 3. Each is added to the player
					// manager and to this mission's recruit list.
					Player player1 = GameManager.GetPlayerManager().CreatePlayer(posHouse);
					GameManager.GetPlayerManager().AddPlayer(player1);
					this.m_ResultData.m_RecruitPlayers.Add(player1);

					Player player2 = GameManager.GetPlayerManager().CreatePlayer(posHouse);
					GameManager.GetPlayerManager().AddPlayer(player2);
					this.m_ResultData.m_RecruitPlayers.Add(player2);
				}
				break;
			case ScienceTech.Electricity:
				{
					ScienceManager.TECH_ELECTRICITY = true;
					//电工实验室
					AirportPlotMger.Instance.UpdateActionState(AirportPlotMger.AirportAction.EleTect, true);
					// The 20 happiness is applied to game data and also recorded in the result
					// data.
					GameData.UpdateHappiness(20);
					this.m_ResultData.UpdateAttriItem(AttriType.Happiness, 20);
				}
				break;
		}

		// Every tech, including any without a case, ends with progress at 100 and the branch id
		// set to the tech's value.
		GameManager.GetScienceManager().SetProgress(m_TargetTechType, 100);
		this._BranchID = (int)m_TargetTechType;
	}

	protected override void PushMissionOverMsg()
	{
		/***********防止关闭界面时科技实验室没有修改在马上执行的状态,设置后自动关闭实验室***********/
		GameManager.GetScienceManager().Excute(this.m_TargetTechType, false);

		base.PushMissionOverMsg();
	}
}

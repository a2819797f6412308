/*
 * Abstract base for outpost missions that have one executor and no fixed day count. Each Run
 * either aborts the mission with a branch id that records the reason, or calls OnMissionCalculate
 * for that day's work.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using LitJson;

/// <summary>
/// 基地哨点任务.
/// </summary>
[System.Serializable]
public abstract class MissionPost : BaseMission
{
	protected int m_iOutput; //任务产出

	public MissionPost(MissionType type, MissionAttri attri)
		: base(type, attri, MaxExecutorCount)
	{
		// This runs after the base constructor, so it replaces the limit passed in with 1. A day
		// count of -1 leaves the mission open-ended.
		this.m_MaxExecutorCount = 1;
		this.m_iNeedDays = -1;
	}
	public override bool CanEditExecutor
	{
		get { return true; }
	}
	public override bool Run(int day)
	{
		if (m_State == MissionState.MissionState_Begin)
		{
			m_State = MissionState.MissionState_Run;
		}

		if (this.m_Square == null)
		{
			Tools.LogError("错误：任务区域不能为空");
			// A missing square only logs and returns false, leaving the state unchanged.
			return false;
		}

		// The abort reasons are checked in order: no executors (branch 0), zombie group (branch
		// 1), lost square (branch 2). Only the first match sets the branch. An abort returns true,
		// while a normal day returns false.
		if (Tools.IsListNullOrEmpty(this.m_Executors) || this.m_Square.IsZombiesGroup || LostThisSquare)
		{
			string msg = string.Empty;
			if (Tools.IsListNullOrEmpty(this.m_Executors))
			{
				msg = "无人继续执行任务：任务中止 {0}";
				_BranchID = 0;
			}
			else if (this.m_Square.IsZombiesGroup)
			{
				msg = "遭遇僵尸群：任务中止 {0}";
				_BranchID = 1;
			}
			else if (LostThisSquare)
			{
				msg = "区域丢失:任务中止 {0}";
				_BranchID = 2;
			}
		
			Tools.Log(string.Format(msg, m_Type.ToString()));
			DisposeResultForm(44444, _BranchID);
			m_State = MissionState.MissionState_Cancel;
			this.m_isSuccess = false;
			PushMissionOverMsg();
			return true;
		}

		OnMissionCalculate();
		return false;
	}
}

/*
 * Keeps its own happiness floor, separate from GameData.m_iMinHappinessValue, which mission calls
 * raise or lower; Enhance and Reduce edit GameData.G_iHappiness directly, capped at 100 and
 * floored at this floor.
 */
using UnityEngine;

/// <summary>
/// 幸福值管理器
/// </summary>

public class HappinessManager {
	private int MinHappiness = 0;
	public HappinessManager ()
	{
	}
	//添加/减少每天幸福值(随着不同任务变化进行修改)
	public void AddEveryDayHappinessMission(int point = 5){
		MinHappiness += point;
	}
	public void RemoveEveryDayHappinessMission(int point = 5){
		MinHappiness -= point;
	}
	//提高幸福值
	public int EnhanceHappiness(int point){
		if (GameData.G_iHappiness < 100) {
			GameData.G_iHappiness += point;
		}
		GameData.G_iHappiness = Mathf.Min (GameData.G_iHappiness, 100);
		return GameData.G_iHappiness;
	}
	//降低幸福值
	public int ReduceHappiness(int point){
		if (GameData.G_iHappiness > 0) {
			GameData.G_iHappiness -= point;
		}
		// For example, happiness 3 minus 5 gives -2, then rises to a floor of 0.
		GameData.G_iHappiness = Mathf.Max (GameData.G_iHappiness, MinHappiness);
		return GameData.G_iHappiness;
	}

	private void EventTrigger(int happiness){
		
	}

	public void Run(int dayTime){
		EventTrigger (GameData.G_iHappiness);
	}
}

using UnityEngine;

/// <summary>
/// 游戏数据
/// </summary>
public class GameData
{
	public static int G_iDay; //经过的天数
	static int g_iFoods; //当前食物
	public static int g_iAddFoods; //每日增益食物
	public static int G_iMaxPeople; //最大人口
	static int g_iCurrentBuilding; //当前建筑
	public static int G_iMaxBuilding; //最大建筑
	public static int G_iHappiness; //健康值(快乐值)
	public static float G_fPlayerDefRatio;//玩家在安全区的防御力
	public static float G_fDefSquareMissionRatio;//安全区升级攻防加成修正值
	public static float G_fZombieAttackRotia;//玩家攻击僵尸获得的攻击力修正值(新监狱模式)
	public static int G_Mob_Start_Day; // 尸潮爆发日期
	public static int G_City_Size; //城镇大小（10*10）
	public static string G_City_Name; //城镇名称
	public enum GameDifficulty { GameDifficulty_Easy, GameDifficulty_NORMAL, GameDifficulty_HARD, GameDifficulty_HARDER }; //游戏难度
	public static GameDifficulty G_Difficulty; //游戏难度
	public static int[] G_CfgCitySize = new int[] { 10, 12, 16 }; //小、中、大地图

	/*数据统计*/
	public static int KillZombiesCount = 0;
	public static int ComplatedMissionCount = 0;
	public static int ZombiesGroupAtkCount = 0;
	public static int ZombiesRandomAtkCount = 0;

	/*数据计算*/
	public const int MaxFoodCostPerPlayerOneDay = 5;	// 每天每个人消耗的最大食物数量
	static int m_iFoodCostPerPlayer;
	public static int m_iMinHappinessValue = 0;	// 最小快乐值

	/*属性*/
	public static int G_iFoods {
		// Negative stock is reported as 0, because UpdateFood can leave m_iFoods below zero.
		get { return m_iFoods > 0 ? m_iFoods : 0; }
		set { m_iFoods = value; }
	}
	public static int m_iFoods { get; private set; }

	/// <summary>
	/// Set G_Difficulty before calling, since StartingFood, StartingMorale and StartingHouse all
	/// read it. The statistic counters and m_iMinHappinessValue start at 0: a load then takes the
	/// counters from its save, and InitMap adds back the floor of the held churches and bars.
	/// FoodCostPerPlayer keeps its current value.
	/// </summary>
	public static void InitData(){
		G_iDay = 0;
		G_iFoods = StartingFood;
		g_iAddFoods = 0;
		G_fPlayerDefRatio = 0.75f;
		G_fDefSquareMissionRatio = 1.5f;
		G_fZombieAttackRotia = 1f;
		G_iHappiness = StartingMorale;
		G_Mob_Start_Day = 20;
		finalMission = false;
		G_iMaxPeople = StartingHouse;
		m_iMinHappinessValue = 0;
		KillZombiesCount = ComplatedMissionCount = ZombiesGroupAtkCount = ZombiesRandomAtkCount = 0;
	}


	public static float lossMultiplier()
	{
		switch (G_Difficulty)
		{
			case GameDifficulty.GameDifficulty_Easy:
				return 0.3f;
			case GameDifficulty.GameDifficulty_NORMAL:
				return 0.5f;
			case GameDifficulty.GameDifficulty_HARD:
				return 0.7f;
			case GameDifficulty.GameDifficulty_HARDER:
				return 0.9f;
			default:
				return 1f;
		}
	}

	/*计算属性*/
	/// <summary>
	/// 每个人每天消耗的食物
	/// </summary>
	public static int FoodCostPerPlayer{
		// Reads 0 until the setter first runs, because the clamp to [1,
		// MaxFoodCostPerPlayerOneDay] only applies on write.
		get { return m_iFoodCostPerPlayer; }
		set {
			value = Mathf.Clamp (value, 1, MaxFoodCostPerPlayerOneDay);	// 食物消耗值被限制在[1,MaxFoodCostPerPlayerOneDay]
			m_iFoodCostPerPlayer = value;
		}
	}

	/// <summary>
	/// 当前危险值
	/// </summary>
	public static int G_iDanger {
		// GameManager recomputes this on every read, so GameManager must exist and nothing is
		// cached.
		get { return GameManager.GetGameManager().CalculateDanger(false); }
	}

	/// <summary>
	/// 每天增益的食物数
	/// </summary>
	public static int G_iAddFoods{
		get{ 
			// Net daily food is gross output minus one unit per living survivor, e.g. 12 gross
			// with 15 alive gives -3.
			return g_iAddFoods - G_iCurrentPeople;
		}
	}

	/// <summary>
	/// 是否最终任务
	/// </summary>
	/// <value><c>true</c> if final mission; otherwise, <c>false</c>.</value>
	public static bool finalMission{get;set;}

	/// <summary>
	/// Gets the mob start day.
	/// </summary>
	/// <value>The mob start day.</value>
	public static int mobStart
	{
		// Fixed at 20 and does not read G_Mob_Start_Day, so changing one leaves the other alone.
		get { return 20;
		}
	}

	public static int mobSpawnFrequency
	{
		get
		{
			switch (G_Difficulty)
			{
				case GameDifficulty.GameDifficulty_Easy:
					return 8;
				case GameDifficulty.GameDifficulty_NORMAL:
					return 7;
				case GameDifficulty.GameDifficulty_HARD:
					return 5;
				case GameDifficulty.GameDifficulty_HARDER:
					return 4;
				default:
					return 10;

			}
		}
	}

	/// <summary>
	/// map size 
	/// </summary>
	/// <value>The mapsize multiplier.</value>
	public static float mapsizeMultiplier
	{
		get
		{
			// Scales by area relative to the 10x10 map: (12/10)^2 = 1.44 and (16/10)^2 = 2.56. Any
			// other size falls back to 1, unlike mapSize.
			if (GameData.G_City_Size == 10)
			{
				return 1;
			}
			if (GameData.G_City_Size == 12)
			{
				return 1.44f;
			}
			if (GameData.G_City_Size == 16)
			{
				return 2.56f;
			}
			return 1;
		}
	}



	public static float startingZombieMultiplier
	{
		get
		{
			switch (G_Difficulty)
			{
				case GameDifficulty.GameDifficulty_Easy:
					return 0.8f;
				case GameDifficulty.GameDifficulty_NORMAL:
					return 1.0f;
				case GameDifficulty.GameDifficulty_HARD:
					return 1.25f;
				case GameDifficulty.GameDifficulty_HARDER:
					return 1.5f;
				default:
					return 1;

			}
		}
	}

	/// <summary>
	/// Gets the starting food.
	/// </summary>
	/// <value>The starting food.</value>
	public static int StartingFood
	{
		get
		{
			switch (G_Difficulty)
			{
				case GameDifficulty.GameDifficulty_Easy:
					return 40;
				case GameDifficulty.GameDifficulty_NORMAL:
					return 30;
				case GameDifficulty.GameDifficulty_HARD:
					return 25;
				case GameDifficulty.GameDifficulty_HARDER:
					return 20;
				default:
					return 40;
			}
		}
	}

	/// <summary>
	/// Gets the starting morale.
	/// </summary>
	/// <value>The starting morale.</value>
	public static int StartingMorale
	{
		get
		{
			switch (G_Difficulty)
			{
				case GameDifficulty.GameDifficulty_Easy:
				case GameDifficulty.GameDifficulty_NORMAL:
					return 50;
				case GameDifficulty.GameDifficulty_HARD:
					return 35;
				case GameDifficulty.GameDifficulty_HARDER:
					return 30;
				default:
					return 50;
			}
		}
	}

	/// <summary>
	/// Gets the starting house.
	/// </summary>
	/// <value>The starting house.</value>
	public static int StartingHouse
	{
		get
		{
			switch (G_Difficulty)
			{
				case GameDifficulty.GameDifficulty_Easy:
					return 8;
				case GameDifficulty.GameDifficulty_NORMAL:
					return 8;
				case GameDifficulty.GameDifficulty_HARD:
					return 6;
				case GameDifficulty.GameDifficulty_HARDER:
					return 5;
				default:
					return 8;
			}
		}
	}

    
	/// <summary>
	/// Gets the morale check bonus.
	/// </summary>
	/// <value>The morale check bonus.</value>
	public static int moraleCheckBonus
	{
		get
		{
			switch (G_Difficulty)
			{
				case GameDifficulty.GameDifficulty_Easy:
					return 30;
				case GameDifficulty.GameDifficulty_NORMAL:
					return 15;
				case GameDifficulty.GameDifficulty_HARD:
				case GameDifficulty.GameDifficulty_HARDER:
					return 0;
				default:
					return 30;
			}
		}
	}

	/// <summary>
	/// Gets the max zombies per square.
	/// </summary>
	/// <value>The max zombies per square.</value>
	public static int maxZombiesPerSquare
	{
		get
		{
			switch (G_Difficulty)
			{
				case GameDifficulty.GameDifficulty_Easy:
					return 50;
				case GameDifficulty.GameDifficulty_NORMAL:
					return 60;
				case GameDifficulty.GameDifficulty_HARD:
					return 70;
				case GameDifficulty.GameDifficulty_HARDER:
					return 75;
				default:
					return 50;
			}
		}
	}

	/// <summary>
	/// Gets the start map foods.
	/// </summary>
	/// <value>The start map foods.</value>
	public static int startMapFoods
	{
		get
		{
			int result = 0;
			switch (G_Difficulty)
			{
				case GameDifficulty.GameDifficulty_Easy:
					result = 550;
					break;
				case GameDifficulty.GameDifficulty_NORMAL:
					result = 450;
					break;
				case GameDifficulty.GameDifficulty_HARD:
					result = 400;
					break;
				case GameDifficulty.GameDifficulty_HARDER:
					result = 350;
					break;
				default:
					result = 550;
					break;

			}

			// Truncates toward zero: NORMAL on a 16 map gives 450 * 2.56 = 1152.
			return (int)(result * mapsizeMultiplier);
		}
	}


	/// <summary>
	/// Gets the start max zombies.
	/// </summary>
	/// <value>The start max zombies.</value>
	public static int startMaxZombies
	{
		get
		{
			float result = 0;
			switch (G_Difficulty)
			{
				case GameDifficulty.GameDifficulty_Easy:
					result = 0.8f;
					break;
				case GameDifficulty.GameDifficulty_NORMAL:
					result = 1f;
					break;
				case GameDifficulty.GameDifficulty_HARD:
					result = 1.25f;
					break;
				case GameDifficulty.GameDifficulty_HARDER:
					result = 1.5f;
					break;
				default:
					result = 0.8f;
					break;

			}

			// 365 base zombies scaled by area and difficulty, then truncated: HARDER on a 16 map
			// gives 365 * 2.56 * 1.5 = 1401.6 -> 1401.
			return (int)(365f * mapsizeMultiplier * result);
		}
	}


	/// <summary>
	/// Gets the extra square starting zombies.
	/// </summary>
	/// <value>The extra square starting zombies.</value>
	public static int extraSquareStartingZombies
	{
		get
		{
			switch (G_Difficulty)
			{
				case GameDifficulty.GameDifficulty_Easy:
					return 0;
				case GameDifficulty.GameDifficulty_NORMAL:
					return 1;
				case GameDifficulty.GameDifficulty_HARD:
					return 2;
				case GameDifficulty.GameDifficulty_HARDER:
					return 4;
				default:
					return 0;
			}
		}
	}

	/// <summary>
	/// Gets the zombie spawn multiplier.
	/// </summary>
	/// <value>The zombie spawn multiplier.</value>
	public static float zombieSpawnMultiplier
	{
		get
		{
			switch (G_Difficulty)
			{
				case GameDifficulty.GameDifficulty_Easy:
					return 0.75f;
				case GameDifficulty.GameDifficulty_NORMAL:
					return 1f;
				case GameDifficulty.GameDifficulty_HARD:
					return 1.25f;
				case GameDifficulty.GameDifficulty_HARDER:
					return 1.5f;
				default:
					return 0.75f;
			}
		}
	}

	/// <summary>
	/// Gets the recruit chance multiplier.
	/// </summary>
	/// <value>The recruit chance multiplier.</value>
	public static float recruitChanceMultiplier
	{
		get
		{
			switch (G_Difficulty)
			{
				case GameDifficulty.GameDifficulty_Easy:
					return 1.15f;
				case GameDifficulty.GameDifficulty_NORMAL:
					return 1f;
				case GameDifficulty.GameDifficulty_HARD:
					return 0.8f;
				case GameDifficulty.GameDifficulty_HARDER:
					return 1f;
				default:
					return 1.15f;
			}
		}
	}

	/// <summary>
	/// Gets the pick colin skill value.
	/// </summary>
	/// <value>The pick colin skill value.</value>
	public static int pickColinSkillValue
	{
		get
		{
			// G_iDay / 2 is integer division, so odd days round down before the float math.
			// Random.Range with int arguments excludes the upper bound, adding -5..9.
			float result = G_iDay / 2;
			result += UnityEngine.Random.Range(-5, 10);
			float multiplyResult = 0f;
			switch (G_Difficulty)
			{
				case GameDifficulty.GameDifficulty_Easy:
					multiplyResult = 1f;
					break;
				case GameDifficulty.GameDifficulty_NORMAL:
				case GameDifficulty.GameDifficulty_HARD:
					multiplyResult = 0.75f;
					break;
				case GameDifficulty.GameDifficulty_HARDER:
					multiplyResult = 0.5f;
					break;
				default:
					multiplyResult = 1f;
					break;
			}

			result *= multiplyResult;

			// Clamped to [10, 70] before truncation, e.g. day 40 on NORMAL gives (20 + -5..9) *
			// 0.75 = 11.25..21.75 -> 11..21.
			return (int)(result <= 10 ? 10 : (result >= 70 ? 70 : result));
		}
	}

	/// <summary>
	/// Gets the square win bonus.
	/// </summary>
	/// <value>The square win bonus.</value>
	public static int winSquare
	{
		get
		{
			// Only sizes 10 and 12 have their own values; every other size, including 16, gets 75.
			if (G_City_Size == G_CfgCitySize[0])
			{
				return 30;
			}
			if (G_City_Size == G_CfgCitySize[1])
			{
				return 50;
			}
			return 75;
		}
	}

	/// <summary>
	/// Gets the mob strength multiplier.
	/// </summary>
	/// <value>The mob strength multiplier.</value>
	public static float mobStrengthMultiplier
	{
		get
		{
			switch (G_Difficulty)
			{
				case GameDifficulty.GameDifficulty_Easy:
					return 0.75f;
				case GameDifficulty.GameDifficulty_NORMAL:
					return 1f;
				case GameDifficulty.GameDifficulty_HARD:
				case GameDifficulty.GameDifficulty_HARDER:
					return 1.25f;
				default:
					return 0.75f;
			}
		}
	}


	/// <summary>
	/// Gets the start people.
	/// </summary>
	/// <value>The start people.</value>
	public static int startSurvivorCount
	{
		get
		{
			switch (G_Difficulty)
			{
				case GameDifficulty.GameDifficulty_Easy:
					return (int)(55f * mapsizeMultiplier);
				case GameDifficulty.GameDifficulty_NORMAL:
					return (int)(50f * mapsizeMultiplier);
				case GameDifficulty.GameDifficulty_HARD:
					return (int)(45f * mapsizeMultiplier);
				case GameDifficulty.GameDifficulty_HARDER:
					return (int)(35f * mapsizeMultiplier);
				default:
					return (int)(55f * mapsizeMultiplier);
			}
		}
	}

	/// <summary>
	/// Gets the injure base rate.
	/// </summary>
	/// <value>The injure base rate.</value>
	public static int injureBaseRate
	{
		get
		{
			switch (G_Difficulty)
			{
				case GameDifficulty.GameDifficulty_Easy:
				case GameDifficulty.GameDifficulty_NORMAL:
					return 33;
				case GameDifficulty.GameDifficulty_HARD:
					return 25;
				case GameDifficulty.GameDifficulty_HARDER:
					return 15;
				default:
					return 33;
			}
		}
	}

	/// <summary>
	/// Gets the map size.
	/// </summary>
	/// <value>The map size.</value>
	public static float mapSize
	{
		// Area in units of 100 squares for any size, e.g. 12 * 12 / 100f = 1.44. The int product
		// is exact before the float divide.
		get { return G_City_Size * G_City_Size / 100f; }
	}

	/// <summary>
	/// 当前人口
	/// </summary>
	public static int G_iCurrentPeople {
		get { 
			return GameManager.GetPlayerManager ().GetNumberLive ();
		}
	}

		/// <summary>
	/// 当前安全区
	/// </summary>
	public static int G_iCurrentBuilding {
		get { return GameManager.GetMapSquareManager ().m_listHaveSquare.Count; }
	}

	public static int numActiveZombies
	{
		get
		{
			float result = G_iDay;
			// Float division throughout, so 100 / (day + 100) lies in (0, 1]. Day 0: (0 + 1) * 2/3
			// + 5 = 5.67; day 20: (20 + 0.83) * 2/3 + 5 = 18.89.
			result = (result + 100/(result + 100)) * 2/3 + 5;
			result = (result * mapsizeMultiplier) * startingZombieMultiplier;
			// Floored after scaling, so day 20 on a 10 map at NORMAL gives 18.
			return Mathf.FloorToInt(result);
		}
	}

	public static int numGenerateZombiesGroup
	{
		get
		{
			// Convert.ToInt32 rounds to nearest with ties to even rather than truncating: 2 * 1 *
			// 0.75 = 1.5 -> 2, and 2 * 3 * 0.75 = 4.5 -> 4.
			return System.Convert.ToInt32(2 * G_iDay * mobStrengthMultiplier);
		}
	}


	/// <summary>
	/// 僵尸攻击概率
	/// </summary>
	public static int zombieAttackChance
	{
		get
		{
			int result = G_Difficulty == GameDifficulty.GameDifficulty_Easy ? 6 : 
				G_Difficulty == GameDifficulty.GameDifficulty_NORMAL ? 6 : 
				G_Difficulty == GameDifficulty.GameDifficulty_HARD ? 5 : 
				G_Difficulty == GameDifficulty.GameDifficulty_HARDER ? 4 : 4;
			// Integer division: 100 / 6 = 16, 100 / 5 = 20, 100 / 4 = 25.
			return 100 / result;
		}
	}

	/// <summary>
	/// 更新每日LC值
	/// </summary>
	/// <param name="deltaAddFood">Delta add food.</param>
	public static int UpdateDailyFoodOutPut(int deltaAddFood){
		var nTotalAddFood = g_iAddFoods + deltaAddFood;
		
		// Gross output is floored at 0, so a large negative delta cannot push it below zero.
		g_iAddFoods = Mathf.Max (nTotalAddFood, 0);
		return g_iAddFoods;
	}
		
	/// <summary>
	/// 更新食物资源
	/// </summary>
	/// <param name="deltaFood">Delta food.</param>
	public static int UpdateFood(int deltaFood){
		// Unclamped, so the stored value may go negative while G_iFoods and MoreFoodThan see 0.
		m_iFoods = m_iFoods + deltaFood;
		return m_iFoods;
	}

	/// <summary>
	/// 剩余食物是否大于阀值
	/// </summary>
	/// <returns><c>true</c>, if foods than was morered, <c>false</c> otherwise.</returns>
	/// <param name="value">Value.</param>
	public static bool MoreFoodThan(int value){
		return G_iFoods > value;
	}

	/// <summary>
	/// 剩余的人口数
	/// </summary>
	/// <value>The left population.</value>
	public static int LeftPopulation{
		// Negative when living survivors exceed G_iMaxPeople.
		get{ return G_iMaxPeople - G_iCurrentPeople; }
	}

	/// <summary>
	/// 更新人口
	/// </summary>
	/// <returns>The population.</returns>
	/// <param name="deltaPopulation">Delta population.</param>
	public static int UpdatePopulation(int deltaPopulation){
		var nResult = G_iMaxPeople + deltaPopulation;
		// The cap is floored at 0 and has no upper bound.
		return G_iMaxPeople = Mathf.Max (nResult, 0);
	}

	/// <summary>
	/// Mores the people than.
	/// </summary>
	/// <returns><c>true</c>, if people than was morered, <c>false</c> otherwise.</returns>
	/// <param name="value">Value.</param>
	public static bool MorePeopleThan(int value){
		return G_iCurrentPeople > value;
	}

	/// <summary>
	/// 更新幸福值
	/// </summary>
	/// <returns>The happiness.</returns>
	/// <param name="deltaValue">Delta value.</param>
	public static int UpdateHappiness(int deltaValue){
		// A zero delta returns early without showing the happiness guide. Any nonzero delta shows
		// it, even if the clamp leaves the value unchanged.
		if (deltaValue != 0) {
			GameUI.UISingletonBase<GameUI.UIGameConfig>.Instance.ShowGameGuide (GameUI.GuideType.HAPPINESS, "0", 1);
			// Kept within [m_iMinHappinessValue, 100].
			return G_iHappiness = Mathf.Clamp (G_iHappiness + deltaValue, m_iMinHappinessValue, 100);
		}
		return G_iHappiness;
	}

	//更新幸福域范围
	/// <summary>
	/// 更新幸福最小值
	/// </summary>
	/// <returns>The min happiness.</returns>
	/// <param name="deltaValue">Delta value.</param>
	public static int UpdateMinHappiness(int deltaValue){
		// The floor itself stays within [0, 80], so UpdateHappiness always leaves a range of at
		// least 20 points.
		return m_iMinHappinessValue = Mathf.Clamp (m_iMinHappinessValue + deltaValue, 0, 80);
	}

	/// <summary>
	/// 幸福值是否大于阀值
	/// </summary>
	/// <returns><c>true</c>, if happy than was moreed, <c>false</c> otherwise.</returns>
	/// <param name="value">Value.</param>
	public static bool MoreHappyThan(int value){
		return G_iHappiness > value;
	}
}

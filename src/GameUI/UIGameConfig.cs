/*
 * Keeps the player's sound and guide switches, plus one-shot flags that decide whether each
 * in-game guide may still appear. Awake first sets every guide flag to true and then loads the
 * switches from a binary file under persistentDataPath, falling back to all-on defaults.
 * ShowGameGuide asks CheckTypeState, which clears the matching flag the first time it passes, and
 * only then broadcasts a guide event through UIEventCenter. The switches are written back in
 * OnDestroy, while guide flags are saved or loaded only when a caller passes a slot index to the
 * public methods.
 */
using UnityEngine;

namespace GameUI
{
	public class UIGameConfig : UISingletonBase<UIGameConfig>
	{
		/// <summary>
		/// Null until Awake runs ReadLocalConfig, so the Is… properties and Set… methods throw
		/// NullReferenceException if used earlier.
		/// </summary>
		private LocalBaseConfig _localBaseData;

		/// <summary>
		/// Each flag is true while its guide has not been shown yet; ReadGameGuideConfig replaces
		/// the whole object.
		/// </summary>
		private GameGuideConfig _gameGuideCofig;

		public GameGuideConfig GameGuideConfig
		{
			get { return _gameGuideCofig; }
		}

		public bool IsPlayBGM
		{
			get { return _localBaseData.IsPlayBGM; }
		}

		public bool IsPlayAudios
		{
			get { return _localBaseData.IsPlayAudios; }
		}

		public bool IsGameGuide
		{
			get
			{ return _localBaseData.IsGameGuide; }
		}

		/// <summary>
		/// The guide flags are built before the switches are read, so both fields are set once
		/// Awake returns whatever the save file holds.
		/// </summary>
		protected override void Awake()
		{
			InitGameGuideConfig();
			ReadLocalConfig();
		}

		/// <summary>
		/// The setters change only memory; the value reaches disk when OnDestroy calls
		/// SaveLocalConfig.
		/// </summary>
		public void SetBGMState(bool state)
		{
			_localBaseData.IsPlayBGM = state;
		}

		public void SetAudiosState(bool state)
		{
			_localBaseData.IsPlayAudios = state;
		}

		public void SetGameGuideState(bool state)
		{
			_localBaseData.IsGameGuide = state;
		}

		/// <summary>
		/// Returns true only on the first passing call for a given type and tag, and only then
		/// sends GameGuideEvent with the type cast to int, the tag and amount. Example: the first
		/// ShowGameGuide(GuideType.BUILD, "3") returns true and sends the event, and every later
		/// call with the same arguments returns false without sending.
		/// </summary>
		public bool ShowGameGuide(GuideType type, string tag, int amount = 1)
		{
			bool result = CheckTypeState(type, tag);
			if (!result) return false;
			UISingletonBase<UIContent.UIEventCenter>.Instance.
				EventSend(UIContent.UIEventID.UIEventID_GameGuideEvent, new UIContent.GameGuideEvent((int)type, tag, amount));
			return result;
		}

		/// <summary>
		/// Not a pure check: a passing call clears its flag so the guide cannot repeat. When guides
		/// are switched off or gameState is not GameState.Game, it returns false before touching
		/// any flag, so that guide can still show later.
		/// </summary>
		private bool CheckTypeState(GuideType type, string tag)
		{
			if (!IsGameGuide || UISingletonBase<GameUIManager>.Instance.gameState != GameState.Game)
				return false;

			switch (type)
			{
				case GuideType.NEW_GAME:
					if (_gameGuideCofig.newGameConfig.IsNewGame)
					{
						_gameGuideCofig.newGameConfig.IsNewGame = false;
						return true;
					}
					return false;
				case GuideType.SUGGEST:
					if (_gameGuideCofig.gameGuideSuggestConfig.IsFirstSuggest)
					{
						_gameGuideCofig.gameGuideSuggestConfig.IsFirstSuggest = false;
						return true;
					}
					return false;
				// Tags are matched as strings; a BUILD tag other than "3", "8" or "1" returns
				// false and changes nothing.
				case GuideType.BUILD:
					if (tag == "3")//警察局
					{
						if (_gameGuideCofig.gameGuideBuildConfig.IsFirstClickPolice)
						{
							_gameGuideCofig.gameGuideBuildConfig.IsFirstClickPolice = false;
							return true;
						}
						return false;
					}
					else if (tag == "8")//公寓
					{
						if (_gameGuideCofig.gameGuideBuildConfig.IsFirstClickApartment)
						{
							_gameGuideCofig.gameGuideBuildConfig.IsFirstClickApartment = false;
							return true;
						}
						return false;
					}
					else if (tag == "1")//农场
					{
						if (_gameGuideCofig.gameGuideBuildConfig.IsFirstClickFarm)
						{
							_gameGuideCofig.gameGuideBuildConfig.IsFirstClickFarm = false;
							return true;
						}
						return false;
					}
					return false;
				// TASK tags are numeric ids in string form, and any id not listed here returns
				// false.
				case GuideType.TASK:
					if (tag == "10005")//搜刮
					{
						if (_gameGuideCofig.gameGuideTaskConfig.IsFirstScaveng)
						{
							_gameGuideCofig.gameGuideTaskConfig.IsFirstScaveng = false;
							return true;
						}
						return false;
					}
					else if (tag == "10003")//招募
					{
						if (_gameGuideCofig.gameGuideTaskConfig.IsFirstRecruit)
						{
							_gameGuideCofig.gameGuideTaskConfig.IsFirstRecruit = false;
							return true;
						}
						return false;
					}
					else if (tag == "10002")//探索
					{
						if (_gameGuideCofig.gameGuideTaskConfig.IsFirstDiscover)
						{
							_gameGuideCofig.gameGuideTaskConfig.IsFirstDiscover = false;
							return true;
						}
						return false;
					}
					else if (tag == "10006")//包扎
					{
						if (_gameGuideCofig.gameGuideTaskConfig.IsFirstRecoverd)
						{
							_gameGuideCofig.gameGuideTaskConfig.IsFirstRecoverd = false;
							return true;
						}
						return false;
					}
					else if (tag == "10004")//消灭僵尸
					{
						if (_gameGuideCofig.gameGuideTaskConfig.IsFirstDestroyZombies)
						{
							_gameGuideCofig.gameGuideTaskConfig.IsFirstDestroyZombies = false;
							return true;
						}
						return false;
					}
					return false;
				// The same tag strings mean different things per type: here "0" and "1" select
				// flags of the task settle config, not the build config.
				case GuideType.TASK_SETTLE:
					if (tag == "0") //装备
					{
						if (_gameGuideCofig.gameGuideTaskSettleConfig.IsFirstGetEquip)
						{
							_gameGuideCofig.gameGuideTaskSettleConfig.IsFirstGetEquip = false;
							return true;
						}
						return false;
					}
					else if (tag == "1")//受伤
					{
						if (_gameGuideCofig.gameGuideTaskSettleConfig.IsFirstInjured)
						{
							_gameGuideCofig.gameGuideTaskSettleConfig.IsFirstInjured = false;
							return true;
						}
						return false;
					}
					return false;
				case GuideType.EVENT_NOTHING:
					if (_gameGuideCofig.gameGuideRandomEventConfig.IsFirstNothing)
					{
						_gameGuideCofig.gameGuideRandomEventConfig.IsFirstNothing = false;
						return true;
					}
					return false;
				case GuideType.ZOMBIES_ATTACK:
					if (_gameGuideCofig.gameGuideZombiesAttackConfig.IsFirstZombiesAttack)
					{
						_gameGuideCofig.gameGuideZombiesAttackConfig.IsFirstZombiesAttack = false;
						return true;
					}
					return false;
				// Tags "0" and "1" here select flags of the task tip config.
				case GuideType.TASK_TIP:
					if (tag == "0") //风险变化
					{
						if (_gameGuideCofig.gameGuideTaskTipConfig.IsFirstRiskChange)
						{
							_gameGuideCofig.gameGuideTaskTipConfig.IsFirstRiskChange = false;
							return true;
						}
						return false;
					}
					else if (tag == "1")//选择英雄
					{
						if (_gameGuideCofig.gameGuideTaskTipConfig.IsFirstSelect)
						{
							_gameGuideCofig.gameGuideTaskTipConfig.IsFirstSelect = false;
							return true;
						}
						return false;
					}
					return false;
				case GuideType.HAPPINESS:
					if (_gameGuideCofig.gameGuideHappinessConfig.IsFirstHappinessChange)
					{
						_gameGuideCofig.gameGuideHappinessConfig.IsFirstHappinessChange = false;
						return true;
					}
					return false;
				// Any other guide type never shows a guide.
				default:
					return false;
			}
		}

		/// <summary>
		/// 读取本地存档
		/// </summary>
		private void ReadLocalConfig()
		{
			// A missing file and a file that fails to deserialize both end with the all-on
			// defaults from InitLocalConfig, so _localBaseData is set after either path.
			if (System.IO.File.Exists(GetLocalBaseFilePath()))
			{
				System.Runtime.Serialization.Formatters.Binary.
					BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				System.IO.FileStream file = System.IO.File.Open(GetLocalBaseFilePath(), System.IO.FileMode.Open);
				try
				{
					_localBaseData = (LocalBaseConfig)bf.Deserialize(file);
				}
				catch (System.Exception)
				{
					Utils.DebugMessage("本地配置文件无法读取!");
					InitLocalConfig();
				}
				file.Close();
			}
			else
			{
				Utils.DebugMessage("本地配置文件不存在!");
				InitLocalConfig();
			}
		}

		/// <summary>
		/// Defaults turn on guides, sound effects and background music.
		/// </summary>
		private void InitLocalConfig()
		{
			_localBaseData = new LocalBaseConfig();
			_localBaseData.IsGameGuide = true;
			_localBaseData.IsPlayAudios = true;
			_localBaseData.IsPlayBGM = true;
		}

		/// <summary>
		/// Every flag starts true, so each guide can show once until ReadGameGuideConfig loads
		/// saved flags in their place.
		/// </summary>
		private void InitGameGuideConfig()
		{
			_gameGuideCofig = new GameGuideConfig();
			_gameGuideCofig.gameGuideSuggestConfig = new GameGuideSuggestConfig();
			_gameGuideCofig.gameGuideSuggestConfig.IsFirstSuggest = true;
			_gameGuideCofig.gameGuideBuildConfig = new GameGuideBuildConfig();
			_gameGuideCofig.gameGuideBuildConfig.IsFirstClickApartment = true;
			_gameGuideCofig.gameGuideBuildConfig.IsFirstClickFarm = true;
			_gameGuideCofig.gameGuideBuildConfig.IsFirstClickPolice = true;
			_gameGuideCofig.gameGuideTaskConfig = new GameGuideTaskConfig();
			_gameGuideCofig.gameGuideTaskConfig.IsFirstDestroyZombies = true;
			_gameGuideCofig.gameGuideTaskConfig.IsFirstDiscover = true;
			_gameGuideCofig.gameGuideTaskConfig.IsFirstRecoverd = true;
			_gameGuideCofig.gameGuideTaskConfig.IsFirstRecruit = true;
			_gameGuideCofig.gameGuideTaskConfig.IsFirstScaveng = true;
			_gameGuideCofig.gameGuideTaskSettleConfig = new GameGuideTaskSettleConfig();
			_gameGuideCofig.gameGuideTaskSettleConfig.IsFirstGetEquip = true;
			_gameGuideCofig.gameGuideTaskSettleConfig.IsFirstGetFood = true;
			_gameGuideCofig.gameGuideTaskSettleConfig.IsFirstInjured = true;
			_gameGuideCofig.gameGuideRandomEventConfig = new GameGuideRandomEventConfig();
			_gameGuideCofig.gameGuideRandomEventConfig.IsFirstNothing = true;
			_gameGuideCofig.gameGuideZombiesAttackConfig = new GameGuideZombiesAttackConfig();
			_gameGuideCofig.gameGuideZombiesAttackConfig.IsFirstZombiesAttack = true;
			_gameGuideCofig.gameGuideTaskTipConfig = new GameGuideTaskTipConfig();
			_gameGuideCofig.gameGuideTaskTipConfig.IsFirstRiskChange = true;
			_gameGuideCofig.gameGuideTaskTipConfig.IsFirstSelect = true;
			_gameGuideCofig.newGameConfig = new GameGuideNewGameConfig();
			_gameGuideCofig.newGameConfig.IsNewGame = true;
			_gameGuideCofig.gameGuideHappinessConfig = new GameGuideHappinessConfig();
			_gameGuideCofig.gameGuideHappinessConfig.IsFirstHappinessChange = true;

		}

		/// <summary>
		/// 保存本地配置
		/// </summary>
		private void SaveLocalConfig()
		{
			// The directory is created first because File.Create does not create missing folders;
			// File.Create overwrites any earlier file, and the check after closing only decides
			// whether to log.
			System.Runtime.Serialization.Formatters.Binary.
				BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			if (!System.IO.Directory.Exists(GetDirePath()))
			{
				System.IO.Directory.CreateDirectory(GetDirePath());
			}
			System.IO.FileStream file = System.IO.File.Create(GetLocalBaseFilePath());
			bf.Serialize(file, _localBaseData);
			file.Close();
			if (System.IO.File.Exists(GetLocalBaseFilePath()))
			{
				Utils.DebugMessage("数据保存成功！");
			}
		}

		/// <summary>
		/// 读取引导配置
		/// </summary>
		public void ReadGameGuideConfig(int index)
		{
			// When the slot file is missing, the current flags are kept. A deserialization error
			// is not caught here and reaches the caller, but the finally block still closes the
			// file.
			if (System.IO.File.Exists(GetGameGuidFilePath(index)))
			{
				System.Runtime.Serialization.Formatters.Binary.
					BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				System.IO.FileStream file = System.IO.File.Open(GetGameGuidFilePath(index), System.IO.FileMode.Open);
				try
				{
					_gameGuideCofig = (GameGuideConfig)bf.Deserialize(file);
				}
				finally
				{
					file.Close();
				}
			}
			else
			{
				Utils.DebugMessage("本地配置文件不存在!");
			}
		}

		/// <summary>
		/// 保存引导配置
		/// </summary>
		public void SaveGameGuideConfig(int index)
		{
			// Each index writes its own file, so saved guide flags are kept apart per slot.
			System.Runtime.Serialization.Formatters.Binary.
				BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			if (!System.IO.Directory.Exists(GetDirePath()))
			{
				System.IO.Directory.CreateDirectory(GetDirePath());
			}
			System.IO.FileStream file = System.IO.File.Create(GetGameGuidFilePath(index));
			bf.Serialize(file, _gameGuideCofig);
			file.Close();
			if (System.IO.File.Exists(GetGameGuidFilePath(index)))
			{
				Utils.DebugMessage("数据保存成功！");
			}
		}

		// 文件保存路径
		private string GetDirePath()
		{
			// Both save paths are built from this folder; for example, index 2 gives
			// persistentDataPath + "/LocalConfig/GameGuide2.dat".
			return Application.persistentDataPath + "/LocalConfig";
		}

		private string GetLocalBaseFilePath()
		{
			return Application.persistentDataPath + "/LocalConfig/" + "LocalBaseConfig" + ".dat";
		}

		private string GetGameGuidFilePath(int index)
		{
			return Application.persistentDataPath + "/LocalConfig/" + "GameGuide" + index + ".dat";
		}

		/// <summary>
		/// Only the sound and guide switches are saved here; guide flags reach disk only through
		/// SaveGameGuideConfig.
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();
			SaveLocalConfig();
		}
	}
}

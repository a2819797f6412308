/*
 * Holds, in static fields, the choices made on the new-game and load screens until StartGame calls
 * GameManager.Init, which reads them. A new game builds a random lead player and stores the city
 * name, level and difficulty. Loading instead sets m_isLoadGame and m_LoadData. SaveGame fills
 * m_LoadData, or a fresh Save, from the running game and writes it to a slot.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CreateGameManager
{
    public static Player m_LeadPlayer;
    public static Equip selectedEquip;

    public static int m_CityLevel;

    public static string m_CityName = string.Empty;
    public static string m_CityDate = "2050年1月1日";

    public static int m_GameDifficulty;

    public static bool m_isLoadGame;
    public static int m_LoadGameIndex;
    public static Save m_LoadData;
    public CreateGameManager()
    {

    }

    //创建指定角色
    public static Player UICreateLeadPlayer()
    {
        // Assigned before RandomName runs, because RandomName reads m_LeadPlayer's sex.
        m_LeadPlayer = new Player();
        m_LeadPlayer.m_strName = RandomName();
        // Random.Range with ints excludes the upper bound, so sex is 0 or 1, class 0 to 3, and
        // each stat 10 to 299.
        m_LeadPlayer.m_Sex = (Player.PlayerSex)UnityEngine.Random.Range(0, 2);
        m_LeadPlayer.m_Class = (Player.PlayerClass)UnityEngine.Random.Range(0, 4);
        m_LeadPlayer.m_iLeader = UnityEngine.Random.Range(10, 300);
        m_LeadPlayer.m_iBuilder = UnityEngine.Random.Range(10, 300);
        m_LeadPlayer.m_iAttack = UnityEngine.Random.Range(10, 300);
        m_LeadPlayer.m_iScientist = UnityEngine.Random.Range(10, 300);
        m_LeadPlayer.m_iScavenger = UnityEngine.Random.Range(10, 300);
        RandomPlayerImage(m_LeadPlayer);
        
        // Clears any earlier LoadGame choice so that Init builds a new game.
        m_isLoadGame = false;

        return m_LeadPlayer;
    }


    //ui选择装备
    public static void UISetLeadPlayerEquip(int equipID)
    {
        selectedEquip = null;
        selectedEquip = GameManager.GetEquipManager().CreateEquipByTemplateID(equipID);
    }

    //选择性别、职业改变图片
    public static void UISetLeadPlayerClass(Player.PlayerSex sex, Player.PlayerClass playerClass)
    {
        m_LeadPlayer.m_Sex = sex;
        m_LeadPlayer.m_Class = playerClass;
        RandomPlayerImage(m_LeadPlayer);
    }

    //随机选择角色的图片
    public static void RandomPlayerImage(Player player)
    {
        player.RandomPlayerImage();
    }

    //按规则随机名字
    public static string RandomName()
    {
        return ConfigManager.Instance.GetRandomName(m_LeadPlayer.m_Sex == Player.PlayerSex.PlayerSex_Male);
    }

    //随机城市名
    public static string RandomCityName()
    {
        return ConfigManager.Instance.GetRandomCityName();
    }


    //存储ui传来的数据
    public static void SetCityAttribute(string strName,int cityLevel,int GameDifficulty)
    {
        m_CityName = strName;
        m_CityLevel = cityLevel;
        m_GameDifficulty = GameDifficulty;
    }

    //继续游戏
    public static void LoadGame(int GameIndex)
    {
        m_isLoadGame = true;
        m_LoadData = Save.LoadGame(GameIndex);
    }
    //添加存档
    public static void SaveGame(int index)
    {
        // Init sets m_LoadData to null once a game starts, so the first save of a session creates
        // a new Save. GameManager.Save clears and refills it before it is written to the slot.
        if(null == m_LoadData)
        {
            m_LoadData = new Save();
        }
        GameManager.GetGameManager().Save(m_LoadData);
        Save.SaveGame(m_LoadData,index);
    }

    public static void StartGame()
    {        
        GameManager.GetGameManager().Init();
    }
}

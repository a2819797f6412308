using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 配置管理：表从Resources/Config下的json读入，只读一次（静态），所有实例共用
/// </summary>
public partial class ConfigManager
{
    private static ConfigManager m_Instance;
    public static ConfigManager Instance
    {
        get
        {
            if (m_Instance == null)
                m_Instance = new ConfigManager();
            return m_Instance;
        }
    }

    private static GameTextConfig m_GameTextConfig;
    private static GameUIPageNameTextConfig m_GameUIPageNameTextConfig;

    /// <summary> 游戏文字（键见GameText） </summary>
    public GameTextConfig GameTextConfig
    {
        get
        {
            if (m_GameTextConfig == null)
                m_GameTextConfig = LoadTextConfig("GameText");
            return m_GameTextConfig;
        }
    }

    /// <summary> 界面标题，tag为UIPage的名字 </summary>
    public string GetGameUIPageNameText(string tag)
    {
        if (m_GameUIPageNameTextConfig == null)
        {
            m_GameUIPageNameTextConfig = LoadConfig<GameUIPageNameTextConfig, GameUIPageNameTextItem>(LoadTable<GameUIPageNameTextItem>("GameUIPageNameText"), (c, item) => c.AddItem(item));
        }
        foreach (GameUIPageNameTextItem item in m_GameUIPageNameTextConfig.DataList)
        {
            if (item.tag == tag)
                return item.txt;
        }
        return string.Empty;
    }

    private static List<string> m_GamePlotTexts;
    private static List<GameGuideTextItem> m_GameGuideTexts;

    /// <summary> 开场剧情的四段文字 </summary>
    public List<string> GetGamePlotTexts()
    {
        if (m_GamePlotTexts == null)
            m_GamePlotTexts = new List<string>(LoadTable<string>("GamePlotText"));
        return m_GamePlotTexts;
    }

    /// <summary> 引导文字：type为GuideType的值，取前amount行，返回新的列表（调用者会改写） </summary>
    public List<string> GetGameGuideTextTag(int type, string tag, int amount)
    {
        if (m_GameGuideTexts == null)
            m_GameGuideTexts = new List<GameGuideTextItem>(LoadTable<GameGuideTextItem>("GameGuideText"));
        GameGuideTextItem item = m_GameGuideTexts.Find(i => i.type == type && i.tag == tag);
        return item.lines.GetRange(0, amount);
    }

    private static GameSettleTextConfig m_GameSettleTextConfig;
    private static InformationConfig m_InformationConfig;
    private static GameTextConfig m_SaveOrLoadTextConfig;
    private static GameTextConfig m_PopWindowMessageConfig;

    /// <summary> 游戏文字，没有时为空字符串 </summary>
    public string GetGameTextByStringTag(string tag)
    {
        return GameText.GetTextByType(tag);
    }

    /// <summary> 存档读档页面的文字，tag为LoadSaveType的名字 </summary>
    public string GetGameSaveOrLoadText(string tag)
    {
        return GetText(ref m_SaveOrLoadTextConfig, "SaveOrLoadText", tag);
    }

    /// <summary> 弹窗文字，tag为PopMessageDataType的名字 </summary>
    public string GetGamePopWindowMessageText(string tag)
    {
        return GetText(ref m_PopWindowMessageConfig, "PopWindowMessage", tag);
    }

    /// <summary> 文字表name中tag对应的文字（表在第一次用到时读入），没有时为空字符串 </summary>
    private static string GetText(ref GameTextConfig config, string name, string tag)
    {
        if (config == null)
            config = LoadTextConfig(name);
        GameTextItem item = config.GetItemById(tag);
        return item == null ? string.Empty : item.txt;
    }

    private static GameTextConfig LoadTextConfig(string name)
    {
        return LoadConfig<GameTextConfig, GameTextItem>(LoadTable<GameTextItem>(name), (c, item) => c.AddItem(item));
    }

    /// <summary> 用表中的行填一个新的ScriptableObject配置 </summary>
    private static TConfig LoadConfig<TConfig, TItem>(TItem[] items, System.Action<TConfig, TItem> addItem) where TConfig : ScriptableObject
    {
        TConfig config = ScriptableObject.CreateInstance<TConfig>();
        foreach (TItem item in items)
            addItem(config, item);
        return config;
    }

    private GameSettleTextConfig GameSettleTextConfig
    {
        get
        {
            if (m_GameSettleTextConfig == null)
            {
                m_GameSettleTextConfig = LoadConfig<GameSettleTextConfig, GameSettleTextItem>(LoadTable<GameSettleTextItem>("GameSettleText"), (c, item) => c.AddItem(item));
            }
            return m_GameSettleTextConfig;
        }
    }

    private List<GameSettleTextItem> GetGameSettleItems(string tag)
    {
        return GameSettleTextConfig.DataList.FindAll(item => item.tag == tag);
    }

    /// <summary> 结局名称，name为GameOverType的名字 </summary>
    public string GetGameSettleTitle(string name)
    {
        List<GameSettleTextItem> items = GetGameSettleItems(name);
        return items.Count > 0 ? items[0].title : string.Empty;
    }

    /// <summary> 结局页面的文字，key为序号或GameOverType的名字 </summary>
    public string GetGameOverTexts(string key)
    {
        List<GameSettleTextItem> items = GetGameSettleItems(key);
        return items.Count > 0 ? items[0].txt : string.Empty;
    }

    /// <summary> 结算页面各项的标题（按顺序） </summary>
    public List<string> GetGameSettleTextTag()
    {
        return GetGameSettleItems("SettleText").ConvertAll(item => item.txt);
    }

    /// <summary> 结算页面各类建筑的名称（按顺序） </summary>
    public List<string> GetBuildingAmountItem()
    {
        return GetGameSettleItems("BuildingAmount").ConvertAll(item => item.txt);
    }

    private InformationConfig InformationConfig
    {
        get
        {
            if (m_InformationConfig == null)
            {
                m_InformationConfig = LoadConfig<InformationConfig, InformationItem>(LoadTable<InformationItem>("Information"), (c, item) => c.AddItem(item));
            }
            return m_InformationConfig;
        }
    }

    /// <summary> 信息面板段落的标题 </summary>
    public string GetGameInfomationTitleByTag(string tag)
    {
        InformationItem item = InformationConfig.DataList.Find(i => i.tag == tag);
        return item == null ? string.Empty : item.title;
    }

    /// <summary> 信息面板一个分页的段落（按表中顺序）：段落标签 -> 各行模板 </summary>
    public Dictionary<string, List<string>> GetGameInformationDocByPageID(int pageID)
    {
        Dictionary<string, List<string>> dic = new Dictionary<string, List<string>>();
        foreach (InformationItem item in InformationConfig.DataList)
        {
            if (item.page == pageID)
                dic.Add(item.tag, new List<string>(item.lines));
        }
        return dic;
    }

    /// <summary> 信息面板的选项文字 </summary>
    public List<string> GetInformationOpitions(int id)
    {
        return InformationConfig.GetItemById(id).lines;
    }

    /// <summary> 读取Resources/Config/name.json：一个行的数组 </summary>
    private static T[] LoadTable<T>(string name)
    {
        TextAsset asset = Resources.Load<TextAsset>("Config/" + name);
        return JsonMapper.ToObject<T[]>(asset.text);
    }
}

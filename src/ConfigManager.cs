/*
 * Reads JSON tables from Resources/Config the first time each is needed and keeps them in static
 * fields, so every ConfigManager instance, including the lazily made Instance, shares one copy.
 * Plain tables become lists or arrays. Id tables become IdConfig lookups. Text tables are poured
 * row by row into new ScriptableObject configs through LoadConfig. Lookups are linear scans that
 * take the first match, and most string lookups give an empty string when nothing matches. Random
 * picks use UnityEngine.Random; GetRandomBuild weights each row by its chance.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 建筑模板。menu 为占领后可执行的任务模板 id, subBuildId 为可改建成的建筑类型,
/// chance 为随机生成地图时的权重(0 不随机出现)
/// </summary>
[Serializable]
public class BuildItem
{
    /// <summary>
    /// Compared with the integer value of MapSquare.MapSquareType by both build lookups below.
    /// </summary>
    public int type;
    /// <summary>
    /// Together with high, matched exactly by GetBuildBySizeAndType.
    /// </summary>
    public int wide;
    public int high;
    public int itemDropId;
    public int food;
    public int live;
    public string name;
    public string doc;
    public List<int> menu = new List<int>();
    public List<int> subBuildId = new List<int>();
    /// <summary>
    /// Summed with all other rows' chance in GetRandomBuild; see the worked example there.
    /// </summary>
    public int chance;
}

/// <summary>
/// 任务模板
/// </summary>
[Serializable]
public class BuildMenuItem
{
    public int id;
    public string name;
    public string doc;
    public string executeDoc;
    public string dissatisfyDoc;
}

/// <summary>
/// 建筑初始资源, 每项从列表中随机取一个
/// </summary>
public class BuildDropItem
{
    public int id;
    public List<int> survivor = new List<int>();
    public List<int> Zombies = new List<int>();
    public List<int> foods = new List<int>();
    public List<int> equips = new List<int>();
}

/// <summary>
/// 装备模板。point 为 Equip.Equip_Position, attribute 为 (属性,值) 对, cost 为 0 的是宠物, chance 为随机权重
/// </summary>
[Serializable]
public class equipsItem
{
    public int id;
    public string name;
    public string icon;
    public string image;
    public int point;
    public List<int> attribute = new List<int>();
    public int cost;
    public int chance;
    public int type;
}

public class PopTipMessageItem
{
    public int id;
    public string txt;
}

public class NameTable
{
    public List<string> male = new List<string>();
    public List<string> female = new List<string>();
}

/// <summary>
/// 按 id 查找的配置表
/// </summary>
public class IdConfig<T>
{
    /// <summary>
    /// Holds every row in table order; callers also read it directly, as GetDogs does.
    /// </summary>
    public List<T> DataList = new List<T>();
    Func<T, int> m_GetId;

    /// <summary>
    /// Rows are copied into DataList; getId extracts the key that GetItemById compares.
    /// </summary>
    public IdConfig(IEnumerable<T> items, Func<T, int> getId)
    {
        DataList.AddRange(items);
        m_GetId = getId;
    }

    public T GetItemById(int id)
    {
        // With duplicate ids the first row in table order wins; with no match List.Find gives
        // default(T), which is null for the row classes here.
        return DataList.Find(i => m_GetId(i) == id);
    }
}

/// <summary>
/// 配置管理：表从Resources/Config下的json读入，只读一次（静态），所有实例共用:
/// 游戏数据表 (建筑、任务、装备、分支文本、名字) 与文字表
/// </summary>
public class ConfigManager
{
    private static ConfigManager m_Instance;
    public static ConfigManager Instance
    {
        get
        {
            // Only the instance is lazy; the tables live in static fields, so a separately
            // constructed ConfigManager sees the same data.
            if (m_Instance == null)
                m_Instance = new ConfigManager();
            return m_Instance;
        }
    }

    /// <summary>
    /// Each static cache stays null until its first lookup loads it.
    /// </summary>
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
        // First row whose tag matches wins; an unknown tag gives an empty string.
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
        // The type and tag pair must exist and have at least amount lines; GetRange copies those
        // lines into a new list.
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
        // Passing the cache by ref lets one helper load and fill whichever static field the caller
        // names.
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
        // A fresh ScriptableObject is created on each load, and rows are added in table order.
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
        // Several rows can share one tag; FindAll keeps their table order, which the ordered lists
        // below rely on.
        return GameSettleTextConfig.DataList.FindAll(item => item.tag == tag);
    }

    /// <summary> 结局名称，name为GameOverType的名字 </summary>
    public string GetGameSettleTitle(string name)
    {
        List<GameSettleTextItem> items = GetGameSettleItems(name);
        // Only the first row of a tag supplies the title; a missing tag gives an empty string.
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
        // Each row tagged SettleText adds one title, in table order.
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
            // Dictionary.Add throws if two rows on the same page share a tag; lines are copied so
            // callers can change them without touching the cache.
            if (item.page == pageID)
                dic.Add(item.tag, new List<string>(item.lines));
        }
        return dic;
    }

    /// <summary> 信息面板的选项文字 </summary>
    public List<string> GetInformationOpitions(int id)
    {
        // Returns the stored lines list itself, not a copy.
        return InformationConfig.GetItemById(id).lines;
    }

    /// <summary> 读取Resources/Config/name.json：一个行的数组 </summary>
    private static T[] LoadTable<T>(string name)
    {
        // The name is looked up under Config/ in Resources, and its text must be a JSON array of
        // rows.
        TextAsset asset = Resources.Load<TextAsset>("Config/" + name);
        return JsonMapper.ToObject<T[]>(asset.text);
    }

    private static List<BuildItem> m_listBuild;
    private static IdConfig<BuildMenuItem> m_BuildMenuConfig;
    private static IdConfig<BuildDropItem> m_BuildDropConfig;
    private static IdConfig<equipsItem> m_EquipsConfig;
    private static Dictionary<int, ShowTextConfig> m_dicBranchText;
    private static NameTable m_NameTable;
    private static string[] m_CityNames;
    private static PopTipMessageItem[] m_PopTipMessages;

    private List<BuildItem> Builds
    {
        get
        {
            if (m_listBuild == null)
                m_listBuild = new List<BuildItem>(LoadTable<BuildItem>("Build"));
            return m_listBuild;
        }
    }

    public IdConfig<BuildMenuItem> BuildMenuConfig
    {
        // Each id table passes its own static field by ref and keys rows by their id.
        get { return LoadIdConfig(ref m_BuildMenuConfig, "BuildMenu", i => i.id); }
    }

    public IdConfig<BuildDropItem> BuildDropCfg
    {
        get { return LoadIdConfig(ref m_BuildDropConfig, "BuildDrop", i => i.id); }
    }

    public IdConfig<equipsItem> EquipsConfig
    {
        get { return LoadIdConfig(ref m_EquipsConfig, "Equips", i => i.id); }
    }

    //第一次用到时读入
    private static IdConfig<T> LoadIdConfig<T>(ref IdConfig<T> config, string name, Func<T, int> getId)
    {
        if (config == null)
            config = new IdConfig<T>(LoadTable<T>(name), getId);
        return config;
    }

    public BuildItem GetBuildByType(MapSquare.MapSquareType type)
    {
        // Returns the first row of that type whatever its size; use GetBuildBySizeAndType when
        // size matters.
        return Builds.Find(b => b.type == (int)type);
    }

    public BuildItem GetBuildBySizeAndType(int wide, int high, MapSquare.MapSquareType type)
    {
        return Builds.Find(b => b.type == (int)type && b.wide == wide && b.high == high);
    }

    //按 chance 权重随机
    public BuildItem GetRandomBuild()
    {
        // With chances 3, 0, 5 the total is 8 and r falls in 0..7. For r = 4: 4 < 3 fails and r
        // becomes 1; 1 < 0 fails; 1 < 5 picks the third row. Rows with chance 0 are never picked.
        int total = 0;
        foreach (BuildItem b in Builds)
            total += b.chance;
        int r = UnityEngine.Random.Range(0, total);
        foreach (BuildItem b in Builds)
        {
            if (r < b.chance)
                return b;
            r -= b.chance;
        }
        // Reached only when no row passes r < chance, for example an empty table or all weights
        // zero.
        return null;
    }

    public List<equipsItem> GetDogs()
    {
        // Pets are the equipment rows whose type equals EquipType.Pet.
        return EquipsConfig.DataList.FindAll(e => e.type == (int)EquipManager.EquipType.Pet);
    }

    /// <summary> 结果文本: contentID 为任务类型或剧情 id, branchID 为分支; 没有时为 null </summary>
    public ShowTextItem GetBranchShowText(int contentID, int branchID)
    {
        if (m_dicBranchText == null)
        {
            m_dicBranchText = new Dictionary<int, ShowTextConfig>();
            TextAsset asset = Resources.Load<TextAsset>("Config/BranchText");
            // The file is one JSON object: each key is a contentID written as a decimal string,
            // mapped to that content's array of branch rows.
            Dictionary<string, ShowTextItem[]> table = JsonMapper.ToObject<Dictionary<string, ShowTextItem[]>>(asset.text);
            foreach (KeyValuePair<string, ShowTextItem[]> pair in table)
            {
                // int.Parse throws on a key that isn't a number; assigning through the indexer
                // lets a later key with the same value replace an earlier one.
                m_dicBranchText[int.Parse(pair.Key)] = LoadConfig<ShowTextConfig, ShowTextItem>(pair.Value, (c, item) => c.AddItem(item));
            }
        }
        ShowTextConfig cfg;
        if (!m_dicBranchText.TryGetValue(contentID, out cfg))
            return null;
        return cfg.GetItemById(branchID);
    }

    private NameTable Names
    {
        get
        {
            if (m_NameTable == null)
                m_NameTable = JsonMapper.ToObject<NameTable>(Resources.Load<TextAsset>("Config/Names").text);
            return m_NameTable;
        }
    }

    public string GetRandomName(bool isMale)
    {
        return Tools.RandomListItem(isMale ? Names.male : Names.female);
    }

    public string GetRandomCityName()
    {
        if (m_CityNames == null)
            m_CityNames = LoadTable<string>("CityNames");
        // The integer Range excludes its upper bound, so the index is always 0..Length-1.
        return m_CityNames[UnityEngine.Random.Range(0, m_CityNames.Length)];
    }

    /// <summary> 提示消息, 参数填入 {0},{1}... </summary>
    public string GetGamePopTipMessageText(int id, params string[] args)
    {
        if (m_PopTipMessages == null)
            m_PopTipMessages = LoadTable<PopTipMessageItem>("PopTipMessage");
        foreach (PopTipMessageItem item in m_PopTipMessages)
        {
            if (item.id == id)
                return string.Format(item.txt, args);
        }
        return string.Empty;
    }
}

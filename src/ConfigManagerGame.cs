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
    public int type;
    public int wide;
    public int high;
    public int itemDropId;
    public int food;
    public int live;
    public string name;
    public string doc;
    public List<int> menu = new List<int>();
    public List<int> subBuildId = new List<int>();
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
    public List<T> DataList = new List<T>();
    Func<T, int> m_GetId;

    public IdConfig(IEnumerable<T> items, Func<T, int> getId)
    {
        DataList.AddRange(items);
        m_GetId = getId;
    }

    public T GetItemById(int id)
    {
        return DataList.Find(i => m_GetId(i) == id);
    }
}

/// <summary>
/// 配置管理: 游戏数据表 (建筑、任务、装备、分支文本、名字)
/// </summary>
public partial class ConfigManager
{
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
        return Builds.Find(b => b.type == (int)type);
    }

    public BuildItem GetBuildBySizeAndType(int wide, int high, MapSquare.MapSquareType type)
    {
        return Builds.Find(b => b.type == (int)type && b.wide == wide && b.high == high);
    }

    //按 chance 权重随机
    public BuildItem GetRandomBuild()
    {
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
        return null;
    }

    public List<equipsItem> GetDogs()
    {
        return EquipsConfig.DataList.FindAll(e => e.type == (int)EquipManager.EquipType.Pet);
    }

    /// <summary> 结果文本: contentID 为任务类型或剧情 id, branchID 为分支; 没有时为 null </summary>
    public ShowTextItem GetBranchShowText(int contentID, int branchID)
    {
        if (m_dicBranchText == null)
        {
            m_dicBranchText = new Dictionary<int, ShowTextConfig>();
            TextAsset asset = Resources.Load<TextAsset>("Config/BranchText");
            Dictionary<string, ShowTextItem[]> table = JsonMapper.ToObject<Dictionary<string, ShowTextItem[]>>(asset.text);
            foreach (KeyValuePair<string, ShowTextItem[]> pair in table)
            {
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

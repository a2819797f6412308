/// <summary>
/// 文字配置表的行（由ConfigManager从Resources/Config下的表读入）
/// </summary>
public class GameTextItem
{
    public string id;
    public string txt;
}

/// <summary> 界面名：tag为UIPage的名字 </summary>
public class GameUIPageNameTextItem
{
    public int id;
    public string tag;
    public string txt;
}

/// <summary> 结局与结算文字：tag为结局名（title为结局名称，txt为结局文字）、结局页面的序号、"SettleText"或"BuildingAmount" </summary>
public class GameSettleTextItem
{
    public int id;
    public string tag;
    public string title;
    public string txt;
}

/// <summary> 信息面板的一段：page为分页（0..5，-1为选项），tag为段落标签，title为段落标题，lines为各行模板 </summary>
public class InformationItem
{
    public int id;
    public int page;
    public string tag;
    public string title;
    /// <summary>
    /// Starts empty, so an item read without lines still yields an empty list.
    /// </summary>
    public System.Collections.Generic.List<string> lines = new System.Collections.Generic.List<string>();
}

public class NameTextItem
{
    public int id;
}

/// <summary>
/// Plot.DisposeResultForm looks this up by plot id and branch id; when none is found, Plot builds
/// one filling only title and content.
/// </summary>
public class ShowTextItem
{
    public int id;
    public string title;
    public string content;
}

public class ZombieAttackTextItem
{
    public string id;
}

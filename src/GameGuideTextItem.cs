/*
 * Defines one row of the guide text table, found by its type and tag together.
 */
using System.Collections.Generic;

/// <summary> 引导文字：type为GuideType的值，tag为UIGameConfig.ShowGameGuide的标签，lines为各行 </summary>
public class GameGuideTextItem
{
    public int type;
    public string tag;
    public List<string> lines = new List<string>();
}

/*
 * Lines of a guide tip, joined with newlines by GameGuide.ShowPage.
 */
using System.Collections.Generic;

namespace GameUI
{
    /// <summary>
    /// 引导提示的文本
    /// </summary>
    public class GameGuideData : DataBase
    {
        public List<string> ShowText;
    }
}

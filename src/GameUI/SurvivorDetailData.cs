/*
 * Holds the open-page payloads and mode flags for the survivor detail and survivor information
 * pages, plus the list data those pages show. SurvivorDetailData switches the detail page between
 * the survivor list and the equip list, and can carry a player and a callback for refreshing
 * survivors. SurvivorInformationData pairs a player with the way the information page was opened.
 */
using System.Collections.Generic;

namespace GameUI
{
    /// <summary>
    /// 幸存者详情页面的两种模式：幸存者列表、装备列表
    /// </summary>
    public enum DataType
    {
        SURVIVOR,
        EQUIP,
    }

    /// <summary>
    /// 装备的穿戴与卸下
    /// </summary>
    public enum EquipChange
    {
        GETUP,
        GETDOWN,
    }

    /// <summary>
    /// 幸存者信息页面的打开方式
    /// </summary>
    public enum PageType
    {
        NONE,
        FORDETAIL,
    }

    /// <summary>
    /// 打开幸存者详情页面的数据
    /// </summary>
    public class SurvivorDetailData : DataBase
    {
        public DataType DataType;
        public Player Player;
        public bool IsDirectClose;
        public System.Action RefreshSurvivorsCallBack;

        /// <summary>
        /// player defaults to null, so a detail page opened with only a mode carries no player.
        /// </summary>
        public SurvivorDetailData(DataType dataType, Player player = null)
        {
            DataType = dataType;
            Player = player;
        }
    }

    /// <summary>
    /// 打开幸存者信息页面的数据
    /// </summary>
    public class SurvivorInformationData : DataBase
    {
        public Player Player;
        public PageType PageType;

        public SurvivorInformationData(Player player, PageType pageType = PageType.NONE)
        {
            Player = player;
            PageType = pageType;
        }
    }

    /// <summary>
    /// 幸存者列表的数据
    /// </summary>
    public class SurvivorData
    {
        public List<Player> players;
    }

    /// <summary>
    /// 装备列表的数据
    /// </summary>
    public class EquipData
    {
        public List<Equip> equips;
        public Player Player;
    }
}

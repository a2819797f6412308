/*
 * Map panel on the main page. ShowPage lays out one button per square from
 * MapSquareManager.TotalBuilds, reusing rows and hiding extra ones. Refresh redraws each square's
 * name, state, current task, clickability and resource icons. Through MapEventManager, a passing
 * day or any square change redraws all squares, a notice event toggles the marker on the square at
 * those coordinates, and the icon event flips icon display. Clicking a square opens the task page
 * with its coordinates.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameUI
{
    /// <summary>
    /// 地图：每个区域一个按钮，显示区域名、状态与进行中的任务，点击打开该区域的任务界面；
    /// 随MapEventManager的地图事件刷新
    /// </summary>
    public class MapView : UIBehaviour
    {
        /// <summary>
        /// One row per square: the square it shows, its map coordinates, and the widgets cloned
        /// from the template.
        /// </summary>
        class SquareItem
        {
            public MapSquare square;
            public int posX, posY;
            public Button btnSelect;
            public Text txtName, txtState, txtTask;
            public GameObject goNotice;
            public GameObject goSurvivor, goFood, goZombies;
        }

        /// <summary>
        /// 带坐标的地图事件：都只刷新地图
        /// </summary>
        static readonly EventId[] squareEvents = new EventId[] { EventId.SetTask, EventId.CancelTask, EventId.MoveFocus,
            EventId.Detected, EventId.Recover, EventId.ReBuild, EventId.UpdateResources, EventId.LossArea };

        Transform transContent;
        GameObject goTemp;
        List<SquareItem> listItem = new List<SquareItem>();
        /// <summary>
        /// Number of rows in use since the last ShowPage. Rows from this index on are hidden and
        /// skipped by Refresh and SetNotice.
        /// </summary>
        int squareCount;
        bool isShowIcon;    //搜索：显示已侦察区域的幸存者、食物、僵尸图标

        #region 重写方法
        protected override void BindGameObject()
        {
            base.BindGameObject();
            transContent = Bind<Transform>(iu, "Content");
            goTemp = Bind<Transform>(iu, "Temp").gameObject;
        }

        protected override void AddEventListeners()
        {
            base.AddEventListeners();
            // OnDayPass calls Refresh directly, which redraws the existing rows without rebuilding
            // them from the manager's square list.
            MapEventManager.Instance.AddListener(EventId.OnDayPass, Refresh);
            MapEventManager.Instance.AddListener(EventId.MapIconShowStateChange, IconShowStateChange);
            foreach (EventId id in squareEvents)
            {
                MapEventManager.Instance.AddListener<int, int>(id, SquareChange);
            }
            MapEventManager.Instance.AddListener<int, int>(EventId.ShowSquareNotice, ShowSquareNotice);
            MapEventManager.Instance.AddListener<int, int>(EventId.HideSquareNotice, HideSquareNotice);
        }

        protected override void RemoveEventListeners()
        {
            base.RemoveEventListeners();
            MapEventManager.Instance.RemoveListener(EventId.OnDayPass, Refresh);
            MapEventManager.Instance.RemoveListener(EventId.MapIconShowStateChange, IconShowStateChange);
            foreach (EventId id in squareEvents)
            {
                MapEventManager.Instance.RemoveListener<int, int>(id, SquareChange);
            }
            MapEventManager.Instance.RemoveListener<int, int>(EventId.ShowSquareNotice, ShowSquareNotice);
            MapEventManager.Instance.RemoveListener<int, int>(EventId.HideSquareNotice, HideSquareNotice);
        }
        #endregion

        #region 显示
        /// <summary>
        /// 按当前地图重建区域按钮（按钮复用，多余的隐藏）
        /// </summary>
        public override void ShowPage(DataBase data = null)
        {
            MapSquareManager manager = GameManager.GetMapSquareManager();
            List<MapSquare> squares = manager.TotalBuilds;
            squareCount = squares.Count;
            // Runs to the larger of the row count and the square count: with 5 rows and 3 squares,
            // rows 3 and 4 are hidden; with 2 rows and 4 squares, rows 2 and 3 are created.
            for (int i = 0; i < listItem.Count || i < squareCount; i++)
            {
                if (i >= squareCount)
                {
                    listItem[i].btnSelect.gameObject.SetActive(false);
                    continue;
                }
                if (i >= listItem.Count)
                {
                    listItem.Add(CreateItem());
                }
                SquareItem item = listItem[i];
                item.square = squares[i];
                // Coordinates are cached on the row so notice events and clicks can match squares
                // without asking the manager again.
                manager.GetSquaresPos(item.square, out item.posX, out item.posY);
                item.btnSelect.gameObject.name = "Square_" + item.posX + "_" + item.posY;
                item.btnSelect.gameObject.SetActive(true);
                // Notice markers are cleared on every rebuild, since a row may now show a
                // different square.
                item.goNotice.SetActive(false);
            }
            Refresh();
        }

        SquareItem CreateItem()
        {
            SquareItem item = new SquareItem();
            Transform trans = Utils.CreatNewGameObject(goTemp, transContent);
            item.btnSelect = Bind<Button>(trans);
            item.txtName = Bind<Text>(trans, "TxtName");
            item.txtState = Bind<Text>(trans, "TxtState");
            item.txtTask = Bind<Text>(trans, "TxtTask");
            item.goNotice = BindIcon(trans, "ImgNotice", "Map_Notice");
            item.goSurvivor = BindIcon(trans, "Icons/ImgSurvivor", "Map_Survivor");
            item.goFood = BindIcon(trans, "Icons/ImgFood", "Map_Food");
            item.goZombies = BindIcon(trans, "Icons/ImgZombies", "Map_Zombies");
            // The listener captures this row object, so a reused row passes whichever square it
            // was last given.
            item.btnSelect.onClick.AddListener(delegate { SquareClick(item); });
            item.btnSelect.onClick.AddListener(ButtonClickAudio);
            return item;
        }

        GameObject BindIcon(Transform parent, string path, string sprite)
        {
            Image img = Bind<Image>(parent, path);
            img.sprite = LoadAtlasSprite(LoadSpriteType.OTHER, sprite);
            return img.gameObject;
        }

        /// <summary>
        /// 刷新每个区域：名称、状态、任务、能否点击、图标
        /// </summary>
        void Refresh()
        {
            // 已销毁的地图不再响应地图事件
            if (this == null)
                return;
            // Only rows below squareCount are touched, so Refresh changes nothing before the first
            // ShowPage.
            MapSquareManager manager = GameManager.GetMapSquareManager();
            for (int i = 0; i < squareCount; i++)
            {
                SquareItem item = listItem[i];
                MapSquare square = item.square;
                item.txtName.text = square.m_TemplateData.name;
                item.txtState.text = GetStateText(square.m_state);
                item.txtTask.gameObject.SetActive(square.m_currentMission != null);
                if (square.m_currentMission != null)
                {
                    item.txtTask.text = square.m_currentMission.m_MissionTemplate.name;
                }
                // Clickability is asked of the manager by coordinates on each refresh and is not
                // stored on the row.
                item.btnSelect.interactable = manager.CanClick(item.posX, item.posY);
                // Icons appear only while icon display is on and the square is not in the NoSpy
                // state, and each icon also needs a count above zero. For example, 0 survivors and
                // 3 zombies shows only the zombie icon.
                bool showIcon = isShowIcon && square.m_state != MapSquare.MapSquareState.MapSquareState_NoSpy;
                item.goSurvivor.SetActive(showIcon && square.m_iNumSurvivor > 0);
                item.goFood.SetActive(showIcon && square.m_iNumFoods > 0);
                item.goZombies.SetActive(showIcon && square.m_iNumZombies > 0);
            }
        }

        string GetStateText(MapSquare.MapSquareState state)
        {
            switch (state)
            {
                case MapSquare.MapSquareState.MapSquareState_Spy:
                    return "已侦察";
                case MapSquare.MapSquareState.MapSquareState_Have:
                    return "已占领";
                // Any state other than the two listed, including NoSpy, falls back to this third
                // text.
                default:
                    return "未侦察";
            }
        }
        #endregion

        #region 事件
        void SquareChange(int posX, int posY)
        {
            Refresh();
        }

        void IconShowStateChange()
        {
            // Each event flips the display, since no value is passed in: two events bring back the
            // original state.
            isShowIcon = !isShowIcon;
            Refresh();
        }

        void ShowSquareNotice(int posX, int posY)
        {
            SetNotice(posX, posY, true);
        }

        void HideSquareNotice(int posX, int posY)
        {
            SetNotice(posX, posY, false);
        }

        void SetNotice(int posX, int posY, bool active)
        {
            // Every row in use at the given coordinates is updated; coordinates with no row are
            // ignored.
            for (int i = 0; i < squareCount; i++)
            {
                if (listItem[i].posX == posX && listItem[i].posY == posY)
                {
                    listItem[i].goNotice.SetActive(active);
                }
            }
        }

        /// <summary>
        /// 任务界面显示在点击区域的另一侧
        /// </summary>
        void SquareClick(SquareItem item)
        {
            BuildClickData data = new BuildClickData();
            // isLeft is true for squares in the lower half of the Y range. With m_MaxMapSize 6,
            // posY 0 to 2 gives true and 3 to 5 false; with 5, integer division gives 2, so only
            // posY 0 and 1 are true.
            data.isLeft = item.posY < GameManager.GetMapSquareManager().m_MaxMapSize / 2;
            data.posX = item.posX;
            data.posY = item.posY;
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.Task, true, data);
        }
        #endregion
    }
}

/*
 * Draws one row of a selection list that shows either a survivor or a piece of equipment,
 * depending on which ShowPage overload is called. Both overloads clear the highlight, store the
 * item, fill in the name, show up to three of the five ability values and set a status tag image.
 * The survivor overload records DataType.SURVIVOR and the equipment overload records
 * DataType.EQUIP. A click on the select button reports back through the callback given to
 * ShowPage. The survivor callback receives this row, and the equipment callback receives this row
 * plus a put-on or take-off request. IsActive reports whether the row is between ShowPage and
 * HidePage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GameUI
{
    public class SurvivorTempDetail : UIBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        private Image imgNormalBG;
        private Image imgSelectBG;
        private Image imgEnterBG;
        private Text txtName;
        
        private Button btnSelect;
        private Button btnHigh;
        
        private Transform transSoldier;
        private Text txtSoldier;
        private Transform transScavenger;
        private Text txtScavenger;
        private Transform transScientist;
        private Text txtScientist;
        private Transform transBuilder;
        private Text txtBuilder;
        private Transform transLeader;
        private Text txtLeader;
        private Image imgTag;

        /// <summary>
        /// Set true by either ShowPage and false by HidePage. The IsActive setter ignores its
        /// value, so these are the only places it changes.
        /// </summary>
        private bool m_isActive = false;
        /// <summary>
        /// Decides which branch BtnSelectClick takes; any value other than SURVIVOR is handled as
        /// equipment.
        /// </summary>
        private DataType _dataType;
        public Player _player;
        private Action<SurvivorTempDetail> _selectPlayer;
        public Equip _equip;
        /// <summary>
        /// Survivor the equipment row is shown for. It may be null, which BtnSelectClick treats as
        /// a put-on request.
        /// </summary>
        private Player equipPlayer;
        /// <summary>
        /// Receives this row and GETUP or GETDOWN; its bool result is not read here.
        /// </summary>
        private Func<SurvivorTempDetail, EquipChange, bool> _addEquipCallBack;

        /// <summary>
        /// Light grey name colour while the row is selected. releaseColor is the near-black colour
        /// used when it is not selected.
        /// </summary>
        private Color selectColor = new Color(0.6509804f, 0.6509804f, 0.6509804f);
        private Color releaseColor = new Color(0.05882353f, 0.05882353f, 0.05882353f);

        public bool IsActive
        {
            get => m_isActive;
            private set { }
        }

        protected override void BindGameObject()
        {
            base.BindGameObject();
            var transPage = transform;
            imgNormalBG = Bind<Image>(transPage, "ImgNormalBG");
            imgEnterBG = Bind<Image>(transPage, "ImgHighBG");
            imgSelectBG = Bind<Image>(transPage, "ImgSelectBG");
            txtName = Bind<Text>(transPage, "TxtName");
            btnSelect = Bind<Button>(transPage, "BtnSelect");

            var transContent = Bind<Transform>(transPage, "Content");
            transBuilder = Bind<Transform>(transContent, "Builder");
            txtBuilder = Bind<Text>(transBuilder, "TxtAmount");
            transLeader = Bind<Transform>(transContent, "Leader");
            txtLeader = Bind<Text>(transLeader, "TxtAmount");
            transScavenger = Bind<Transform>(transContent, "Scavenger");
            txtScavenger = Bind<Text>(transScavenger, "TxtAmount");
            transScientist = Bind<Transform>(transContent, "Scientist");
            txtScientist = Bind<Text>(transScientist, "TxtAmount");
            transSoldier = Bind<Transform>(transContent, "Soldier");
            txtSoldier = Bind<Text>(transSoldier, "TxtAmount");
            // Button on the row object itself, separate from BtnSelect.
            btnHigh = GetComponent<Button>();
            imgTag = Bind<Image>(transPage, "ImgTag");
        }

        protected override void EventBind()
        {
            base.EventBind();
            // Listeners run in the order added, so the click sound plays after BtnSelectClick,
            // including when BtnSelectClick returns early.
            btnSelect.onClick.AddListener(BtnSelectClick);
           
            btnSelect.onClick.AddListener(ButtonClickAudio);
        }

        protected override void EventRemove()
        {
            base.EventRemove();
            // Clears both listeners added in EventBind, along with any others on the button.
            btnSelect.onClick.RemoveAllListeners();
        }

        protected override void AddEventListeners()
        {
            base.AddEventListeners();
        }

        protected override void RemoveEventListeners()
        {
            base.RemoveEventListeners();
        }

        /// <summary>
        /// In survivor mode the row marks itself selected and hands itself to _selectPlayer, which
        /// must have been set by an earlier survivor ShowPage. In equipment mode a click does
        /// nothing when equipPlayer cannot use the equipment.
        /// </summary>
        private void BtnSelectClick()
        {
            switch (_dataType)
            {
                case DataType.SURVIVOR:
                    imgSelectBG.enabled = true;
                    txtName.color = selectColor;
                    _selectPlayer(this);
                    break;
                default:
                    if (!_equip.CanUse(equipPlayer))
                    {
                        Utils.DebugMessage("装备不可以用");
                        return;
                    }

                    // If there is no current survivor or the item's user is not the current
                    // survivor, the click asks to put it on; otherwise it asks to take it off. The
                    // GETDOWN path calls the callback without the null check that the GETUP path has.
                    if (equipPlayer == null || _equip.m_UserId != equipPlayer.id)
                    {
                        Utils.DebugMessage("穿戴装备");
                        if (_addEquipCallBack!=null)
                        {
                            _addEquipCallBack(this,EquipChange.GETUP);
                        }
                    }
                    else
                    {
                        _addEquipCallBack(this,EquipChange.GETDOWN);
                    }

                    break;
            }
        }

        /// <summary>
        /// Turns the selection background off and restores releaseColor. ShowSelect is its inverse
        /// for rows selected without a click.
        /// </summary>
        public void ReleaseSelect()
        {
            imgSelectBG.enabled = false;
            if (!imgSelectBG.enabled)
            {
                txtName.color = releaseColor;
            }
        }

        public void ShowSelect()
        {
            imgSelectBG.enabled = true;
            txtName.color = selectColor;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
        }

        /// <summary>
        /// A null player leaves the row unchanged. A null selectPlayer keeps the callback from an
        /// earlier call, so a reused row can be refreshed without passing it again.
        /// </summary>
        public void ShowPage(Player player,Action<SurvivorTempDetail> selectPlayer)
        {
            if (player==null)
            {
                Utils.DebugMessage("数据为空");
                return;
            }

            if (selectPlayer!=null)
            {
                _selectPlayer = selectPlayer;
            }
            m_isActive = true;
            InitSurvivor(player);
        }

        private void InitSurvivor(Player player)
        {
            // ResetItem clears the selection and hover backgrounds so a reused row does not keep
            // the previous item's highlight.
            ResetItem();
            _player = player;
            _dataType = DataType.SURVIVOR;
            txtName.text = player.m_strName;
            ShowProp(player);
       
            btnSelect.interactable = true;
            LoadPlayerTag(_player.m_State);
        }

        /// <summary>
        /// Executing, injured and dead survivors get a tag sprite from the OTHER atlas; every other
        /// state hides the tag.
        /// </summary>
        private void LoadPlayerTag(Player.PlayerState state)
        {
            imgTag.enabled = true;
            switch (state)
            {
                case Player.PlayerState.PlayerState_Execute:
                    imgTag.sprite = LoadAtlasSprite(LoadSpriteType.OTHER, "Action");
                    break;
                case Player.PlayerState.PlayerState_Injured:
                    imgTag.sprite = LoadAtlasSprite(LoadSpriteType.OTHER, "Hurt");
                    break;
                case Player.PlayerState.PlayerState_Death:
                    imgTag.sprite = LoadAtlasSprite(LoadSpriteType.OTHER, "Died");
                    break;
                default:
                    imgTag.enabled = false;
                    break;
            }
        }

        /// <summary>
        /// Follows the same null rules as the survivor overload: a null equip leaves the row
        /// unchanged and a null callback keeps the previous one. player is stored even when null,
        /// replacing the previous equipPlayer.
        /// </summary>
        public void ShowPage(Equip equip,Func<SurvivorTempDetail, EquipChange, bool> addequipcallback,Player player=null)
        {
            if (equip==null)
            {
                Utils.DebugMessage("数据为空");
                return;
            }

            if (addequipcallback!=null)
            {
                _addEquipCallBack = addequipcallback;
            }

            m_isActive = true;
            equipPlayer = player;
            InitEquip(equip,player);
        }

        private void InitEquip(Equip equip,Player player)
        {
            ResetItem();
            _equip = equip;
            _dataType = DataType.EQUIP;
            txtName.text = _equip.m_TemplateData.name;
            ShowProp(equip);
            // The button is enabled only when the shown survivor can use the equipment, matching
            // the CanUse check in BtnSelectClick.
            if (!_equip.CanUse(player))
            {
                btnSelect.interactable = false;
            }
            else
            {
                btnSelect.interactable = true;
            }

            LoadEquipTag(player);
        }

        /// <summary>
        /// Unused equipment hides the tag. Used equipment shows a lock when the survivor cannot use
        /// it. Otherwise the tag shows whether the current user is this survivor or another one.
        /// </summary>
        private void LoadEquipTag(Player player)
        {
            if (_equip.bIsUsed)
            {
                imgTag.enabled = true;
                if (_equip.CanUse(player))
                {
                    if (player.id != _equip.m_UserId)
                    {
                        imgTag.sprite = LoadAtlasSprite(LoadSpriteType.OTHER, "Equiped_Other");
                    }
                    else
                    {
                        imgTag.sprite = LoadAtlasSprite(LoadSpriteType.OTHER, "Equiped_Self");
                    }
                }
                else
                {
                    imgTag.sprite = LoadAtlasSprite(LoadSpriteType.OTHER, "Lock");
                }
            }
            else
            {
                imgTag.enabled = false;
            }
          
        }
        
        /// <summary>
        /// Shows the survivor's three highest abilities. The five values are sorted descending, and
        /// OrderByDescending is stable, so ties keep the order Attack, Scavenger, Builder, Leader,
        /// Scientist. The loop returns after the third entry, and a value of zero or less leaves
        /// its row hidden. Moving each shown row to the last sibling leaves the rows ordered by
        /// value among their siblings. Example: Attack 40, Scavenger 0, Builder 25, Leader 25,
        /// Scientist 10 shows Soldier 4, Builder 2.5 and Leader 2.5, in that order.
        /// </summary>
        private void ShowProp(Player player)
        {
            // Every ability row is hidden first, so only rows this call turns on stay visible.
            ResetAbility();

            var dict = new Dictionary<string, int>
            {
                {"m_iAttack", player.GetAttack(true)},
                {"m_iScavenger", player.GetScavenger(true)},
                {"m_iBuilder", player.GetBuilder(true)},
                {"m_iLeader", player.GetLeader(true)},
                {"m_iScientist", player.GetScientist(true)},
            };
            var sorted = dict.OrderByDescending(o => o.Value)
                .ToDictionary(p => p.Key, o => o.Value);
            var cout = 0;
        
            foreach (var kv in sorted)
            {
                cout++;
                if (cout>3)
                {
                    return;
                }
                Utils.DebugMessage(kv.Key + " 名字对应的值 " + kv.Value);
                switch (kv.Key)
                {
                    case "m_iAttack":
                        if (kv.Value > 0)
                        {
                            transSoldier.SetAsLastSibling();
                            transSoldier.gameObject.SetActive(true);
                            txtSoldier.text = ((float)kv.Value/10).ToString();
                        }

                        break;
                    case "m_iScavenger":
                        if (kv.Value > 0)
                        {
                            transScavenger.SetAsLastSibling();
                            transScavenger.gameObject.SetActive(true);
                            txtScavenger.text = ((float)kv.Value/10).ToString();
                        }

                        break;
                    case "m_iBuilder":
                        if (kv.Value > 0)
                        {
                            transBuilder.SetAsLastSibling();
                            transBuilder.gameObject.SetActive(true);
                            txtBuilder.text = ((float)kv.Value/10).ToString();
                        }

                        break;
                    case "m_iLeader":
                        if (kv.Value > 0)
                        {
                            transLeader.SetAsLastSibling();
                            transLeader.gameObject.SetActive(true);
                            txtLeader.text = ((float)kv.Value/10).ToString();
                        }

                        break;
                    case "m_iScientist":
                        if (kv.Value > 0)
                        {
                            transScientist.SetAsLastSibling();
                            transScientist.gameObject.SetActive(true);
                            txtScientist.text = ((float)kv.Value/10).ToString();
                        }

                        break;
                    default:
                        break;
                }
            
            }
        }
        
        /// <summary>
        /// Uses the same top-three selection as the survivor overload, but reads the equipment's
        /// own ability fields instead of the survivor getters. Example: an item with only Builder
        /// 15 and Leader 5 ranks Builder, Leader, then Attack 0. It shows Builder 1.5 and Leader
        /// 0.5, and no third row appears.
        /// </summary>
        private void ShowProp(Equip equip)
        {
            ResetAbility();

            var dict = new Dictionary<string, int>
            {
                {"m_iAttack", equip.m_iAttack},
                {"m_iScavenger", equip.m_iScavenger},
                {"m_iBuilder", equip.m_iBuilder},
                {"m_iLeader", equip.m_iLeader},
                {"m_iScientist", equip.m_iScientist},
            };
            var sorted = dict.OrderByDescending(o => o.Value)
                .ToDictionary(p => p.Key, o => o.Value);
            var cout = 0;
        
            foreach (var kv in sorted)
            {
                cout++;
                if (cout>3)
                {
                    return;
                }
                Utils.DebugMessage(kv.Key + " 名字对应的值 " + kv.Value);
                switch (kv.Key)
                {
                    case "m_iAttack":
                        // Tests the field the entry came from, which equals kv.Value.
                        if (equip.m_iAttack > 0)
                        {
                            transSoldier.SetAsLastSibling();
                            transSoldier.gameObject.SetActive(true);
                            txtSoldier.text = ((float)kv.Value/10).ToString();
                        }

                        break;
                    case "m_iScavenger":
                        if (equip.m_iScavenger > 0)
                        {
                            transScavenger.SetAsLastSibling();
                            transScavenger.gameObject.SetActive(true);
                            txtScavenger.text = ((float)kv.Value/10).ToString();
                        }

                        break;
                    case "m_iBuilder":
                        if (equip.m_iBuilder > 0)
                        {
                            transBuilder.SetAsLastSibling();
                            transBuilder.gameObject.SetActive(true);
                            txtBuilder.text = ((float)kv.Value/10).ToString();
                        }

                        break;
                    case "m_iLeader":
                        if (equip.m_iLeader > 0)
                        {
                            transLeader.SetAsLastSibling();
                            transLeader.gameObject.SetActive(true);
                            txtLeader.text = ((float)kv.Value/10).ToString();
                        }

                        break;
                    case "m_iScientist":
                        if (equip.m_iScientist > 0)
                        {
                            transScientist.SetAsLastSibling();
                            transScientist.gameObject.SetActive(true);
                            txtScientist.text = ((float)kv.Value/10).ToString();
                        }

                        break;
                    default:
                        break;
                }
            
            }
        }
        
        private void ResetAbility()
        {
            transBuilder.gameObject.SetActive(false);
            transScientist.gameObject.SetActive(false);
            transLeader.gameObject.SetActive(false);
            transScavenger.gameObject.SetActive(false);
            transSoldier.gameObject.SetActive(false);
        }

        /// <summary>
        /// Hides the whole row object and marks it inactive; the base HidePage is not called.
        /// </summary>
        public override void HidePage()
        {
            m_isActive = false;
            gameObject.SetActive(false);
        }

        private void ResetItem()
        {
            imgSelectBG.enabled = false;
            imgEnterBG.enabled = false;
            txtName.color = releaseColor;
        }

        /// <summary>
        /// Pointer enter and exit are received but change nothing, so imgEnterBG stays off after
        /// ResetItem.
        /// </summary>
        public void OnPointerExit(PointerEventData eventData)
        {
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
        }
    }
}

/*
 * Shows a detail panel for one survivor: the name, a layered portrait built from role sprites,
 * equipment sprites drawn over the portrait, and five ability values. ShowPage takes a
 * SurvivorInformationData and keeps its page type and player when they are set. It then makes the
 * panel active and calls ResetSurvivorInformation to clear the previous equipment state before
 * InitSurvivorInformation draws the new one. Portrait layers and most equipment images are looked
 * up once in BindGameObject. Hand and back-layer images are looked up under the male or female
 * hand transform each time they change. currentSex carries the chosen hand transform from one draw
 * to the next reset.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameUI
{
    public class SurvivorInformation : UIBehaviour
    {
        
        private Text txtName;

        
        private Transform transMale;
        private Transform transFemale;
        private Image imgHead;
        
        private Image imgHair;
        private Image imgCloth;
        private Image imgPants;
        private Image imgGlasses;
        /// <summary>
        /// Indexed by equipment position. BindGameObject assigns only the Back, Left, Head, Waist
        /// and Shoulder slots, so every other index stays null. The hand slot is drawn through
        /// currentSex instead.
        /// </summary>
        private Image[] imgEquips = new Image[(int)Equip.Equip_Position.Equip_Position_Max];
        
        
        private Text txtSoldier;
        private Text txtScavenger;
        private Text txtScientist;
        private Text txtBuilder;
        private Text txtLeader;
        private Transform transContent;


        /// <summary>
        /// Stays NONE until a ShowPage call supplies another page type. NONE in later data keeps
        /// the previous value.
        /// </summary>
        private PageType _pageType = PageType.NONE;

        public Player _player;
        
        
        /// <summary>
        /// Hand transform (transMale or transFemale) chosen by the last InitEquip. It is null until
        /// the first draw, which is how ResetSurvivorInformation knows there is nothing to clear
        /// yet.
        /// </summary>
        private Transform currentSex;
        private Transform transTaskPos;
        private Transform transDetailPos;
        protected override void BindGameObject()
        {
            base.BindGameObject();
            // Every binding is relative to transformPage, so these child paths must match the page
            // hierarchy. Mask holds the portrait and equipment layers, and Property holds the name
            // and ability texts.
            transDetailPos = Bind<Transform>(transformPage, "DetailPos");
            transTaskPos = Bind<Transform>(transformPage, "TaskPos");
            transContent = Bind<Transform>(transformPage, "Content");
            var mask = Bind<Transform>(transContent, "Mask");
            imgHair = Bind<Image>(mask, "ImgHair");
            imgHead = Bind<Image>(mask, "ImgHead");
            imgCloth = Bind<Image>(mask, "ImgCloth");
            imgPants = Bind<Image>(mask, "ImgPants");
            imgEquips[(int)Equip.Equip_Position.Equip_Position_Back] = Bind<Image>(mask, "ImgBackEquip");
            imgEquips[(int)Equip.Equip_Position.Equip_Position_Left] = Bind<Image>(mask, "ImgLeftEquip");
            imgEquips[(int)Equip.Equip_Position.Equip_Position_Head] = Bind<Image>(mask, "ImgHeadEquip");
            imgEquips[(int)Equip.Equip_Position.Equip_Position_Waist] = Bind<Image>(mask, "ImgWaistEquip");
            imgEquips[(int)Equip.Equip_Position.Equip_Position_Shoulder] = Bind<Image>(mask, "ImgUpperEquip");
            imgGlasses = Bind<Image>(mask, "ImgGlasses");
            transFemale = Bind<Transform>(mask, "Hand/Female");
            transMale = Bind<Transform>(mask, "Hand/Male");
            var TransProperty = Bind<Transform>(transContent, "Property");
            txtName = Bind<Text>(TransProperty, "TxtName");
            
            txtSoldier = Bind<Text>(TransProperty, "Soldier/TxtAmount");
             txtScavenger = Bind<Text>(TransProperty, "Scavenger/TxtAmount");
             txtScientist = Bind<Text>(TransProperty, "Scientist/TxtAmount");
             txtBuilder = Bind<Text>(TransProperty, "Builder/TxtAmount");
             txtLeader = Bind<Text>(TransProperty, "Leader/TxtAmount");
        }

        protected override void EventBind()
        {
            base.EventBind();
        }

        protected override void EventRemove()
        {
            base.EventRemove();
        }

        protected override void InitData()
        {
            base.InitData();
        }

        public override void ShowPage(DataBase data)
        {
            // data is expected to be a SurvivorInformationData. With any other type the cast gives
            // null and the next line throws.
            var playerInformation = data as SurvivorInformationData;
            if (playerInformation.PageType != PageType.NONE)
            {
                _pageType = playerInformation.PageType;
            }

            if (!transformPage.gameObject.activeSelf)
            {
                transformPage.gameObject.SetActive(true);
            }
            // A null Player redraws the survivor from the previous call, so the first call must
            // carry a player.
            if (playerInformation.Player!=null)
            {
                _player = playerInformation.Player;
            }
            // Reset must run before Init because it hides the previous hand transform and
            // equipment images, and this survivor's sex may differ.
            ResetSurvivorInformation();
            InitSurvivorInformation();
        }

        private void InitSurvivorInformation()
        {
            txtName.text = _player.m_strName;
            imgHair.sprite = LoadAtlasSprite(LoadSpriteType.ROLE,_player.m_Hairmage);
            imgHead.sprite = LoadAtlasSprite(LoadSpriteType.ROLE,_player.m_HeadImage);
            imgCloth.sprite = LoadAtlasSprite(LoadSpriteType.ROLE,_player.m_BodyImage);
            imgPants.sprite = LoadAtlasSprite(LoadSpriteType.ROLE,_player.m_TrousersImage);
            // Glasses come from the OTHER atlas and may be absent. A null sprite disables the
            // image rather than showing an empty one.
            var spectacleSprite = LoadAtlasSprite(LoadSpriteType.OTHER, _player.m_SpectaclesImage);
            if (spectacleSprite!=null)
            {
                imgGlasses.enabled = true;
                imgGlasses.sprite = spectacleSprite;
            }
            else
            {
                imgGlasses.enabled = false;
            }
            InitEquip();
            InitSurvivorAbility();
        }

        /// <summary>
        /// Walks the player's equipment list by position index, showing the sprite of each filled
        /// slot and hiding the image of each empty one. The hand slot toggles three images under
        /// currentSex: with an item it shows the closed left hand and ImgHandEquip, and without one
        /// it shows the open left hand. The back slot also turns on one of two back layers under
        /// currentSex, chosen by the item's image name.
        /// </summary>
        public void InitEquip()
        {
            if ((_player.m_Sex == Player.PlayerSex.PlayerSex_Male))
            {
                currentSex = transMale;
            }
            else
            {
                currentSex = transFemale;
            }

            currentSex.gameObject.SetActive(true);
            // Index i is used for both m_EquipList and imgEquips, so the list must follow
            // Equip_Position order and be no longer than imgEquips.
            var equiplenth = _player.m_EquipList.Length;
            for (var i = 0; i < equiplenth; i++)
            {
                if (_player.m_EquipList[i]!=null)
                {
                    if (i==(int)Equip.Equip_Position.Equip_Position_Hand)
                    {
                        var imgEquip = Bind<Image>(currentSex, "ImgHandEquip");
                        Bind<Image>(currentSex, "ImgHandLeftClose").enabled = true;
                        Bind<Image>(currentSex, "ImgHandLeftOpen").enabled = false;
                        imgEquip.sprite = LoadAtlasSprite(LoadSpriteType.EQUIP, _player.m_EquipList[i].m_TemplateData.image);
                        imgEquip.enabled = true;
                    }
                    else
                    {
                        imgEquips[i].sprite = LoadAtlasSprite(LoadSpriteType.EQUIP, _player.m_EquipList[i].m_TemplateData.image);
                        imgEquips[i].enabled = true;
                    }
                    if (i==(int)Equip.Equip_Position.Equip_Position_Back)
                    {
                        // Only this image name uses ImgBagFront; every other back item uses
                        // ImgBack.
                        if (_player.m_EquipList[i].m_TemplateData.image=="Equip_4007")
                        {
                            Bind<Image>(currentSex, "ImgBagFront").enabled = true;
                        }
                        else
                        {
                            Bind<Image>(currentSex, "ImgBack").enabled = true;
                        }
                    }
                  
                }
                else
                {
                    if (i==(int)Equip.Equip_Position.Equip_Position_Hand && currentSex!=null)
                    {
                        Bind<Image>(currentSex, "ImgHandLeftClose").enabled = false;
                        Bind<Image>(currentSex, "ImgHandLeftOpen").enabled = true;
                        Bind<Image>(currentSex, "ImgHandEquip").enabled = false;
                    }
                    else
                    {
                        imgEquips[i].enabled = false;
                    }

                    if (i==(int)Equip.Equip_Position.Equip_Position_Back && currentSex!=null)
                    {
                        Bind<Image>(currentSex, "ImgBagFront").enabled = false;
                        Bind<Image>(currentSex, "ImgBack").enabled = false;
                    }
                }
                
            }
        }

        private void InitSurvivorAbility()
        {
            // Ability getters return tenths, and each is divided by 10 for display, e.g. 35
            // becomes 3.5.
            txtBuilder.text = ((float)_player.GetBuilder(true)/10).ToString();
            txtLeader.text = ((float)_player.GetLeader(true)/10).ToString();
            txtScavenger.text = ((float)_player.GetScavenger(true)/10).ToString();
            txtScientist.text = ((float)_player.GetScientist(true)/10).ToString();
            txtSoldier.text = ((float)_player.GetAttack(true)/10).ToString();
        }
        
        public override void HidePage()
        {
            transformPage.gameObject.SetActive(false);
            base.HidePage();

        }

        /// <summary>
        /// Undoes what InitEquip turned on for the previous survivor. It shows the open hand, turns
        /// off both back layers and every bound equipment image, and hides the old hand transform.
        /// ImgHandEquip is left as it was; InitEquip sets its state when it reaches the hand slot.
        /// </summary>
        private void ResetSurvivorInformation()
        {
            if (currentSex==null)
            {
                return;
            }
            Bind<Image>(currentSex, "ImgHandLeftClose").enabled = false;
            Bind<Image>(currentSex, "ImgHandLeftOpen").enabled = true;
            Bind<Image>(currentSex, "ImgBagFront").enabled = false;
            Bind<Image>(currentSex, "ImgBack").enabled = false;
            var equiplenth = imgEquips.Length;
            for (var i = 0; i < equiplenth; i++)
            {
                // Positions that were never bound are null and are skipped.
                if (imgEquips[i]!=null)
                {
                    imgEquips[i].enabled = false;
                }
            }
            currentSex.gameObject.SetActive(false);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }
    }
}

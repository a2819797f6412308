/*
 * Runs a two-page quick-start setup screen. The first page takes the role name, sex, profession,
 * weapon and town name, the second takes town size and difficulty, and a head icon shows the
 * current look. BindGameObject finds every widget by name, EventBind wires them, and ShowPage goes
 * back to page one, fetches a fresh QuickGameData from the content object and replays a default
 * choice in each group. Each choice is passed to QuickGameContent, while this view only tracks
 * which button of each group is lit. Finishing on page two has the content apply the details,
 * opens the plot page with the player, and closes this page and the screens behind it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace GameUI
{
    /// <summary>
    /// Each option group keeps one selected Button. Picking another clears the old button's parent
    /// highlight Image and its label colour before lighting the new one. Since BindGameObject hides
    /// every highlight at start, at most one option per group is lit.
    /// </summary>
    public class QuickGame : UIBehaviour
    {
        /// <summary>
        /// Session data for the screen. It is null until ShowPage runs InitQuickGameData, so the
        /// end-edit handlers and SetHeadIcon depend on the page having been shown first.
        /// </summary>
        QuickGameData quickGameData;

        #region 绑定对象
        Text txtTag;                //标签
        Button btnBack;             //返回按钮   
        Button btnContinue;         //下一步按钮 
        Button btnComplete;
        //界面元素
        InputField inputRoleName;      //角色名称
        Image imgMan, imgWoman;        //性别
        Button btnMan, btnWoman;
        GameObject goPage1;            //职业1
        Image imgPolice, imgWorker, imgScientist, imgStaff, imgPathFinder;
        Button btnPolice, btnWorker, btnScientist, btnStaff, btnPathFinder;
        Image imgDog, imgWrench, imgHandGun, imgTelescope, imgHat; //武器
        Button btnDog, btnHat, btnHandGun, btnTelescope, btnWrench;
        /// <summary>
        /// Last role name typed by the user or returned by the content's random name call.
        /// </summary>
        private string roleName;
        Button btnRandomRoleName;  //随机角色名称

        GameObject goPage2;
        InputField inputCityName;      //城镇名称
        Image imgSmall, imgMiddle, imgBig;
        Button btnSmall, btnMiddle, btnBig;
        Image imgEasy, imgNormal, imgDifficult;
        Button btnEasy, btnNormal, btnDifficult;
        private string cityName;
        Button btnRandomCityName;  //随机城镇名称

        Image imgHead, imgCloth, imgHair, imgGlass;
        Button btnHeadSelect;
        #endregion

        #region 变量
        /// <summary>
        /// Assigned only in CreatContent. Sex, profession, weapon, size, difficulty, names, figure
        /// and the final game details are all set through it.
        /// </summary>
        private UIContent.QuickGameContent _content;
        /// <summary>
        /// 0 while the first page is shown and 1 for the second. Continue and Back step it, and
        /// ResetPage puts it back to 0.
        /// </summary>
        private int pagrCount;//界面页数
        /// <summary>
        /// The lit sex button, or null before the first choice. ResetPage does not clear it, so it
        /// survives from one showing to the next.
        /// </summary>
        private Button currentSex;
        /// <summary>
        /// Components are divided by 255 because Color takes floats from 0 to 1. For example,
        /// 145/255f is about 0.569.
        /// </summary>
        private Color sexColorRelease = new Color(145 / 255f, 142 / 255f, 136 / 255f);
        private Color sexColorSelect = new Color(75 / 255f, 37 / 255f, 33 / 255f);
        /// <summary>
        /// Lit profession and weapon buttons, kept like currentSex.
        /// </summary>
        private Button currentProffesion;
        private Button currentWeapon;
        /// <summary>
        /// Release and select label colours shared by the profession, weapon, size and difficulty
        /// groups. Sex uses its own pair above.
        /// </summary>
        private Color otherColorRelease = new Color(29 / 255f, 28 / 255f, 27 / 255f);
        private Color otherColorSelect = new Color(157 / 255f, 151 / 255f, 151 / 255f);

        /// <summary>
        /// Lit size and difficulty buttons, also kept across showings.
        /// </summary>
        private Button currentSize;
        private Button currentDifficult;

        #endregion

        #region UI界面类
        //绑定游戏物体
        protected override void BindGameObject()
        {
            base.BindGameObject();
            // The Back, Continue and Complete buttons sit directly under the root iu rather than
            // under Content.
            txtTag = Bind<Text>(iu, "TxtTag");
            btnBack = Bind<Button>(iu, "BtnBack");
            btnContinue = Bind<Button>(iu, "BtnContinue");
            btnComplete = Bind<Button>(iu, "BtnComplete");

            Transform trContent = Bind<Transform>(iu, "Content");
            #region Page1
            // Each option is an Image named Img… that holds a child BtnSelect. The Image is the
            // highlight, and the click handlers reach it again through the button's
            // transform.parent, so BtnSelect must stay a direct child of its Image.
            Transform trName = Bind<Transform>(trContent, "Name");
            inputRoleName = Bind<InputField>(trName, "InputFieldName");
            btnRandomRoleName = Bind<Button>(trName, "BtnPen");
            Transform trSex = Bind<Transform>(trContent, "Sex");
            imgMan = Bind<Image>(trSex, "ImgMan");
            btnMan = Bind<Button>(imgMan.transform, "BtnSelect");
            imgWoman = Bind<Image>(trSex, "ImgWoman");
            btnWoman = Bind<Button>(imgWoman.transform, "BtnSelect");

            goPage1 = Bind<Transform>(trContent, "Page1").gameObject;
            Transform trProffession = Bind<Transform>(goPage1.transform, "Proffession");
            imgPolice = Bind<Image>(trProffession, "ImgPolice");
            btnPolice = Bind<Button>(imgPolice.transform, "BtnSelect");
            imgWorker = Bind<Image>(trProffession, "ImgWorker");
            btnWorker = Bind<Button>(imgWorker.transform, "BtnSelect");
            imgScientist = Bind<Image>(trProffession, "ImgScientist");
            btnScientist = Bind<Button>(imgScientist.transform, "BtnSelect");
            imgStaff = Bind<Image>(trProffession, "ImgStaff");
            btnStaff = Bind<Button>(imgStaff.transform, "BtnSelect");
            imgPathFinder = Bind<Image>(trProffession, "ImgPathFinder");
            btnPathFinder = Bind<Button>(imgPathFinder.transform, "BtnSelect");

            Transform trWeapon = Bind<Transform>(goPage1.transform, "Weapon");
            imgDog = Bind<Image>(trWeapon, "ImgDog");
            btnDog = Bind<Button>(imgDog.transform, "BtnSelect");
            imgWrench = Bind<Image>(trWeapon, "ImgWrench");
            btnWrench = Bind<Button>(imgWrench.transform, "BtnSelect");
            imgHandGun = Bind<Image>(trWeapon, "ImgHandGun");
            btnHandGun = Bind<Button>(imgHandGun.transform, "BtnSelect");
            imgTelescope = Bind<Image>(trWeapon, "ImgTelescope");
            btnTelescope = Bind<Button>(imgTelescope.transform, "BtnSelect");
            imgHat = Bind<Image>(trWeapon, "ImgHat");
            btnHat = Bind<Button>(imgHat.transform, "BtnSelect");

            // The town name field is bound under Page1, while the town size and difficulty groups
            // are under Page2.
            Transform trCity = Bind<Transform>(goPage1.transform, "CityName");
            inputCityName = Bind<InputField>(trCity, "InputFieldName");
            btnRandomCityName = Bind<Button>(trCity, "BtnPen");
            #endregion

            #region Page2
            goPage2 = Bind<Transform>(trContent, "Page2").gameObject;
            Transform trCitySize = Bind<Transform>(goPage2.transform, "CitySize");
            imgSmall = Bind<Image>(trCitySize, "ImgSmall");
            btnSmall = Bind<Button>(imgSmall.transform, "BtnSelect");
            imgMiddle = Bind<Image>(trCitySize, "ImgMiddle");
            btnMiddle = Bind<Button>(imgMiddle.transform, "BtnSelect");
            imgBig = Bind<Image>(trCitySize, "ImgBig");
            btnBig = Bind<Button>(imgBig.transform, "BtnSelect");

            Transform trDifficulty = Bind<Transform>(goPage2.transform, "GameDifficulty");
            imgEasy = Bind<Image>(trDifficulty, "ImgEasy");
            btnEasy = Bind<Button>(imgEasy.transform, "BtnSelect");
            imgNormal = Bind<Image>(trDifficulty, "ImgNormal");
            btnNormal = Bind<Button>(imgNormal.transform, "BtnSelect");
            imgDifficult = Bind<Image>(trDifficulty, "ImgDifficult");
            btnDifficult = Bind<Button>(imgDifficult.transform, "BtnSelect");
            #endregion
            // 预制体中各选项的高亮图初始隐藏，选中时才显示
            foreach (Image img in new Image[] { imgMan, imgWoman, imgPolice, imgWorker, imgScientist, imgStaff, imgPathFinder,
                imgDog, imgWrench, imgHandGun, imgTelescope, imgHat, imgSmall, imgMiddle, imgBig, imgEasy, imgNormal, imgDifficult })
                img.enabled = false;

            // The hair image is bound under the face image, while glasses and clothes sit beside
            // the face under Mask. SetHeadIcon fills all four.
            Transform trHeadIcon = Bind<Transform>(iu, "HeadIcon");
            btnHeadSelect = Bind<Button>(trHeadIcon, "BtnSelect");
            Transform trMask = Bind<Transform>(trHeadIcon, "Mask");
            imgHead = Bind<Image>(trMask, "ImgFace");
            imgHair = Bind<Image>(imgHead.transform, "ImgHair");
            imgGlass = Bind<Image>(trMask, "ImgGlass");
            imgCloth = Bind<Image>(trMask, "ImgCloth");
        }

        protected override void InitData()
        {
            base.InitData();

        }

        //实例化管理类
        protected override void CreatContent()
        {
            // This is the only place _content is set. The click handlers, ShowPage and
            // InitQuickGameData all call into it, so it must exist before any of them runs.
            _content = new UIContent.QuickGameContent(this);
        }

        //事件绑定
        protected override void EventBind()
        {
            base.EventBind();
            btnBack.onClick.AddListener(BtnBackClick);
            // Complete shares BtnContinueClick with Continue. Which step it takes depends only on
            // pagrCount, not on which button was pressed.
            btnContinue.onClick.AddListener(BtnContinueClick);
            btnComplete.onClick.AddListener(BtnContinueClick);

            // Finishing an edit copies the text into roleName and the player's name. Text assigned
            // from code does not raise onEndEdit, so names placed in the field by
            // BtnRandomRoleName or InitQuickGameData are not written back by this handler.
            inputRoleName.onEndEdit.AddListener(delegate
            {
                roleName = inputRoleName.text;
                quickGameData.Player.m_strName = roleName;
            });
            btnMan.onClick.AddListener(BtnManClick);
            btnWoman.onClick.AddListener(BtnWomanClick);

            btnPolice.onClick.AddListener(BtnPoliceClick);
            btnWorker.onClick.AddListener(BtnWorkerClick);
            btnScientist.onClick.AddListener(BtnScientistClick);
            btnStaff.onClick.AddListener(BtnStaffClick);
            btnPathFinder.onClick.AddListener(BtnPathFinderClick);

            btnDog.onClick.AddListener(BtnDogClick);
            btnWrench.onClick.AddListener(BtnWrenchClick);
            btnHandGun.onClick.AddListener(BtnHandGunClick);
            btnTelescope.onClick.AddListener(BtnTelescopeClick);
            btnHat.onClick.AddListener(BtnHatClick);

            // Same pattern for the town: a finished edit stores the text in cityName and in
            // quickGameData.CityName.
            inputCityName.onEndEdit.AddListener(delegate
            {
                cityName = inputCityName.text;
                quickGameData.CityName = cityName;
            });
            btnSmall.onClick.AddListener(BtnSmallClick);
            btnMiddle.onClick.AddListener(BtnMiddleClick);
            btnBig.onClick.AddListener(BtnBigClick);

            btnEasy.onClick.AddListener(BtnEasyClick);
            btnNormal.onClick.AddListener(BtnNormalClick);
            btnDifficult.onClick.AddListener(BtnDifficultClick);

            btnHeadSelect.onClick.AddListener(BtnHeadSelectClick);

            btnRandomRoleName.onClick.AddListener(BtnRandomRoleName);
            btnRandomCityName.onClick.AddListener(BtnRandomCityName);

            // UnityEvent calls listeners in the order they were added, so the click sound plays
            // after each button's own handler has run.
            btnBack.onClick.AddListener(ButtonClickAudio);
            btnContinue.onClick.AddListener(ButtonClickAudio);
            btnComplete.onClick.AddListener(ButtonClickAudio);
            btnMan.onClick.AddListener(ButtonClickAudio);
            btnWoman.onClick.AddListener(ButtonClickAudio);
            btnPolice.onClick.AddListener(ButtonClickAudio);
            btnWorker.onClick.AddListener(ButtonClickAudio);
            btnScientist.onClick.AddListener(ButtonClickAudio);
            btnStaff.onClick.AddListener(ButtonClickAudio);
            btnPathFinder.onClick.AddListener(ButtonClickAudio);
            btnDog.onClick.AddListener(ButtonClickAudio);
            btnWrench.onClick.AddListener(ButtonClickAudio);
            btnHandGun.onClick.AddListener(ButtonClickAudio);
            btnTelescope.onClick.AddListener(ButtonClickAudio);
            btnHat.onClick.AddListener(ButtonClickAudio);
            btnSmall.onClick.AddListener(ButtonClickAudio);
            btnMiddle.onClick.AddListener(ButtonClickAudio);
            btnBig.onClick.AddListener(ButtonClickAudio);
            btnEasy.onClick.AddListener(ButtonClickAudio);
            btnNormal.onClick.AddListener(ButtonClickAudio);
            btnDifficult.onClick.AddListener(ButtonClickAudio);
            btnHeadSelect.onClick.AddListener(ButtonClickAudio);
            btnRandomRoleName.onClick.AddListener(ButtonClickAudio);
            btnRandomCityName.onClick.AddListener(ButtonClickAudio);
        }

        protected override void EventRemove()
        {
            base.EventRemove();
            // RemoveAllListeners drops the runtime listeners added in EventBind, both the handlers
            // and the audio ones. Listeners set in the inspector are not affected.
            btnBack.onClick.RemoveAllListeners();
            btnContinue.onClick.RemoveAllListeners();
            btnComplete.onClick.RemoveAllListeners();

            inputRoleName.onEndEdit.RemoveAllListeners();
            btnMan.onClick.RemoveAllListeners();
            btnWoman.onClick.RemoveAllListeners();

            btnPolice.onClick.RemoveAllListeners();
            btnWorker.onClick.RemoveAllListeners();
            btnScientist.onClick.RemoveAllListeners();
            btnStaff.onClick.RemoveAllListeners();
            btnPathFinder.onClick.RemoveAllListeners();

            btnDog.onClick.RemoveAllListeners();
            btnWrench.onClick.RemoveAllListeners();
            btnHandGun.onClick.RemoveAllListeners();
            btnTelescope.onClick.RemoveAllListeners();
            btnHat.onClick.RemoveAllListeners();

            inputCityName.onEndEdit.RemoveAllListeners();
            btnSmall.onClick.RemoveAllListeners();
            btnMiddle.onClick.RemoveAllListeners();
            btnBig.onClick.RemoveAllListeners();

            btnEasy.onClick.RemoveAllListeners();
            btnNormal.onClick.RemoveAllListeners();
            btnDifficult.onClick.RemoveAllListeners();

            btnHeadSelect.onClick.RemoveAllListeners();

            btnRandomRoleName.onClick.RemoveAllListeners();
            btnRandomCityName.onClick.RemoveAllListeners();
        }
        #endregion

        #region 点击事件
        /// <summary>
        /// On page two this returns to page one, restores the page-one buttons and lowers the
        /// count. At count 0 it asks the manager to close the quick game page.
        /// </summary>
        void BtnBackClick()
        {
            if (pagrCount == 0)
            {
                UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.QuickGame, false);
            }
            else
            {
                ButtonStateChange(false);

                goPage1.SetActive(true);
                goPage2.SetActive(false);

                pagrCount--;
            }
        }
        void BtnContinueClick()
        {
            // Count 1 means page two is showing.
            if (pagrCount == 1)//完成操作
            {
                // The content applies the chosen details before the player is wrapped in
                // UISendPlayerData for the plot page. After that, this page, the guide and the
                // login screen are closed in turn.
                _content.SetGameDetail();
                UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.ShowPlots, true, new UISendPlayerData(quickGameData.Player));
                UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.QuickGame, false);
                UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.GameGuide, false);
                UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.LoginUI, false);
            }
            else
            {
                // From page one, the button set changes to page-two mode, Page1 is hidden, Page2
                // is shown and the count goes to 1.
                ButtonStateChange(true);

                goPage1.SetActive(false);
                goPage2.SetActive(true);

                pagrCount++;
            }

        }
        /// <summary>
        /// Passing true shows Complete and Back and hides Continue; false does the reverse. Page
        /// one therefore offers only Continue, and page two offers Complete and Back.
        /// </summary>
        void ButtonStateChange(bool isSecondPage)
        {
            btnComplete.gameObject.SetActive(isSecondPage);
            btnContinue.gameObject.SetActive(!isSecondPage);
            btnBack.gameObject.SetActive(isSecondPage);
        }
        /// <summary>
        /// Asks the content for a random name and shows it in the field. This is called both by the
        /// pen button and after each sex change.
        /// </summary>
        void BtnRandomRoleName()
        {
            roleName = _content.RamdomRoleName();
            inputRoleName.text = roleName;
        }
        /// <summary>
        /// Clicking the sex that is already lit does nothing. Otherwise the old choice is unlit,
        /// Man is lit, the sex is sent to the content, the head icon is redrawn, and a new random
        /// role name replaces whatever was in the field.
        /// </summary>
        void BtnManClick()
        {
            if (currentSex != btnMan)
            {
                if (currentSex != null)
                {
                    // transform.parent is the option Image holding this button, so disabling it
                    // removes the highlight. The label Text is on the button's own GameObject.
                    currentSex.transform.parent.GetComponent<Image>().enabled = false;
                    currentSex.GetComponent<Text>().color = sexColorRelease;
                }
                currentSex = btnMan;

                imgMan.enabled = true;
                btnMan.GetComponent<Text>().color = sexColorSelect;
                _content.SetSex(Player.PlayerSex.PlayerSex_Male);
                SetHeadIcon();

                BtnRandomRoleName();
            }
        }
        /// <summary>
        /// Mirror of BtnManClick for the female option, including the random name roll.
        /// </summary>
        void BtnWomanClick()
        {
            if (currentSex != btnWoman)
            {
                if (currentSex != null)
                {
                    currentSex.transform.parent.GetComponent<Image>().enabled = false;
                    currentSex.GetComponent<Text>().color = sexColorRelease;
                }
                currentSex = btnWoman;

                imgWoman.enabled = true;
                btnWoman.GetComponent<Text>().color = sexColorSelect;
                _content.SetSex(Player.PlayerSex.PlayerSex_Female);
                SetHeadIcon();

                BtnRandomRoleName();
            }
        }

        /// <summary>
        /// Profession handlers follow the sex pattern without the name roll. Each one redraws the
        /// head icon after the content records the new class.
        /// </summary>
        void BtnPoliceClick()
        {
            if (currentProffesion != btnPolice)
            {
                if (currentProffesion != null)
                {
                    currentProffesion.transform.parent.GetComponent<Image>().enabled = false;
                    currentProffesion.GetComponent<Text>().color = otherColorRelease;
                }

                currentProffesion = btnPolice;
                imgPolice.enabled = true;
                btnPolice.GetComponent<Text>().color = otherColorSelect;
                _content.SetProffesion(Player.PlayerClass.PlayerClass_Police);
                SetHeadIcon();
            }
        }
        void BtnWorkerClick()
        {
            if (currentProffesion != btnWorker)
            {
                if (currentProffesion != null)
                {
                    currentProffesion.transform.parent.GetComponent<Image>().enabled = false;
                    currentProffesion.GetComponent<Text>().color = otherColorRelease;
                }

                currentProffesion = btnWorker;
                imgWorker.enabled = true;
                btnWorker.GetComponent<Text>().color = otherColorSelect;
                _content.SetProffesion(Player.PlayerClass.PlayerClass_Worker);
                SetHeadIcon();
            }
        }
        void BtnScientistClick()
        {
            if (currentProffesion != btnScientist)
            {
                if (currentProffesion != null)
                {
                    currentProffesion.transform.parent.GetComponent<Image>().enabled = false;
                    currentProffesion.GetComponent<Text>().color = otherColorRelease;
                }

                currentProffesion = btnScientist;
                imgScientist.enabled = true;
                btnScientist.GetComponent<Text>().color = otherColorSelect;
                _content.SetProffesion(Player.PlayerClass.PlayerClass_Scientist);
                SetHeadIcon();
            }
        }
        /// <summary>
        /// The Staff option maps to PlayerClass_Leader.
        /// </summary>
        void BtnStaffClick()
        {
            if (currentProffesion != btnStaff)
            {
                if (currentProffesion != null)
                {
                    currentProffesion.transform.parent.GetComponent<Image>().enabled = false;
                    currentProffesion.GetComponent<Text>().color = otherColorRelease;
                }

                currentProffesion = btnStaff;
                imgStaff.enabled = true;
                btnStaff.GetComponent<Text>().color = otherColorSelect;
                _content.SetProffesion(Player.PlayerClass.PlayerClass_Leader);
                SetHeadIcon();
            }
        }
        /// <summary>
        /// The PathFinder option maps to PlayerClass_Explorer.
        /// </summary>
        void BtnPathFinderClick()
        {
            if (currentProffesion != btnPathFinder)
            {
                if (currentProffesion != null)
                {
                    currentProffesion.transform.parent.GetComponent<Image>().enabled = false;
                    currentProffesion.GetComponent<Text>().color = otherColorRelease;
                }

                currentProffesion = btnPathFinder;
                imgPathFinder.enabled = true;
                btnPathFinder.GetComponent<Text>().color = otherColorSelect;
                _content.SetProffesion(Player.PlayerClass.PlayerClass_Explorer);
                SetHeadIcon();
            }
        }

        /// <summary>
        /// Weapon handlers pass a fixed numeric id to SetWeapon instead of an enum value. Unlike
        /// the profession handlers, they do not redraw the head icon.
        /// </summary>
        void BtnDogClick()
        {
            if (currentWeapon != btnDog)
            {
                if (currentWeapon != null)
                {
                    currentWeapon.transform.parent.GetComponent<Image>().enabled = false;
                    currentWeapon.GetComponent<Text>().color = otherColorRelease;
                }

                currentWeapon = btnDog;
                imgDog.enabled = true;
                btnDog.GetComponent<Text>().color = otherColorSelect;
                _content.SetWeapon(2001);
            }
        }
        void BtnWrenchClick()
        {
            if (currentWeapon != btnWrench)
            {
                if (currentWeapon != null)
                {
                    currentWeapon.transform.parent.GetComponent<Image>().enabled = false;
                    currentWeapon.GetComponent<Text>().color = otherColorRelease;
                }

                currentWeapon = btnWrench;
                imgWrench.enabled = true;
                btnWrench.GetComponent<Text>().color = otherColorSelect;
                _content.SetWeapon(5002);
            }

        }
        void BtnHandGunClick()
        {
            if (currentWeapon != btnHandGun)
            {
                if (currentWeapon != null)
                {
                    currentWeapon.transform.parent.GetComponent<Image>().enabled = false;
                    currentWeapon.GetComponent<Text>().color = otherColorRelease;
                }

                currentWeapon = btnHandGun;
                imgHandGun.enabled = true;
                btnHandGun.GetComponent<Text>().color = otherColorSelect;
                _content.SetWeapon(3004);
            }
        }
        void BtnTelescopeClick()
        {
            if (currentWeapon != btnTelescope)
            {
                if (currentWeapon != null)
                {
                    currentWeapon.transform.parent.GetComponent<Image>().enabled = false;
                    currentWeapon.GetComponent<Text>().color = otherColorRelease;
                }

                currentWeapon = btnTelescope;
                imgTelescope.enabled = true;
                btnTelescope.GetComponent<Text>().color = otherColorSelect;
                _content.SetWeapon(2006);
            }
        }
        void BtnHatClick()
        {
            if (currentWeapon != btnHat)
            {
                if (currentWeapon != null)
                {
                    currentWeapon.transform.parent.GetComponent<Image>().enabled = false;
                    currentWeapon.GetComponent<Text>().color = otherColorRelease;
                }

                currentWeapon = btnHat;
                imgHat.enabled = true;
                btnHat.GetComponent<Text>().color = otherColorSelect;
                _content.SetWeapon(1);
            }
        }

        /// <summary>
        /// Fills the town field with a name from the content. As with role names, the field's
        /// end-edit handler does not run for this assignment.
        /// </summary>
        void BtnRandomCityName()
        {
            cityName = _content.RandomCityName();
            inputCityName.text = cityName;
        }
        /// <summary>
        /// Size handlers cast the CityType value to int before passing it to the content.
        /// </summary>
        void BtnSmallClick()
        {
            if (currentSize != btnSmall)
            {
                if (currentSize != null)
                {
                    currentSize.transform.parent.GetComponent<Image>().enabled = false;
                    currentSize.GetComponent<Text>().color = otherColorRelease;
                }

                currentSize = btnSmall;
                imgSmall.enabled = true;
                btnSmall.GetComponent<Text>().color = otherColorSelect;
                _content.SetCitySize((int)Thing.CityType.CityType_Small);
            }
        }
        void BtnMiddleClick()
        {
            if (currentSize != btnMiddle)
            {
                if (currentSize != null)
                {
                    currentSize.transform.parent.GetComponent<Image>().enabled = false;
                    currentSize.GetComponent<Text>().color = otherColorRelease;
                }

                currentSize = btnMiddle;
                imgMiddle.enabled = true;
                btnMiddle.GetComponent<Text>().color = otherColorSelect;
                _content.SetCitySize((int)Thing.CityType.CityType_Middle);
            }
        }
        void BtnBigClick()
        {
            if (currentSize != btnBig)
            {
                if (currentSize != null)
                {
                    currentSize.transform.parent.GetComponent<Image>().enabled = false;
                    currentSize.GetComponent<Text>().color = otherColorRelease;
                }

                currentSize = btnBig;
                imgBig.enabled = true;
                btnBig.GetComponent<Text>().color = otherColorSelect;
                _content.SetCitySize((int)Thing.CityType.CityType_Large);
            }
        }
        /// <summary>
        /// Difficulty handlers follow the same pattern, casting the GameDifficulty value to int.
        /// </summary>
        void BtnEasyClick()
        {
            if (currentDifficult != btnEasy)
            {
                if (currentDifficult != null)
                {
                    currentDifficult.transform.parent.GetComponent<Image>().enabled = false;
                    currentDifficult.GetComponent<Text>().color = otherColorRelease;
                }

                currentDifficult = btnEasy;
                imgEasy.enabled = true;
                btnEasy.GetComponent<Text>().color = otherColorSelect;
                _content.SetGameDifficult((int)Chapter.GameDifficulty.GameDifficulty_Easy);
            }
        }
        void BtnNormalClick()
        {
            if (currentDifficult != btnNormal)
            {
                if (currentDifficult != null)
                {
                    currentDifficult.transform.parent.GetComponent<Image>().enabled = false;
                    currentDifficult.GetComponent<Text>().color = otherColorRelease;
                }

                currentDifficult = btnNormal;
                imgNormal.enabled = true;
                btnNormal.GetComponent<Text>().color = otherColorSelect;
                _content.SetGameDifficult((int)Chapter.GameDifficulty.GameDifficulty_normal);
            }
        }
        void BtnDifficultClick()
        {
            if (currentDifficult != btnDifficult)
            {
                if (currentDifficult != null)
                {
                    currentDifficult.transform.parent.GetComponent<Image>().enabled = false;
                    currentDifficult.GetComponent<Text>().color = otherColorRelease;
                }

                currentDifficult = btnDifficult;
                imgDifficult.enabled = true;
                btnDifficult.GetComponent<Text>().color = otherColorSelect;
                _content.SetGameDifficult((int)Chapter.GameDifficulty.GameDifficulty_Hard);
            }
        }

        /// <summary>
        /// Rolls a new random figure through the content, then redraws the icon from the player's
        /// updated image fields.
        /// </summary>
        void BtnHeadSelectClick()
        {
            RandomHeadIcon();
        }
        #endregion

        #region 通用方法
        /// <summary>
        /// ResetPage runs first, so page one and its buttons are in place before the defaults are
        /// replayed and the root object is shown.
        /// </summary>
        public override void ShowPage(DataBase data)
        {
            ResetPage();
            InitQuickGameData();
            iu.gameObject.SetActive(true);
        }

        protected override void BtnCloseClick()
        {
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.QuickGame, false);
        }

        //初始化快速开始数据
        void InitQuickGameData()
        {
            // A fresh data object is requested on every showing, and the date goes into the tag
            // text.
            quickGameData = _content.RequirQuickGameData();
            txtTag.text = quickGameData.Date;
            // If the sex changes, BtnManClick rolls a random name right after, and that name
            // replaces this one in the field.
            inputRoleName.text = quickGameData.Player.m_strName;
            // Replays the defaults: Man, Police, Dog, Small town and Easy. The current* fields
            // survive between showings, so a default that is still lit is skipped by its guard. In
            // that case its content call, and for Man the random name roll, are not repeated for
            // the new data.
            BtnManClick();
            BtnPoliceClick();
            BtnDogClick();
            inputCityName.text = quickGameData.CityName;
            BtnSmallClick();
            BtnEasyClick();

            //头像显示
            SetHeadIcon();
        }
        //头像更改
        void SetHeadIcon()
        {
            // Glasses are optional. A null sprite hides the glasses image instead of leaving an
            // empty one showing, while hair, face and clothes are always assigned whatever the
            // loader returns.
            Sprite glass = LoadAtlasSprite(LoadSpriteType.OTHER, quickGameData.Player.m_SpectaclesImage);
            if (glass == null)
            {
                imgGlass.enabled = false;
            }
            else
            {
                imgGlass.enabled = true;
                imgGlass.sprite = glass;
            }
            // Hair and face are both loaded from the ROLE atlas using the player's m_Hairmage and
            // m_HeadImage names.
            imgHair.sprite = LoadAtlasSprite(LoadSpriteType.ROLE, quickGameData.Player.m_Hairmage);
            imgHead.sprite = LoadAtlasSprite(LoadSpriteType.ROLE, quickGameData.Player.m_HeadImage);
            imgCloth.sprite = LoadAtlasSprite(LoadSpriteType.ROLE, quickGameData.Player.m_BodyImage);
        }
        //随机一个头像
        void RandomHeadIcon()
        {
            // The content changes the player's figure fields first, so SetHeadIcon reads the new
            // values.
            _content.RandomFigure();
            SetHeadIcon();
        }

        public override void HidePage()
        {
            base.HidePage();
            // Deactivates the root after the base class's own hide work.
            iu.gameObject.SetActive(false);
        }

        public void Test()
        {

        }

        //重置界面
        void ResetPage()
        {
            // Only the page index, page visibility and navigation buttons are reset here.
            // Selections and field text stay until InitQuickGameData replaces them.
            pagrCount = 0;
            goPage1.SetActive(true);
            goPage2.SetActive(false);

            ButtonStateChange(false);
        }
        #endregion
    }
}

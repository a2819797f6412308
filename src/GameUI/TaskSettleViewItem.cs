/*
 * Fills one right-hand card of the task result page in one of three forms: a survivor portrait
 * with an optional dead or hurt badge, an equipment icon, or a building icon, each with a name.
 * All three sections start hidden after binding. Each Set call hides the section shown last
 * through ResetItem, then records and activates its own section and sets the name and sprites, so
 * a reused card shows a single section.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameUI
{
    /// <summary>
    /// 拿到的信息展示
    /// </summary>
    public class TaskSettleViewItem : UIBehaviour
    {
        private Transform transSurvivor;

        private Image imgHead;

        private Image imgHair;

        private Image imgCloth;

        private Image imgGlass;

        private Image imgDie;

        private Image imgHurt;

        private Transform transEquip;
        private Image imgEquip;

        private Transform transBuilding;
        private Image imgBuilding;

        private Text txtItemName;

        /// <summary>
        /// Section shown by the last Set call, null until the first one. ResetItem hides it.
        /// </summary>
        private Transform currentTrans;

        protected override void BindGameObject()
        {
            base.BindGameObject();
            Transform item = transform;

            transSurvivor = Bind<Transform>(item, "Survivor");
            txtItemName = Bind<Text>(item, "TxtName");

            imgDie = Bind<Image>(transSurvivor, "ImgDied");
            imgHurt = Bind<Image>(transSurvivor, "ImgHurt");
            Transform mask = Bind<Transform>(transSurvivor, "Mask");
            imgHead = Bind<Image>(mask, "ImgFace");
            imgHair = Bind<Image>(mask, "ImgHair");
            imgCloth = Bind<Image>(mask, "ImgCloth");
            imgGlass = Bind<Image>(mask, "ImgGlass");

            transEquip = Bind<Transform>(item, "Equip");
            imgEquip = Bind<Image>(transEquip, "ImgEquip");

            transBuilding = Bind<Transform>(item, "Building");
            imgBuilding = Bind<Image>(transBuilding, "ImgBuilding");
            // 预制体中三个区域初始隐藏，由Set方法显示其一
            foreach (Transform section in new Transform[] { transSurvivor, transEquip, transBuilding })
                section.gameObject.SetActive(false);
        }

        protected override void InitData()
        {
            base.InitData();
        }

        /// <summary>
        /// Shows the equipment section with the template's name and its icon from the task
        /// equipment atlas.
        /// </summary>
        public void SetEquipInfo(Equip equip)
        {
            ResetItem();
            currentTrans = transEquip;
            currentTrans.gameObject.SetActive(true);
            //设置装备的Icon
            txtItemName.text = equip.m_TemplateData.name;
            imgEquip.sprite = LoadAtlasSprite(LoadSpriteType.TASKEQUIPICON,equip.m_TemplateData.icon);
        }

        public void SetSurvivorInfo(Player player, SurvivorType survivortype = SurvivorType.RECRUIT)
        {
            ResetItem();
            // Both badges are cleared first because a reused card may still carry the badge from
            // an earlier survivor.
            imgDie.enabled = false;
            imgHurt.enabled = false;
            currentTrans = transSurvivor;
            currentTrans.gameObject.SetActive(true);
            txtItemName.text = player.m_strName;
            //设置发型
            imgHair.sprite = LoadAtlasSprite(LoadSpriteType.ROLE,player.m_Hairmage);

            //设置头
            imgHead.sprite = LoadAtlasSprite(LoadSpriteType.ROLE,player.m_HeadImage);

            //设置衣服
            imgCloth.sprite = LoadAtlasSprite(LoadSpriteType.ROLE,player.m_BodyImage);

            //设置眼镜
            Sprite sprite = LoadAtlasSprite(LoadSpriteType.OTHER,player.m_SpectaclesImage);
            // A missing glasses sprite hides the glasses image instead of showing an empty one.
            if (sprite != null)
            {
                imgGlass.enabled = true;
                imgGlass.sprite = sprite;
            } else
            {
                imgGlass.enabled = false;
            }

            // RECRUIT, the default, leaves both badges off, while DIE and HURT each turn on one of
            // them.
            if (survivortype == SurvivorType.DIE)
            {
                imgDie.enabled = true;
            } else if (survivortype == SurvivorType.HURT)
            {
                imgHurt.enabled = true;
            }
        }

        public void SetBuildingInfo(MapSquare mapsquare)
        {
            ResetItem();
            currentTrans = transBuilding;
            // The icon name is built from the square type's integer value, so a type whose value
            // is 3 loads build_3.
            imgBuilding.sprite = LoadAtlasSprite(LoadSpriteType.BUILDICON, "build_" + ((int)mapsquare.m_SquareType).ToString());
            txtItemName.text = mapsquare.m_TemplateData.name;
            // Unlike the other Set methods, this one activates the section only after its sprite
            // and name are set.
            currentTrans.gameObject.SetActive(true);
        }

        /// <summary>
        /// This hides only the section the card showed last. Sections that were never shown are
        /// still inactive from BindGameObject.
        /// </summary>
        private void ResetItem()
        {
            if (currentTrans != null)
            {
                currentTrans.gameObject.SetActive(false);
            }
        }
    }
}

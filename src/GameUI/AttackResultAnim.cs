/*
 * Shows the outcome of a zombie attack. isSuccess enables one of two marks, and each result line
 * goes into a pooled Text that fades in with DOTween, each line starting 0.5 s after the one
 * before. The object hides itself at init and on HidePage, which also stops any fades still
 * running.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace GameUI
{
    /// <summary>
    /// 僵尸袭击的结算动画：守住或失守的标记，结算文字逐行淡入
    /// </summary>
    public class AttackResultAnim : UIBehaviour
    {
        private Image imgSuccess;
        private Image imgFail;
        private GameObject goTemp;
        /// <summary> 文字行的池，只增不减，多余的隐藏 </summary>
        private List<Text> listTexts = new List<Text>();

        protected override void BindGameObject()
        {
            base.BindGameObject();
            imgSuccess = Bind<Image>(transform, "ImgSuccess");
            imgFail = Bind<Image>(transform, "ImgFail");
            goTemp = Bind<Transform>(transform, "Content/TxtTemp").gameObject;
            // The template is kept hidden so it never appears as a line; its clones start hidden
            // too, which is why each used line is activated below.
            goTemp.SetActive(false);
        }

        /// <summary> 结算前不显示 </summary>
        protected override void InitData()
        {
            base.InitData();
            gameObject.SetActive(false);
        }

        public void ShowPage(List<string> showText, bool isSuccess)
        {
            gameObject.SetActive(true);
            imgSuccess.enabled = isSuccess;
            imgFail.enabled = !isSuccess;
            for (int i = 0; i < showText.Count; i++)
            {
                if (i > listTexts.Count - 1)
                {
                    listTexts.Add(Utils.CreatNewGameObject(goTemp, goTemp.transform.parent).GetComponent<Text>());
                }
                Text txt = listTexts[i];
                txt.gameObject.SetActive(true);
                txt.text = showText[i];
                // 每行间隔0.5秒淡入
                txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, 0);
                txt.DOFade(1f, 0.5f).SetDelay(0.5f * i);
            }
            for (int i = showText.Count; i < listTexts.Count; i++)
            {
                listTexts[i].gameObject.SetActive(false);
            }
        }

        public override void HidePage()
        {
            base.HidePage();
            for (int i = 0; i < listTexts.Count; i++)
            {
                // Stops pending fades so that old tweens can't change lines after the page is
                // hidden or shown again.
                listTexts[i].DOKill();
            }
            gameObject.SetActive(false);
        }
    }
}

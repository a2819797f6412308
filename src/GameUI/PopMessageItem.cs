/*
 * Animates one toast message. ShowPage places it low and transparent, then tweens it upward while
 * fading in. It holds for the given delay, then moves further up while fading out. When the last
 * move ends, the object is deactivated and isPlaying goes false, which is how PopMessageView knows
 * it can reuse the item.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace GameUI
{
    /// <summary>
    /// 消息提示对象
    /// </summary>
    public class PopMessageItem : UIBehaviour
    {
        private Text txtContent;
        private Image imgBG;
        /// <summary>
        /// These are local Y positions along the path. yMiddle is never assigned here, so it keeps
        /// the float default of 0 and the message rests at local Y 0.
        /// </summary>
        float yStart = -300f;
        float yMiddle;
        float yEnd = 540f;
        public bool isPlaying;


        protected override void BindGameObject()
        {
            base.BindGameObject();
            transform = gameObject.transform;
            txtContent = Bind<Text>(transform, "Text");
            imgBG = Bind<Image>(transform, "ImgBG");
        }

        public override void ShowPage(DataBase data = null)
        {
            base.ShowPage(data);
        }

        public void ShowPage(string str, float delay)
        {
            ResetPosY();
            txtContent.text = str;
            StartAnim(delay);
        }

        private void StartAnim(float delay)
        {
            isPlaying = true;
            // This kills only tweens on the transform. The fade tweens belong to the Image and the
            // Text.
            transform.DOKill();
            //上移 过程
            transform.DOLocalMoveY(yMiddle, 0.5f).SetEase(Ease.OutQuad);
            //Img文案过程
            imgBG.DOFade(1, 0.5f);
            txtContent.DOFade(1, 0.5f);
            //上移 停止过程
            imgBG.DOFade(0, 0.5f).SetDelay(0.5f+delay).SetEase(Ease.InQuad);
            txtContent.DOFade(0, 0.5f).SetDelay(0.5f + delay).SetEase(Ease.InQuad);
            transform.DOLocalMoveY(yEnd, 0.5f).SetDelay(0.5f + delay).SetEase(Ease.InQuad).OnComplete(()=> 
            {
                transform.gameObject.SetActive(false);
                isPlaying = false;
            });
        }

        void ResetPosY()
        {
            transform.localPosition = new Vector3(0f, yStart, 0f);
            // Alpha 0 on both graphics makes each fade-in start from fully transparent.
            txtContent.color = new Color(1f, 1f, 1f, 0f);
            imgBG.color = new Color(1f, 1f, 1f, 0f);
        }
        public override void HidePage()
        {
            base.HidePage();
        }


    }
}

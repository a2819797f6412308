/*
 * Defines the empty base type for data handed to a page when it opens, and a pop-up message type
 * carrying its text and its confirm and cancel callbacks.
 */
namespace GameUI
{
    /// <summary>
    /// 打开界面时传入的数据的基类
    /// </summary>
    public class DataBase
    {
    }

    /// <summary>
    /// 弹窗数据：提示文字，确定与取消的回调
    /// </summary>
    public class PopMessageData : DataBase
    {
        public string Message;
        public System.Action PopMessageSureClickCallBack;
        public System.Action PopMessageCancleClickCallBack;

        public PopMessageData(string message, System.Action sure, System.Action cancel)
        {
            Message = message;
            PopMessageSureClickCallBack = sure;
            PopMessageCancleClickCallBack = cancel;
        }
    }
}

namespace GameUI
{
    /// <summary>
    /// 僵尸袭击界面的数据
    /// </summary>
    public class ZombiesAttackData
    {
        public FormData formData;
    }
}

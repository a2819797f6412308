/// <summary>
/// Maps game text keys to display strings: each static field holds a key equal to its own name,
/// covering error messages, task tags for survivor, food and risk levels, and square tags.
/// GetTextByType passes a key to the GameTextConfig held by ConfigManager.Instance and returns that
/// item's txt.
/// </summary>
public class GameText
{
    public GameText () {
    }
    //GameTextItem

    public static string Error_TaskExecute_Empty = "Error_TaskExecute_Empty";

    //GameTextItem

    //SquareName
    public static string Error_Square_ZombiesGroup = "Error_Square_ZombiesGroup";
    

    #region Task

    //GameTextItem
   
    public static string Tag_Task_NoSurvivor = "Tag_Task_NoSurvivor";
    /// <summary>
    /// Survivor and food tags each come in three variants: No, Bit and Large.
    /// </summary>
    public static string Tag_Task_BitSurvivor = "Tag_Task_BitSurvivor";
    public static string Tag_Task_LargeSurvivor = "Tag_Task_LargeSurvivor"; 

    public static string Tag_Task_NoFood = "Tag_Task_NoFood";
    public static string Tag_Task_BitFood = "Tag_Task_BitFood";
    public static string Tag_Task_LargeFood = "Tag_Task_LargeFood";

    public static string Tag_Task_SafeRisk = "Tag_Task_SafeRisk";
    public static string Tag_Task_TroubleRisk = "Tag_Task_TroubleRisk";
    public static string Tag_Task_DifficultRisk = "Tag_Task_DifficultRisk";
    public static string Tag_Task_HopelessRisk = "Tag_Task_HopelessRisk";

    #endregion

    //Square
    public static string Tag_Square_NoSpy = "Tag_Square_NoSpy";
    public static string Tag_TooFarToFortify = "Tag_TooFarToFortify";

    public static string Tag_Nopopulation = "Tag_Nopopulation";
    public static string Tag_CannotExe = "Tag_CannotExe";
    public static string Tag_GroupStrike = "Tag_GroupStrike";

    #region 接口
    public static string GetTextByType(string textType)
    {
        var item = ConfigManager.Instance.GameTextConfig.GetItemById(textType);
        // An id with no config item yields string.Empty rather than null, so callers can show the
        // result without a null check.
        if (item == null)
            return string.Empty;
        return item.txt;
    }
    #endregion
}

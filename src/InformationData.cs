/*
 * Builds the text of six in-game information pages by filling template lines from the config
 * manager with live figures from UIDataPackaging. Each public page property passes a fixed ID to
 * GetInformationTextByPageID, which fetches a dictionary that maps section tags to lists of
 * template lines and hands it to that page's formatter. The formatters walk the dictionary, choose
 * a section writer by tag (the happiness and science pages treat every entry alike), and append a
 * localized title and indented lines to a StringBuilder. Nothing is cached, so every read of a
 * property rebuilds its page from current data.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class InformationData{
    #region 信息面板全局变量

    /// <summary>
    /// Placeholder tokens that appear inside config template lines. string.Replace swaps them as
    /// exact, case-sensitive text, and a line that lacks a token is left unchanged.
    /// </summary>
    private const string RoomFromBaseBuilding       = "[#RoomFromBaseBuilding]";
    private const string RoomFromApartment          = "[#RoomFromApartment]";
    private const string RoomTotal                  = "[#RoomTotal]";
    

    /// <summary>
    /// Both tokens belong to the fourth room line, so one template line can carry two figures.
    /// </summary>
    private const string RoomLiveSurvivor           = "[#RoomLiveSurvivor]";
    private const string RoomIdle                  = "[#RoomIdle]";
    
    
    /// <summary>
    /// Section tags, not placeholders. The page formatters compare dictionary keys against them to
    /// choose a section writer, and the keys are also passed to GetGameInfomationTitleByTag to
    /// fetch each section heading.
    /// </summary>
    private const string SurvivorTitleBuild         = "[#SurvivorTitleBuild]";
    private const string SurvivorTitleSurvivor      = "[#SurvivorTitleSurvivor]";
    private const string SurvivorTitleEquip         = "[#SurvivorTitleEquip]";
    
    private const string SurvivorExcuting           = "[#SurvivorExcuting]";
    private const string SurvivorIdle               = "[#SurvivorIdle]";
    private const string SurvivorDied               = "[#SurvivorDied]";

    /// <summary>
    /// Per-job tokens, all replaced in one survivor line. Each is paired with a PlayerClass value
    /// in ReplaceSurvivorStr.
    /// </summary>
    private const string LeaderAmount               = "[#LeaderAmount]";
    private const string SoldierAmount              = "[#SoldierAmount]";
    private const string ScavengerAmount            = "[#ScavengerAmount]";
    private const string BuilderAmount              = "[#BuilderAmount]";
    private const string ScientistAmount            = "[#ScientistAmount]";
    private const string FreeAmount                 = "[#FreeAmount]";

    private const string EquipTotal                 = "[#EquipTotal]";
    private const string EquipUsed                  = "[#EquipUsed]";
    private const string EquipUnused                = "[#EquipUnused]";

    /// <summary>
    /// Food section tags. The first one selects the warning writer, which emits text only while
    /// food is scarce.
    /// </summary>
    private const string FoodTitleAlert             = "[#FoodTitleAlert]";
    private const string FoodTitleFood              = "[#FoodTitleFood]";
    private const string FoodTitleGroth             = "[#FoodTitleGroth]";
    private const string FoodTotal                  = "[#FoodTotal]";
    private const string FarmAmount                 = "[#FarmAmount]";
    private const string FarmProductFood            = "[#FarmProductFood]";
    private const string ExtraFood                  = "[#ExtraFood]";
    private const string TotalProductFood           = "[#TotalProductFood]";
    private const string ExpendFoodPerDay           = "[#ExpendFoodPerDay]";
    private const string GainFoodPerDay             = "[#GainFoodPerDay]";

    /// <summary>
    /// Only the values for the last two tokens are used conditionally. They are filled only when
    /// the mission count is non-zero.
    /// </summary>
    private const string HappinessTitleHappiness    = "[#HappinessTitleHappiness]";
    private const string HappinessFromBuilding      = "[#HappinessFromBuilding]";
    private const string HappinessFromEvent         = "[#HappinessFromEvent]";
    private const string HappinessTotal             = "[#HappinessTotal]";
    private const string HappinessGainPerDay        = "[#HappinessGainPerDay]";
    private const string LeaderOrBar                = "[#LeaderOrBar]";

    /// <summary>
    /// Risk page section tags. Difficulty and map share a single-line layout, and defences and
    /// danger use multi-line layouts.
    /// </summary>
    private const string DifficultyTitleDifficult   = "[#DifficultyTitleDifficult]";
    private const string DifficultyTitleMap         = "[#DifficultyTitleMap]";
    private const string DifficultyTitleDefences    = "[#DifficultyTitleDefences]";
    private const string DifficultyTitleDanger      = "[#DifficultyTitleDanger]";
    
    
    private const string GameDifficulty             = "[#GameDifficulty]";
    private const string GameSize                   = "[#GameSize]";
    private const string DefenseFromIdleDefender    = "[#DefenseFromIdleDefender]";
    private const string DefenseFromDutyGuard       = "[#DefenseFromDutyGuard]";
    private const string DefenseFromBuilding        = "[#DefenseFromBuilding]";
    private const string DefenseFromActiveGuard     = "[#DefenseFromActiveGuard]";
    private const string DefenseFromIdleSurvivor    = "[#DefenseFromIdleSurvivor]";
    private const string DefenseTotal               = "[#DefenseTotal]";
    private const string MenaceFromTruantZombies    = "[#MenaceFromTruantZombies]";
    private const string MenaceFromAttackLoss       = "[#MenaceFromAttackLoss]";

    private const string ScienceTitleScience        = "[#ScienceTitleScience]";
    private const string CurrentScientistAchievement= "[#CurrentScientistAchievement]";

    /// <summary>
    /// A text tag, not a placeholder. It is looked up through GetGameTextByStringTag when a list
    /// section has no entries to show.
    /// </summary>
    private const string TextNull                   = "Text_NULL";

    private const string MissionTitleArea           = "[#MissionTitleArea]";
    private const string MissionTitleMission        = "[#MissionTitleMission]";
    private const string BuildingFromRecovered      = "[#BuildingFromRecovered]";
    private const string BuildingNeedToRecover      = "[#BuildingNeedToRecover]";
    private const string CenterRecoverResult        = "[#CenterRecoverResult]";
    
    private const string TaskSurvivorAmount         = "[#TaskSurvivorAmount]";
    private const string TaskName                   = "[#TaskName]";
    private const string SquarName                  = "[#SquarName]";

    /// <summary>
    /// Layout pieces. Every value line is indented by four spaces, and the double newline leaves a
    /// blank line after a section.
    /// </summary>
    private const string WordSpace                  ="    ";
    private const string WordTurnDounbleLine        = "\n\n";
    private const string WordTurnSingleLine         = "\n";


    #endregion

    #region 信息面板对外接口
    /// <summary>
    /// Page ID 0. Each getter call refetches config and reformats, so callers that read it often
    /// pay the full build cost each time.
    /// </summary>
    public static string SurvivorPage{
        get{ return GetInformationTextByPageID(0);}
    }

    /// <summary>
    /// Page ID 1. It includes the warning section only while food is scarce.
    /// </summary>
    public static string FoodPage{
        get{ return GetInformationTextByPageID(1);}
    }

    /// <summary>
    /// Page ID 2. Every dictionary entry is formatted with the happiness layout regardless of its
    /// key.
    /// </summary>
    public static string HappinessPage{
        get{ return GetInformationTextByPageID(2);}
    }

    /// <summary>
    /// Page ID 3. It covers difficulty, map size, defence and danger.
    /// </summary>
    public static string RiskPage{
        get{ return GetInformationTextByPageID(3);}
    }

    /// <summary>
    /// Page ID 4. It lists current scientist achievements or a fallback text.
    /// </summary>
    public static string ScientistPage{
        get{ return GetInformationTextByPageID(4);}
    }

    /// <summary>
    /// Page ID 5. It covers area recovery and ongoing missions.
    /// </summary>
    public static string TaskPage{
        get{ return GetInformationTextByPageID(5);}
    }
    #endregion 

    #region 信息面板方法实现
    /// <summary>
    /// Dispatches on pageID to the matching formatter and converts its builder to a string. Only
    /// IDs 0 to 5 are handled, and any other ID returns null after the config lookup has already
    /// run.
    /// </summary>
    private static string GetInformationTextByPageID(int pageID){
        
        // The dictionary's keys are section tags and its values are the ordered template lines for
        // that section. The section writers index these lines by position.
        Dictionary<string,List<string>> dic = GameManager.GetConfigManager().GetGameInformationDocByPageID(pageID);
        
        switch(pageID){
            case 0:{
                    return FormatSurvivorPage(dic).ToString();
                }
            case 1:{
                    return FormatFoodPage(dic).ToString();
                }
            case 2:{
                    return FormatHappinessPage(dic).ToString();
                }
            case 3:{
                    return FormatRiskPage(dic).ToString();
                }
            case 4:{
                    return FormatScientisPage(dic).ToString();
                }
            case 5:{
                    return FormatTaskPage(dic).ToString();
                }
        }
        return null;
    }

    /// <summary>
    /// Appends the room, survivor and equipment sections in the order the dictionary enumerates
    /// them. Keys that match none of the three tags are skipped without output.
    /// </summary>
    private static StringBuilder FormatSurvivorPage(Dictionary<string,List<string>> dic){
        StringBuilder builder   = new StringBuilder();

        foreach(var item in dic){
            switch(item.Key){
                case SurvivorTitleBuild:{
                        ReplaceRoomStr(builder,item);
                        break;
                    }
                case SurvivorTitleSurvivor:{
                        ReplaceSurvivorStr(builder,item);
                        break;
                    }
                case SurvivorTitleEquip:{
                        ReplaceEquipStr(builder,item);
                        break;
                    }
            }
        }

        return builder;
    }

    /// <summary>
    /// Writes the room section: a title line, then four indented lines, the last followed by a
    /// blank line. The list needs at least four lines, or the List indexer throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private static void ReplaceRoomStr(StringBuilder str,KeyValuePair<string,List<string>> item){
        // The whole composed text goes through string.Format with no arguments, so braces in
        // config text are parsed as format items. Template text must therefore avoid unescaped {
        // and }.
        str.Append(string.Format(
            ConfigManager.Instance.GetGameInfomationTitleByTag(item.Key) + ":\n"));
        str.Append(string.Format(WordSpace + 
            item.Value[0].Replace(RoomFromBaseBuilding,UIDataPackaging.BaseHouse.ToString()) + 
            "\n"));
        str.Append(string.Format(WordSpace + 
            item.Value[1].Replace(RoomFromApartment,UIDataPackaging.RoomFromApartment.ToString()) + 
            "\n"));
        str.Append(string.Format(WordSpace + 
            item.Value[2].Replace(RoomTotal,UIDataPackaging.RoomTotal.ToString()) + 
            "\n"));
        // Two replacements on the same line, for example "[#RoomLiveSurvivor]/[#RoomIdle]" with 5
        // and 3 becomes "5/3".
        string lineValue                    = item.Value[3];
        lineValue                           = lineValue.Replace(RoomLiveSurvivor,
            UIDataPackaging.RoomLiveSurvivor.ToString());
        lineValue                           = lineValue.Replace(RoomIdle,
            UIDataPackaging.RoomIdle.ToString());
        str.Append(string.Format(WordSpace + lineValue + WordTurnDounbleLine));
    }

    /// <summary>
    /// Writes the survivor section from four template lines. The fourth line holds all job counts.
    /// </summary>
    private static void ReplaceSurvivorStr(StringBuilder str,KeyValuePair<string,List<string>> item){
        str.Append(string.Format(
            ConfigManager.Instance.GetGameInfomationTitleByTag(item.Key) + ":\n"));
        str.Append(string.Format(WordSpace + 
            item.Value[0].Replace(SurvivorExcuting,UIDataPackaging.SurvivorExcuting.ToString()) + 
            "\n"));
        str.Append(string.Format(WordSpace + 
            item.Value[1].Replace(SurvivorIdle,UIDataPackaging.SurvivorIdle.ToString()) + 
            "\n"));
        str.Append(string.Format(WordSpace + 
            item.Value[2].Replace(SurvivorDied,UIDataPackaging.SurvivorDied.ToString()) +
            "\n"));

        // Underscores in this line are turned into commas before the tokens are filled. No token
        // contains an underscore, so this step cannot damage them.
        string lineValue                    = item.Value[3];
        lineValue                           = lineValue.Replace('_',',');
        // Each count gets a trailing space. For example, a hypothetical
        // "[#LeaderAmount]_[#SoldierAmount]" with counts 1 and 4 becomes
        // "[#LeaderAmount],[#SoldierAmount]" and then "1 ,4 ".
        lineValue                           = lineValue.Replace(LeaderAmount,
            UIDataPackaging.GetJobCount(Player.PlayerClass.PlayerClass_Leader) + 
            " ");
        lineValue                           = lineValue.Replace(SoldierAmount,
            UIDataPackaging.GetJobCount(Player.PlayerClass.PlayerClass_Police) + 
            " ");
        lineValue                           = lineValue.Replace(ScavengerAmount,
            UIDataPackaging.GetJobCount(Player.PlayerClass.PlayerClass_Explorer) + 
            " ");
        lineValue                           = lineValue.Replace(BuilderAmount,
            UIDataPackaging.GetJobCount(Player.PlayerClass.PlayerClass_Worker) + 
            " ");
        lineValue                           = lineValue.Replace(ScientistAmount,
            UIDataPackaging.GetJobCount(Player.PlayerClass.PlayerClass_Scientist) + 
            " ");
        lineValue                           = lineValue.Replace(FreeAmount,
            UIDataPackaging.GetJobCount(Player.PlayerClass.PlayerClass_Free) + 
            " ");

        str.Append(string.Format(WordSpace + lineValue + WordTurnDounbleLine));
    }

    /// <summary>
    /// Writes the equipment section from three lines. The last line gets no newline, so text from a
    /// later section runs straight on from it.
    /// </summary>
    private static void ReplaceEquipStr(StringBuilder str,KeyValuePair<string,List<string>> item){
        str.Append(string.Format(
            ConfigManager.Instance.GetGameInfomationTitleByTag(item.Key) + ":\n"));
        str.Append(string.Format(WordSpace + 
            item.Value[0].Replace(EquipTotal,UIDataPackaging.EquipCount.ToString()) + 
            "\n"));
        str.Append(string.Format(WordSpace + 
            item.Value[1].Replace(EquipUsed,UIDataPackaging.UsedEquipCount.ToString()) + 
            "\n"));
        str.Append(string.Format(WordSpace + 
            item.Value[2].Replace(EquipUnused,UIDataPackaging.UnUsedEquipCount.ToString())
            ));
    }


    /// <summary>
    /// Same dispatch pattern as the survivor page, over the alert, food and growth tags. Unknown
    /// keys produce nothing.
    /// </summary>
    private static StringBuilder FormatFoodPage(Dictionary<string,List<string>> dic){
        StringBuilder builder   = new StringBuilder();

        foreach(var item in dic){
            switch(item.Key){
                case FoodTitleAlert:{
                        ReplaceWaringStr(builder,item);
                        break;
                    }
                case FoodTitleFood:{
                        ReplaceFoodStr(builder,item);
                        break;
                    }
                case FoodTitleGroth:{
                        ReplaceFoodGainStr(builder,item);
                        break;
                    }
            }
        }

        return builder;
    }

    /// <summary>
    /// Emits nothing unless UIDataPackaging.FoodScarcity is true. When it is, the title and the
    /// first template line are joined on one line with ": " and followed by a blank line.
    /// </summary>
    private static void ReplaceWaringStr(StringBuilder str,
        KeyValuePair<string,List<string>> item){
        if(!UIDataPackaging.FoodScarcity)
            return;
        // The text is formatted twice with no arguments, so a literal brace would have to survive
        // two rounds of format parsing.
        str.Append(string.Format(
            string.Format(ConfigManager.Instance.GetGameInfomationTitleByTag(item.Key)
            + ": " + item.Value[0] + WordTurnDounbleLine)
            ));
    }

    /// <summary>
    /// Writes the food stock section from five template lines. The second line carries both the
    /// farm count and the farm output.
    /// </summary>
    private static void ReplaceFoodStr(StringBuilder str,
        KeyValuePair<string,List<string>> item){
        str.Append(string.Format(
            ConfigManager.Instance.GetGameInfomationTitleByTag(item.Key) + ":\n"));
        str.Append(string.Format(WordSpace + 
            item.Value[0].Replace(FoodTotal,UIDataPackaging.FoodTotal.ToString()) + 
            "\n"));
        string lineValue                    = item.Value[1];
        lineValue                           = lineValue.Replace(FarmAmount,
            UIDataPackaging.FarmCount.ToString());
        lineValue                           = lineValue.Replace(FarmProductFood,
            UIDataPackaging.FarmProductFood.ToString());
        str.Append(string.Format(WordSpace + lineValue + "\n"));
        str.Append(string.Format(WordSpace + 
            item.Value[2].Replace(ExtraFood,UIDataPackaging.FarmExtraFood.ToString()) + 
            "\n"));
        str.Append(string.Format(WordSpace + 
            item.Value[3].Replace(TotalProductFood,
                UIDataPackaging.TotalProductFood.ToString()) + 
            "\n"));
        // This last line ends the section with a blank line, which separates it from the growth
        // line.
        str.Append(string.Format(WordSpace + 
            item.Value[4].Replace(ExpendFoodPerDay,
            UIDataPackaging.RoomLiveSurvivor.ToString()) + WordTurnDounbleLine));
    }

    /// <summary>
    /// Prints the daily change as a magnitude and picks the prefix line by sign. A positive
    /// FoodGrowth uses Value[0], and zero or negative uses Value[1]. Both cases then append
    /// Value[2] with the magnitude.
    /// </summary>
    private static void ReplaceFoodGainStr(StringBuilder str,
        KeyValuePair<string,List<string>> item){
        // For example, a FoodGrowth of -7 gives growth 7 and takes the else branch, so the result
        // is Value[1] followed by Value[2] with "7". A growth of 0 also takes the else branch.
        int growth                          = UnityEngine.Mathf.Abs(UIDataPackaging.FoodGrowth);
        if(UIDataPackaging.FoodGrowth > 0){
            str.Append(string.Format(WordSpace + item.Value[0] + 
                item.Value[2].Replace(GainFoodPerDay,growth.ToString())
                ));
        }else{
            str.Append(string.Format(WordSpace + item.Value[1] + 
                item.Value[2].Replace(GainFoodPerDay,growth.ToString())
                ));
        }
    }

    /// <summary>
    /// Applies the happiness layout to every entry without checking its key. Each entry needs at
    /// least three lines, and a fourth when the mission count is non-zero.
    /// </summary>
    private static StringBuilder FormatHappinessPage(Dictionary<string,List<string>> dic){
        StringBuilder builder   = new StringBuilder();
        foreach(var item in dic){
            builder.Append(string.Format(
                ConfigManager.Instance.GetGameInfomationTitleByTag(item.Key) + ":\n"));
            builder.Append(string.Format(WordSpace + 
                item.Value[0].Replace(HappinessFromBuilding,
                UIDataPackaging.HappinessFromBuilding.ToString()) + 
                "\n"));
            builder.Append(string.Format(WordSpace + 
                item.Value[1].Replace(HappinessFromEvent,
                UIDataPackaging.HappinessFromEvent.ToString()) + 
                "\n"));
            builder.Append(string.Format(WordSpace + 
                item.Value[2].Replace(HappinessTotal,
                UIDataPackaging.HappinessTotal.ToString()) + 
                "\n"));
            // The per-day line is written only when HappinessMissionCount is non-zero. That line
            // gets no newline, so the next entry's title would follow on the same line.
            if(UIDataPackaging.HappinessMissionCount != 0f){
                string lineValue    = item.Value[3];
                lineValue           = lineValue.Replace(HappinessGainPerDay,
                    UIDataPackaging.HappinessGainPerDay.ToString());
                lineValue           = lineValue.Replace(LeaderOrBar,
                    UIDataPackaging.HappinessMissionCount.ToString());
                builder.Append(string.Format(WordSpace + lineValue));
            }
        }
        
        return builder;
    }

    /// <summary>
    /// Dispatches the four risk sections by tag. Output follows the dictionary's enumeration order,
    /// not the order of the cases.
    /// </summary>
    private static StringBuilder FormatRiskPage(Dictionary<string,List<string>> dic){
        StringBuilder builder   = new StringBuilder();
        foreach(var item in dic){
            switch(item.Key){
                case DifficultyTitleDifficult:{
                        ReplaceDifficultyStr(builder,item);
                        break;
                    }
                case DifficultyTitleMap:{
                        ReplaceSizeStr(builder,item);
                        break;
                    }
                case DifficultyTitleDefences:{
                        ReplaceDefenseStr(builder,item);
                        break;
                    }
                case DifficultyTitleDanger:{
                        ReplaceMenaceStr(builder,item);
                        break;
                    }
            }
        }

        return builder;
    }

    /// <summary>
    /// The title ends with ":" and no newline, so the indented difficulty value shares the title's
    /// line. Difficulty is inserted as is, without ToString, so it is already text.
    /// </summary>
    private static void ReplaceDifficultyStr(StringBuilder str,
        KeyValuePair<string,List<string>> item){
        str.Append(string.Format(
            ConfigManager.Instance.GetGameInfomationTitleByTag(item.Key) + ":"));
        str.Append(string.Format(WordSpace + 
            item.Value[0].Replace(GameDifficulty,UIDataPackaging.Difficulty) + 
            "\n"));
    }

    /// <summary>
    /// Same one-line layout as the difficulty section, filled with MapSize.
    /// </summary>
    private static void ReplaceSizeStr(StringBuilder str,
        KeyValuePair<string,List<string>> item){
        str.Append(string.Format(
            ConfigManager.Instance.GetGameInfomationTitleByTag(item.Key) + ":"));
        str.Append(string.Format(WordSpace + 
            item.Value[0].Replace(GameSize,UIDataPackaging.MapSize) + 
            "\n"));
    }

    /// <summary>
    /// Writes the defence section from six template lines, one figure per line, and the total comes
    /// last. It requires at least six entries in the list.
    /// </summary>
    private static void ReplaceDefenseStr(StringBuilder str,
        KeyValuePair<string,List<string>> item){
        str.Append(string.Format(
            ConfigManager.Instance.GetGameInfomationTitleByTag(item.Key) + ":\n"));
        str.Append(string.Format(WordSpace + 
            item.Value[0].Replace(DefenseFromIdleDefender,
            UIDataPackaging.SurvivorIdle.ToString()) + 
            "\n"));
        str.Append(string.Format(WordSpace + 
            item.Value[1].Replace(DefenseFromDutyGuard,
            UIDataPackaging.GuardDefencerCount.ToString()) + 
            "\n"));
        str.Append(string.Format(WordSpace + 
            item.Value[2].Replace(DefenseFromBuilding,
            UIDataPackaging.DefenseFromBuilding.ToString()) + 
            "\n"));
        str.Append(string.Format(WordSpace + 
            item.Value[3].Replace(DefenseFromActiveGuard,
            UIDataPackaging.DefenseFromGuardDefencer.ToString()) + 
            "\n"));
        str.Append(string.Format(WordSpace + 
            item.Value[4].Replace(DefenseFromIdleSurvivor,
            UIDataPackaging.DefenseFromIdleDefencer.ToString()) + 
            "\n"));
        str.Append(string.Format(WordSpace + 
            item.Value[5].Replace(DefenseTotal,
            UIDataPackaging.TotolDef.ToString()) + 
            "\n"));
    }

    /// <summary>
    /// Writes the danger section from two lines. The second line has no trailing newline, so
    /// whatever the builder receives next follows it directly.
    /// </summary>
    private static void ReplaceMenaceStr(StringBuilder str,
        KeyValuePair<string,List<string>> item){
        str.Append(string.Format(
            ConfigManager.Instance.GetGameInfomationTitleByTag(item.Key) + ":\n"));
        str.Append(string.Format(WordSpace + 
            item.Value[0].Replace(MenaceFromTruantZombies,
            UIDataPackaging.ZombieCount.ToString()) + 
            "\n"));
        str.Append(string.Format(WordSpace + 
            item.Value[1].Replace(MenaceFromAttackLoss,
            UIDataPackaging.Danger.ToString())
            ));
    }

    /// <summary>
    /// For each entry, writes its title and then either one line per current achievement or a
    /// single fallback text. Only the entry's first template line is used.
    /// </summary>
    private static StringBuilder FormatScientisPage(Dictionary<string,List<string>> dic){
        StringBuilder builder   = new StringBuilder();
        foreach(var item in dic){
            builder.Append(string.Format(
                ConfigManager.Instance.GetGameInfomationTitleByTag(item.Key) + ":\n"));
            if(UIDataPackaging.CurrentScientistAchievement.Count > 0){
                // The same template line is reused for each achievement. For example, with two
                // achievements and the template "- [#CurrentScientistAchievement]", the output is
                // two indented lines, one for each achievement string.
                foreach(var str in UIDataPackaging.CurrentScientistAchievement){
                    string lineValue    = item.Value[0];
                    builder.Append(string.Format(WordSpace + 
                        lineValue.Replace(CurrentScientistAchievement,str) + 
                        "\n"));
                }
            }else{
                // AppendLine ends the fallback with Environment.NewLine and adds no indent, unlike
                // the "\n"-terminated value lines.
                builder.AppendLine(ConfigManager.Instance.GetGameTextByStringTag(TextNull));    
            }   
        }

        return builder;
    }

    /// <summary>
    /// Dispatches area and mission sections by tag. Keys outside those two are skipped.
    /// </summary>
    private static StringBuilder FormatTaskPage(Dictionary<string,List<string>> dic){
        StringBuilder builder   = new StringBuilder();
        foreach(var item in dic){
            switch(item.Key){
                case MissionTitleArea:{
                        ReplaceSquareStr(builder,item);
                        break;
                    }
                case MissionTitleMission:{
                        ReplaceContinuedTaskStr(builder,item);
                        break;
                    }
            }
        }

        return builder;
    }

    /// <summary>
    /// Writes the area section. The first line shows recovered versus total buildings, and the
    /// second shows the hall recovery state.
    /// </summary>
    private static void ReplaceSquareStr(StringBuilder str,
        KeyValuePair<string,List<string>> item){
        str.Append(string.Format(
            ConfigManager.Instance.GetGameInfomationTitleByTag(item.Key) + ":\n"));
        string lineValue                    = item.Value[0];
        lineValue                           = lineValue.Replace(BuildingFromRecovered,
            UIDataPackaging.BuildingRecovered.ToString());
        lineValue                           = lineValue.Replace(BuildingNeedToRecover,
            UIDataPackaging.TotalBuildCount.ToString());
        str.Append(string.Format(WordSpace + lineValue + "\n"));
        lineValue                           = item.Value[1];
        // Option list 20 is read by position. Index 0 is used when HallRecovered is true and index
        // 1 otherwise, so that list must hold at least two entries.
        if(UIDataPackaging.HallRecovered){
            lineValue                       = lineValue.Replace(CenterRecoverResult,
                ConfigManager.Instance.GetInformationOpitions(20)[0]);
        }else{
            lineValue                       = lineValue.Replace(CenterRecoverResult,
                ConfigManager.Instance.GetInformationOpitions(20)[1]);
        }
        
        str.Append(string.Format(WordSpace + lineValue + WordTurnDounbleLine));
               
    }

    /// <summary>
    /// Lists each ongoing mission on its own indented line, filled from one template, or writes the
    /// fallback text when the mission list is empty.
    /// </summary>
    private static void ReplaceContinuedTaskStr(StringBuilder str,
        KeyValuePair<string,List<string>> item){
        str.Append(string.Format(
            ConfigManager.Instance.GetGameInfomationTitleByTag(item.Key) + ":\n"));
        // MissionDatas is called once and reused, so the count check and the loop see the same
        // list.
        List<PackingMissionData> dataList   = UIDataPackaging.MissionDatas();
        if(dataList.Count > 0){
            foreach(var data in dataList){
                // The template is copied afresh for each mission, so replacements never carry over
                // from one mission to the next.
                string lineValue    = item.Value[0];
                lineValue           = lineValue.Replace(TaskSurvivorAmount,
                    data.count.ToString());
                lineValue           = lineValue.Replace(TaskName,data.missionName);
                lineValue           = lineValue.Replace(SquarName,data.squareName);
                str.Append(string.Format(WordSpace + lineValue + "\n"));
            }   
        }else{
            str.AppendLine(ConfigManager.Instance.GetGameTextByStringTag(TextNull));
        }
    }
    #endregion
}

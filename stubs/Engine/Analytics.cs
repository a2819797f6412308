// Stand-in for the TalkingData analytics plug-in (not the game): the calls are kept in memory,
// nothing leaves the machine.
using System.Collections.Generic;

public enum AccountType { ANONYMOUS }

public class TDGAAccount
{
    public string AccountId { get; private set; }
    public string AccountName { get; private set; }
    public AccountType Type { get; private set; }
    public int Level { get; private set; }

    public static TDGAAccount SetAccount(string accountId) { return new TDGAAccount { AccountId = accountId }; }
    public void SetAccountName(string accountName) { AccountName = accountName; }
    public void SetAccountType(AccountType type) { Type = type; }
    public void SetLevel(int level) { Level = level; }
}

public static class TDGAMission
{
    /// <summary>"begin NAME" / "completed NAME", in call order.</summary>
    public static readonly List<string> Calls = new List<string>();

    public static void OnBegin(string missionId) { Calls.Add("begin " + missionId); }
    public static void OnCompleted(string missionId) { Calls.Add("completed " + missionId); }
}

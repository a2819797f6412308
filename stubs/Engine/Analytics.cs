// Stand-in for the TalkingData analytics plug-in (not the game): the calls do nothing, nothing
// leaves the machine.
public enum AccountType { ANONYMOUS }

public class TDGAAccount
{
    public static TDGAAccount SetAccount(string accountId) { return new TDGAAccount(); }
    public void SetAccountName(string accountName) { }
    public void SetAccountType(AccountType type) { }
    public void SetLevel(int level) { }
}

public static class TDGAMission
{
    public static void OnBegin(string missionId) { }
    public static void OnCompleted(string missionId) { }
}

/*
 * Resolves one zombie attack on the square at (x, y) by comparing defense with the number of
 * incoming zombies, and returns a FormData for the attack screen. The game state changes right
 * away, before that form is shown. On a hold, the attack kills the group's zombies and then
 * zombies on adjacent squares. On a breach, it takes squares, harms idle players and lowers
 * happiness. The form carries the attribute changes, the lost squares, the hurt and dead players,
 * and a '#'-joined text. KillSurroundingZombies takes zombies off adjacent squares and adds them
 * to the kill statistic.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 僵尸袭击的结算: 防御力对僵尸数。守住时进攻的僵尸被消灭; 失守时失去地块, 留守的幸存者伤亡
/// </summary>
public class ZombiesAttackEvent
{
    /// <summary>
    /// 袭击 (x,y) 处的边界地块。random: 随机袭击, 来袭僵尸为周围僵尸的 30%..70%; 否则尸群与周围僵尸一起进攻
    /// </summary>
    public static FormData ZombiesAttack(int x, int y, bool random)
    {
        GameManager gm = GameManager.GetGameManager();
        FormData form = new FormData(ShowType.ZombiesAttack);
        int defense = gm.CalculateDefense();
        int zombies;
        int groupCount = 0;
        if (random)
        {
            int around = gm.CalculateAroundZombies(true);
            // Multiplying before dividing keeps integer precision, and Range(30, 71) yields
            // 30..70. For example, around 50 gives 15..35 zombies, and around 0 gives 0, which Max
            // lifts to 1.
            zombies = Mathf.Max(1, around * UnityEngine.Random.Range(30, 71) / 100);
        }
        else
        {
            // Only group attacks set groupCount, so random attacks kill no group zombies below.
            groupCount = GameManager.GetZombiesManager().ZombiesGroupCount;
            zombies = gm.CalculateAroundZombies(false);
        }
        // 凝固汽油弹: 来袭僵尸减少三分之一
        if (ScienceManager.NapalmBomb)
        {
            // Integer division means fewer than 3 zombies are not reduced: 10 becomes 7, and 2
            // stays 2.
            zombies -= zombies / 3;
        }
        form.UpdateAttriItem(AttriType.Defense, defense);
        form.UpdateAttriItem(AttriType.Zombies, zombies);

        List<string> lines = new List<string>();
        lines.Add(string.Format("防御力 {0}", defense));
        lines.Add(string.Format("来袭僵尸 {0}", zombies));

        // A tie goes to the defenders.
        if (zombies <= defense)
        {
            form.ZombieAttackSuccess = 0;
            // The group's share is capped at the attackers, and adjacent squares supply the rest.
            // With group 10 and zombies 25, killed is 10 plus up to 15. With group 40 and zombies
            // 25, it is 25 plus 0. The group's share is added to KillZombiesCount here because
            // KillSurroundingZombies counts only its own kills.
            int group = Mathf.Min(groupCount, zombies);
            int killed = group + KillSurroundingZombies(zombies - group);
            GameData.KillZombiesCount += group;
            form.UpdateAttriItem(AttriType.ZombiesKilled, killed);
            lines.Add(string.Format("守住了防线, 消灭僵尸 {0}", killed));
        }
        else
        {
            form.ZombieAttackSuccess = 1;
            int over = zombies - defense;
            // Even on a breach, defenders kill up to defense zombies from adjacent squares; the
            // group itself is not counted.
            int killed = KillSurroundingZombies(defense);
            form.UpdateAttriItem(AttriType.ZombiesKilled, killed);

            // 失去地块: 被袭击的一块, 每超出防御力一倍多失去一块, 至多 3 块, 尽量保留一块
            MapSquareManager msm = GameManager.GetMapSquareManager();
            // With defense 10 and zombies 25, over is 15 and 1 + 15/10 gives 2 squares. Zombies 40
            // gives 4, clamped to 3. Max(defense, 1) avoids dividing by zero when defense is 0.
            int loseCount = Mathf.Clamp(1 + over / Mathf.Max(defense, 1), 1, 3);
            // One owned square is always kept: with one square nothing is lost, and with two at
            // most one is.
            loseCount = Mathf.Min(loseCount, msm.m_listHaveSquare.Count - 1);
            foreach (MapSquare square in msm.GetMapLoseSquare(x, y, loseCount))
            {
                msm.OnLoseSquares(square);
                form.m_Lossquare.Add(square);
            }
            // This counts the squares GetMapLoseSquare actually returned, which may be fewer than
            // loseCount.
            form.UpdateAttriItem(AttriType.Building, -form.m_Lossquare.Count);

            // 留守者伤亡: 每超出20只一人, 1..3人, 按受伤率决定受伤或死亡
            List<Player> idles = GameManager.GetPlayerManager().GetIdlePlayer();
            // With multiplier 1, over 15 gives ceil(0.75) = 1 and over 45 gives 3. Even a small
            // breach hurts one player. The idle count caps the result, so with nobody idle it is
            // 0.
            int hurtCount = Mathf.Min(Mathf.Clamp(Mathf.CeilToInt(over / 20f * GameData.lossMultiplier()), 1, 3), idles.Count);
            for (int i = 0; i < hurtCount; i++)
            {
                Player p = Tools.RandomListItem(idles);
                // Removing the pick stops one player being hit twice.
                idles.Remove(p);
                // Range(0, 100) gives 0..99, so the injure chance is injureBaseRate + 30 percent;
                // otherwise the player dies. A base of 70 or more always injures.
                bool injure = UnityEngine.Random.Range(0, 100) < GameData.injureBaseRate + 30;
                p.UpdatePlayerState(injure ? Player.PlayerState.PlayerState_Injured : Player.PlayerState.PlayerState_Death);
                (injure ? form.m_InjuredPlayers : form.m_DeathPlayers).Add(p);
            }
            if (form.m_DeathPlayers.Count > 0)
            {
                form.UpdateAttriItem(AttriType.Death, form.m_DeathPlayers.Count);
            }
            if (form.m_InjuredPlayers.Count > 0)
            {
                form.UpdateAttriItem(AttriType.Injured, form.m_InjuredPlayers.Count);
            }
            GameData.UpdateHappiness(-5);
            form.UpdateAttriItem(AttriType.Happiness, -5);

            lines.Add(string.Format("防线失守, 失去地块 {0}", form.m_Lossquare.Count));
            lines.Add(string.Format("死亡 {0}, 受伤 {1}", form.m_DeathPlayers.Count, form.m_InjuredPlayers.Count));
        }
        // The result lines are joined with '#' as separator.
        form.ShowText = string.Join("#", lines.ToArray());
        return form;
    }

    /// <summary>
    /// 消灭相邻地块上的僵尸, 至多 count 只, 返回实际消灭数并计入统计
    /// </summary>
    public static int KillSurroundingZombies(int count)
    {
        // Walks adjacent squares in list order and drains each until count is reached. For
        // example, count 10 over squares holding 4, 0 and 9 takes 4, 0 and 6. A count of 0 or less
        // kills nothing, and fewer zombies nearby gives a smaller result.
        int killed = 0;
        foreach (MapSquare square in GameManager.GetMapSquareManager().m_listAdjoinSquare)
        {
            if (killed >= count)
            {
                break;
            }
            int n = Mathf.Min(square.m_iNumZombies, count - killed);
            square.MinusZombies(n);
            killed += n;
        }
        GameData.KillZombiesCount += killed;
        return killed;
    }
}

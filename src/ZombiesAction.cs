/**
 * 每回合丧尸自然出生和行动
 */
using System.Collections.Generic;
using UnityEngine;

public class ZombiesAction : IRun
{
    public ZombiesAction()
    {

    }

    /// <summary>
    /// Spawning runs before moving, and the method always returns false without calling Finish.
    /// </summary>
    public bool Run(int day)
    {
        spawnRegularZombies();
        moveRegularZombies();
        return false;
    }

    /// <summary>
    /// Each successful pick adds one zombie to a random spawn square, up to
    /// GameData.numActiveZombies in total. Because maxTry resets on every success, the loop gives
    /// up only after numActiveZombies * 10 failed picks in a row. For example, with
    /// numActiveZombies at 5, at most 5 zombies are added, and 50 consecutive misses end the pass.
    /// </summary>
    protected void spawnRegularZombies()
    {
        List<MapSquare> allSpawningSquaresArr = GameManager.GetMapSquareManager().spawnSquares();
        if (allSpawningSquaresArr.Count <= 0)
        {
            return;
        }
        int numSpawned = 0;
        int maxTry = 0;

        while (numSpawned < GameData.numActiveZombies && maxTry < GameData.numActiveZombies * 10)
        {
            if (allSpawningSquaresArr.Count <= 0)
            {
                break;
            }
            maxTry += 1;
            // The integer Range excludes its upper bound, so the index always falls within [0,
            // Count).
            int randomSquareIndex = UnityEngine.Random.Range(0, allSpawningSquaresArr.Count);
            MapSquare mapSquare =
                allSpawningSquaresArr[randomSquareIndex];
            // Squares with a mission in progress cannot receive zombies.
            if (mapSquare.m_currentMission != null)
            {
                continue;
            }
            if (mapSquare.m_iNumZombies >= GameData.maxZombiesPerSquare)
            {
                continue;
            }

            maxTry = 0;
            mapSquare.m_iNumZombies += 1;
            numSpawned += 1;
            // A square that has just become full is dropped from the candidate list, so later
            // picks are not wasted on it. If the list empties, the loop breaks.
            if (mapSquare.m_iNumZombies >= GameData.maxZombiesPerSquare)
            {
                allSpawningSquaresArr.Remove(mapSquare);
            }
        }
    }

    /// <summary>
    /// Each success moves one zombie from a random zombified square to the square
    /// FindNextPosToHaveSquare returns for it. This uses the same total and consecutive-miss budget
    /// as spawning.
    /// </summary>
    protected void moveRegularZombies()
    {
        List<MapSquare> zombifiedSquareArr = GameManager.GetMapSquareManager().ZombifiedSquares();
        if (zombifiedSquareArr.Count <= 0)
        {
            return;
        }
        int numMoved = 0;
        int maxTry = 0;
        while (numMoved < GameData.numActiveZombies && maxTry < GameData.numActiveZombies * 10)
        {
            if (zombifiedSquareArr.Count <= 0)
            {
                break;
            }
            maxTry += 1;
            int randomSquareIndex = UnityEngine.Random.Range(0, zombifiedSquareArr.Count);
            MapSquare mapSquare =
                zombifiedSquareArr[randomSquareIndex];
            MapSquare availableSquare = GameManager.GetMapSquareManager().FindNextPosToHaveSquare(
                mapSquare, 1
            );

            if (availableSquare == null)
            {
                continue;
            }
            //兵营遣散群殴的时候，3天进不去兵营
            if (GameData.G_iDay <= availableSquare.m_iClearZombiesDay + 2)
            {
                continue;
            }
            if (availableSquare.m_currentMission != null)
            {
                continue;
            }
            if (availableSquare.m_iNumZombies >= GameData.maxZombiesPerSquare)
            {
                continue;
            }
            maxTry = 0;
            int numToMove = 1;

            // After the full-square check above, this test always passes while numToMove is 1.
            if (availableSquare.m_iNumZombies + numToMove <= GameData.maxZombiesPerSquare)
            {
                mapSquare.m_iNumZombies -= numToMove;
                availableSquare.m_iNumZombies += numToMove;
                if (mapSquare.m_iNumZombies <= 0)
                {
                    zombifiedSquareArr.Remove(mapSquare);
                    mapSquare.m_iNumZombies = 1;
                }
                // Only completed moves count toward the total, and maxTry was already reset above.
                numMoved += numToMove;
            }
        }
    }

	/// <summary>
	/// Advancing the game is left to GoNext.
	/// </summary>
	public void Finish()
	{
        GameManager.GetGameManager().GoNext();
	}

}

/*
 * On turns that qualify, this picks a random border square and raises a zombie attack there by
 * sending a UI event. While the attack form is pending, Attack returns true. The form's callback
 * counts the attack, dispatches a LossArea event for each lost square and then calls Finish to
 * advance the game. Every other outcome returns false and sends no event.
 */
using System;
using System.Collections.Generic;
using UIContent;
using UnityEngine;
using static UnityEngine.Random;

public class ZombiesRandomAttackAction : IRun
	{
		public ZombiesRandomAttackAction()
		{
		}

		public bool Run(int day)
		{
			return Attack(day);
		}

		private bool Attack(int day)
		{
  
      int atkday = GameManager.GetGameManager().m_zombiesManager.ZomibesAtkDay;
      // No random attack happens on the day the zombie manager has set for its own attack.
      if (atkday == day)
      {
        return false;
      }
      // The BrightSunshine flag is used up here, so it cancels exactly one attack check.
      if (ScienceManager.BrightSunshine)
      {
        ScienceManager.BrightSunshine = false;
				return false;
      }
			if (day < 3)
			{
				return false;
			}
			// Range(0, 100) yields 0 to 99, so a chance of 30 fires 30 times in 100. Day 3 always
			// attacks once the earlier checks pass.
			if (UnityEngine.Random.Range(0, 100) < GameData.zombieAttackChance || day == 3)
			{
				List<MapSquare> wallMapSquareList = GameManager.GetMapSquareManager().m_listBorderSquare;
				if (wallMapSquareList.Count <= 0)
				{
					return false;
				}
				int index = UnityEngine.Random.Range(0, wallMapSquareList.Count);
				var square = wallMapSquareList[index];
				GameManager.GetMapSquareManager().GetSquaresPos(square, out int x, out int y);
				var formData =ZombiesAttackEvent.ZombiesAttack(x, y, true);
				// The callback ignores its bool argument.
				formData.m_YesOrNoBackCall = new FormData.FormBackCall((bool b)=> {
          GameData.ZombiesRandomAtkCount++;
          if(formData.m_Lossquare.Count>0)
          {
            foreach(var item in formData.m_Lossquare)
            {
              GameManager.GetMapSquareManager().GetSquaresPos(item, out int itemX,out int itemY);
              MapEventManager.Instance.Dispatch<int,int>(EventId.LossArea,itemX,itemY);
            }
          }
					Finish();
				});
				UIEventCenter.Instance.EventSend(UIEventID.UIEventID_ZombiesAttack, new ZombiesAttackDataEvent(formData));
				return true;
			}
			return false;
		}

		public void Finish()
		{
			GameManager.GetGameManager().GoNext();
		}
	}

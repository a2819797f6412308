/*
 * Keeps settle text items in a serialized asset list. Lookup scans the list in order and returns
 * the first item whose int id matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameSettleTextConfig : ScriptableObject
{
	[SerializeField]
	public List<GameSettleTextItem> DataList = new List<GameSettleTextItem> ();

	public void AddItem(GameSettleTextItem _item) {
		DataList.Add (_item);
	}

	public GameSettleTextItem GetItemById(int _id) {
		foreach (GameSettleTextItem item in DataList) {
			if (item.id == _id) {
				return item;
			}
		}

		// Returns null when no id matches, so callers must check.
		return null;
	}
}

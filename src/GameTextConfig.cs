/*
 * Keeps game text items, keyed by string id, in a serialized asset list. Lookup returns the first
 * match or null.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameTextConfig : ScriptableObject
{
	[SerializeField]
	public List<GameTextItem> DataList = new List<GameTextItem> ();

	public void AddItem(GameTextItem _item) {
		DataList.Add (_item);
	}

	public GameTextItem GetItemById(string _id) {
		foreach (GameTextItem item in DataList) {
			if (item.id == _id) {
				return item;
			}
		}

		return null;
	}
}

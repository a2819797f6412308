/*
 * Keeps name text items in a serialized asset list. Lookup by int id returns the first match, or
 * null if none.
 */
using UnityEngine;
using System.Collections.Generic;

public class NameTextConfig : ScriptableObject
{
	[SerializeField]
	public List<NameTextItem> DataList = new List<NameTextItem> ();

	public void AddItem(NameTextItem _item) {
		DataList.Add (_item);
	}

	public NameTextItem GetItemById(int _id) {
		foreach (NameTextItem item in DataList) {
			if (item.id == _id) {
				return item;
			}
		}

		return null;
	}
}

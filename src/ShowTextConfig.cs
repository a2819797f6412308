/*
 * Keeps show text items in a serialized asset list. Lookup by int id returns the first match, or
 * null if none.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowTextConfig : ScriptableObject
{
	[SerializeField]
	public List<ShowTextItem> DataList = new List<ShowTextItem> ();

	public void AddItem(ShowTextItem _item) {
		DataList.Add (_item);
	}

	public ShowTextItem GetItemById(int _id) {
		foreach (ShowTextItem item in DataList) {
			if (item.id == _id) {
				return item;
			}
		}

		return null;
	}
}

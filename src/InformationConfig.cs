/*
 * Keeps information items in a serialized asset list. GetItemById walks the list and returns the
 * first item with the given int id, or null.
 */
using UnityEngine;
using System.Collections.Generic;

public class InformationConfig : ScriptableObject
{
	[SerializeField]
	public List<InformationItem> DataList = new List<InformationItem> ();

	public void AddItem(InformationItem _item) {
		DataList.Add (_item);
	}

	public InformationItem GetItemById(int _id) {
		foreach (InformationItem item in DataList) {
			if (item.id == _id) {
				return item;
			}
		}

		return null;
	}
}

/*
 * Keeps zombie attack text items, keyed by string id, in a serialized asset list. Lookup scans in
 * insertion order.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZombieAttackTextConfig : ScriptableObject
{
	[SerializeField]
	public List<ZombieAttackTextItem> DataList = new List<ZombieAttackTextItem> ();

	public void AddItem(ZombieAttackTextItem _item) {
		DataList.Add (_item);
	}

	public ZombieAttackTextItem GetItemById(string _id) {
		foreach (ZombieAttackTextItem item in DataList) {
			if (item.id == _id) {
				return item;
			}
		}

		// Null here means no item matched, including when the list is empty.
		return null;
	}
}

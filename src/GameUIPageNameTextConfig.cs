/*
 * Keeps UI page name text items in a serialized asset list. GetItemById does a linear search by
 * int id.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameUIPageNameTextConfig : ScriptableObject
{
    [SerializeField]
    public List<GameUIPageNameTextItem> DataList = new List<GameUIPageNameTextItem>();

    public void AddItem(GameUIPageNameTextItem _item)
    {
        // Appends without checking for duplicates, so an item with a repeated id is stored, but
        // lookup only returns the earlier one.
        DataList.Add(_item);
    }

    public GameUIPageNameTextItem GetItemById(int _id)
    {
        foreach (GameUIPageNameTextItem item in DataList)
        {
            if (item.id == _id)
            {
                return item;
            }
        }

        return null;
    }
}

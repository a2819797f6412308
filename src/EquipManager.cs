/*
 * Keeps the game's equips in ListEquip and gives each one the id held in a counter, which every
 * creation advances. InitData resets the list and, for a loaded game, rebuilds each saved equip
 * from its template id and restores its id and user; Save writes them back. Random creation picks
 * a template by weighted chance. The creation methods return the equip without adding it to the
 * list, so callers use AddEquip. Unequipping goes through the player found by m_UserId.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipManager
{
    public List<Equip> ListEquip { get; private set; }
    private int m_equipId;

    public enum EquipType
    {
        Weapon = 1,
        Armor = 2,
        Prop = 3,
        Pet = 9,
    }

    public EquipManager()
    {

    }

    public void InitData(Save loadData)
    {
        // Reset on every call, so ids start at 1 for a new game.
        m_equipId = 1;
        ListEquip = new List<Equip>();
        if(loadData == null)
        {
            return;
        }

        int MaxId = 0;
        foreach(Save.SaveEquipInfo saveEquipInfo in loadData.m_listEquip)
        {
            // This call also advances m_equipId, but the saved id overwrites the new one, and the
            // counter is reset from MaxId after the loop.
            Equip equip = CreateEquipByTemplateID(saveEquipInfo.templateId);
            if(equip == null)
            {
                Tools.LogError("Error:Create Equip failed,data may null " + saveEquipInfo.templateId);
                continue;
            }
            equip.id = saveEquipInfo.id;
            if (equip.id > MaxId)
            {
                MaxId = equip.id;
            }
            if (saveEquipInfo.iUserId > 0)
            {
               equip.m_UserId = saveEquipInfo.iUserId;
               
            }
            AddEquip(equip);
        }
        // Numbering continues after the highest restored id, so new equips do not reuse one: with
        // ids 3, 7 and 5 the next is 8, and with no equips it stays 1.
        m_equipId = MaxId + 1;
        return;
    }
    public void Save(Save tSave)
    {
        if(Tools.IsListNullOrEmpty(ListEquip))
        {
            return;
        }

        foreach (Equip equip in ListEquip)
        {
            var save = new Save.SaveEquipInfo
            {
                id = equip.id,
                iUserId = equip.m_UserId>0?equip.m_UserId:-1,
                templateId = equip.m_TemplateData.id
            };
            tSave.m_listEquip.Add(save);
        }
    }

    public Equip CreateRandomEquip(bool hasPet = true)
    {
        
        // Without pets, only templates whose cost is not 0 take part.
        var items = hasPet ? ConfigManager.Instance.EquipsConfig.DataList : ConfigManager.Instance.EquipsConfig.DataList.FindAll(i => i.cost != 0);

        List<int> cumulativeNumbers = new List<int>();
        int total = 0;
        foreach (var item in items)
        {
            total += item.chance;
            cumulativeNumbers.Add(total);
        }

        equipsItem picked = null;
        // Roulette pick over running totals: chances 5, 3 and 2 give totals 5, 8 and 10, so a roll
        // of 6 from 0 to 9 picks the second item. An item with chance 0 has the same total as the
        // one before it and is never picked. If nothing is picked, null reaches
        // CreateEquipByTempData, which logs and returns null.
        int randomNumber = UnityEngine.Random.Range(0, total);
        for (int i = 0; i < cumulativeNumbers.Count; i++)
        {
            if (randomNumber < cumulativeNumbers[i])
            {
                picked = items[i];
                break;
            }
        }
        return CreateEquipByTempData(picked);
    }

    private Equip CreateEquipByTempData(equipsItem templeData)
    {
        if (templeData == null)
        {
            Tools.Log("Error:equip's temple data can not be null");
            return null;
        }
        return new Equip(templeData, m_equipId++);
    }

    public Equip CreateRandomDog()
    {
        // Uses the same weighted pick as CreateRandomEquip, over the list GetDogs returns.
        List<equipsItem> dataList = ConfigManager.Instance.GetDogs();

        List<int> cumulativeNumbers = new List<int>();
        int total = 0;
        foreach (var item in dataList)
        {
            total += item.chance;
            cumulativeNumbers.Add(total);
        }

        equipsItem picked = null;
        int randomNumber = UnityEngine.Random.Range(0, total);
        for (int i = 0; i < cumulativeNumbers.Count; i++)
        {
            if (randomNumber < cumulativeNumbers[i])
            {
                picked = dataList[i];
                break;
            }
        }
        return CreateEquipByTempData(picked);
    }

	public Equip CreateEquipByTemplateID( int templateID)
	{
        equipsItem item = ConfigManager.Instance.EquipsConfig.GetItemById(templateID);
        return CreateEquipByTempData(item);
    }
   
	public void AddEquip (Equip equip)
	{
        if(equip == null)
        {
            return;
        }

        // After the constructor, ListEquip stays null until InitData or this first AddEquip
        // creates it.
        if (ListEquip == null)
        {
            ListEquip = new List<Equip>();
        }

        if (!ListEquip.Contains(equip))
        {
            ListEquip.Add(equip);
        }
	}

    public bool TryGetDownEquip(Equip equip)
    {
        if(equip == null)
        {
            Tools.LogWarning("警告：无法尝试卸下一件空的装备");
            return false;
        }
        // An equip with no user counts as already removed, so the caller may go on.
        if(equip.bIsUsed == false)
        {
            Tools.Log("提示：当前装备没有使用者");
            return true;
        }

        Player holder = GameManager.GetPlayerManager().GetPlayerById(equip.m_UserId);
        if (holder == null)
        {
            Tools.Log("未找到指定角色,直接执行装备操作");
            equip.m_UserId = -1;
            return true;
        }
        // A holder away on a mission keeps the equip, and the call reports failure.
        if (holder.m_currentMission != null)
        {
            Tools.Log("穿戴该装备的角色处在任务队列,无法直接卸下装备");
            return false;
        }

        return holder.RemoveEquip(equip,false);
    }

    /// <summary>
    /// 返回所有未使用的装备,hasPet为true时包含宠物装备.
    /// </summary>
    public List<Equip> GetFreeEquips(bool hasPet = true)
    {
        if(Tools.IsListNullOrEmpty(ListEquip))
        {
            // Returns null rather than an empty list when there are no equips, so callers must
            // check for null.
            return null;
        }
        if (hasPet)
        {
            return ListEquip.FindAll(e => e !=null && !e.bIsUsed); 
        }
        return ListEquip.FindAll(e => e != null && !e.bIsUsed && e.m_TemplateData.cost>0);
    }

	public void RemoveEquip (Equip equip)
	{
       if(equip == null || Tools.IsListNullOrEmpty(ListEquip))
        {
            return;
        }
        if (equip.bIsUsed)
        {
            //从玩家装备中取消装备
            Player holder = GameManager.GetPlayerManager().GetPlayerById(equip.m_UserId);
            if (holder != null)
            {
                holder.RemoveEquip(equip, true);
            }
            equip.m_UserId = -1;
        }
        if (ListEquip.Contains(equip))
        {
            ListEquip.Remove(equip);
        }
	}

    public Equip GetEquipById(int id)
    {
        return ListEquip.Find(p => p.id == id);
    }
}

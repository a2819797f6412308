/*
 * Holds one piece of equipment built from a template item. It stores the slot it fits, the five
 * attribute bonuses read from the template, and which player wears it, if any. CanUse decides
 * whether a given player may take it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using LitJson;

[System.Serializable]
/// <summary>
/// 装备
/// </summary>
public class Equip
{
	public int id;				//ID

	public equipsItem m_TemplateData;

	public int m_iLeader = 0;
	public int m_iBuilder = 0;
	public int m_iAttack = 0;
	public int m_iScientist = 0;
	public int m_iScavenger = 0;

	//装备位置
	public enum Equip_Position
	{
		Equip_Position_Head,
		Equip_Position_Shoulder,
		Equip_Position_Hand,
		Equip_Position_Left,
		Equip_Position_Back,
		Equip_Position_Waist,
		Equip_Position_Max,
	}
	public Equip_Position m_Equip_Position;

	/// <summary>
	/// The value -1 means nobody holds the item, and bIsUsed tests exactly that value.
	/// </summary>
	public int m_UserId;            //使用者ID  -1 没有使用

	public Equip(equipsItem item, int equipid)
	{
		if (item == null)
		{
			Tools.LogError("Error:equip data is null!");
			return;
		}

		this.id = equipid;
		this.m_UserId = -1;
		this.m_TemplateData = item;
		this.m_Equip_Position = (Equip_Position)m_TemplateData.point;

		//初始化装备属性
		int count = m_TemplateData.attribute.Count;
		// The template's attribute list is read as (attribute, value) pairs. For example,
		// [2,5,4,3] gives two pairs, and an odd last element is skipped because 5/2 is 2.
		int number = count / 2;
		if (number > 0)
		{
			for (int i = 0; i < number; i++)
			{
				// If two pairs name the same attribute, the later value overwrites the earlier one
				// instead of adding to it.
				Player.PlayerAttribute attribute =(Player.PlayerAttribute)m_TemplateData.attribute[i * 2];
				int value = m_TemplateData.attribute[i * 2 + 1];
				switch (attribute)
				{
					case Player.PlayerAttribute.PlayerAttribute_Leader:
						this.m_iLeader = value;
						break;
					case Player.PlayerAttribute.PlayerAttribute_Builder:
						this.m_iBuilder = value;
						break;
					case Player.PlayerAttribute.PlayerAttribute_Attack:
						this.m_iAttack = value;
						break;
					case Player.PlayerAttribute.PlayerAttribute_Scientist:
						this.m_iScientist = value;
						break;
					case Player.PlayerAttribute.PlayerAttribute_Scavenger:
						this.m_iScavenger = value;
						break;
					default:
						//不存在的属性
						break;
				}
			}
		}
	}

	/// <summary>
	/// 是否被使用
	/// </summary>
	public bool bIsUsed
	{
		get
		{
			return this.m_UserId != -1;
		}
	}

	/// <summary>
	/// 是否可以使用
	/// </summary>
	/// <param name="player"></param>
	/// <returns></returns>
	public bool CanUse(Player player)
	{
		if (!bIsUsed)
		{
			return true;
		}

		if (player==null)
		{
			Tools.Log("目标角色为空");
			return false;
		}

		// When another player holds the item, it can be taken only while that holder has no
		// current mission. If no player with the holder's id is found, the method falls through to
		// true.
		if (this.m_UserId!=player.id)
		{
			Player user = GameManager.GetPlayerManager().GetPlayerById(this.m_UserId);
			if (user!=null)
			{
				return user.m_currentMission == null;
			}
		}		

		return true;
	}
}

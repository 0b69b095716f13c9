/*
 * Builds a list of BonusData from each element of a JSON array, replacing any earlier list.
 * GetInfo returns the entry count as peopleCount and the summed quantity of entries whose itemId
 * equals Global.TICKET_CODE. For example, entries with 2 and 3 tickets plus one other item give 3
 * and 5.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BonusListData {
  public List<BonusData> bonusList=new List<BonusData>();

  public BonusListData()
  {
	
  }
	public void LoadFromJson(JSONObject json)
	{
		ArrayList bonusArray = json.list;
		bonusList = new List<BonusData>();
		foreach(JSONObject bonusOb in bonusArray)
		{
			BonusData bonus = new BonusData();
			bonus.LoadFromJson(bonusOb);
			bonusList.Add(bonus);
		}
	}

    public void GetInfo(out int peopleCount,out int ticket)
    {
        int tmp = 0;
        foreach (BonusData bonus in bonusList)
        {
            if (bonus.itemId == Global.TICKET_CODE)
            {
                tmp += bonus.quantity;
            }
        }
        
        ticket = tmp;
        peopleCount = bonusList.Count;
    }
}

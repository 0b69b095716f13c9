/*
 * Loads person entries from the "note_person" resource and offers lookup by id or through an
 * unlock item. It also gives the id list in key order or sorted by note_id, and the entry count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class DPerson
{
	public static int PERSON_ID_DOG = 13;
	public static int PERSON_ID_ONICHAN = 12;
	public static int PERSON_ID_MIKAGE = 1;
	public static int PERSON_ID_AIKAWA = 4;

	public int id;
	public string name;
	public string note_description;
	public int type;
	public int id_for_unlock;
	public int note_id;
	public string hint;
}

public class DPersonTable : DBaseTable
{
	public static Dictionary<string,DPerson> table;
	
	static DPersonTable() 
	{
		DBaseTable.DATA_FULL_PATH = "note_person";
		TextAsset data = Resources.Load(DBaseTable.DATA_FULL_PATH) as TextAsset;
		table = JsonMapper.ToObject<Dictionary<string,DPerson>>(data.text);
	}
	public static DPerson GetPerson(int id)
	{
		if(table.ContainsKey(id.ToString())){
			return table[id.ToString()];
		}
		return null;
	}

	/// <summary>
	/// Maps the item id through GetItemRelation, then returns the first person in dictionary
	/// enumeration order whose id_for_unlock equals the result, or null if none does.
	/// </summary>
	public static DPerson GetPersonByUnlockItem (int itemId)
	{
		int relationId = GetItemRelation (itemId);
		
		foreach (var item in table) {
			if (item.Value.id_for_unlock == relationId) {
				return item.Value;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Items 10, 9 and 8 map to 2, 3 and 4; any other id maps to itself, so item 5 finds the person
	/// whose id_for_unlock is 5.
	/// </summary>
	private static int GetItemRelation (int itemId)
	{
		if (itemId == 10) {
			return 2;
		}
		if (itemId == 9) {
			return 3;		
		}	
		if (itemId == 8) {
			return 4;		
		}
		return itemId;
	}
	
	public static List<int> GetAll()
	{
		string[] keys = new string[table.Keys.Count];
		table.Keys.CopyTo(keys, 0);
		
		List<int> ids = new List<int>();
		for(int i=0; i<keys.Length;i++)
			ids.Add(int.Parse(keys[i]));    
		return ids;
	}
	/// <summary>
	/// Sorts a copy of the values by ascending note_id and returns their ids. List.Sort is not
	/// stable, so persons sharing a note_id come out in no fixed order.
	/// </summary>
	public static List<int> GetAllAndSort()
	{
		DPerson[] values = new DPerson[table.Values.Count];
		table.Values.CopyTo(values, 0);
		List<DPerson> persons = new List<DPerson> (values);		
		persons.Sort(Compare);
		List<int> ids = new List<int>();
		for(int i=0; i<persons.Count;i++)
			ids.Add(persons [i].id);    
		return ids;
	}
	
	public static int Compare(DPerson x, DPerson y)
	{
		return x.note_id.CompareTo(y.note_id);
	}
	public static int Count()
	{
		return table.Keys.Count;
	}
}

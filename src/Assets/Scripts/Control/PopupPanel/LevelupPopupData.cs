/*
 * Popup data that adds an id and a level; the type, title and content are passed on to PopupData.
 */
using UnityEngine;

public class LevelupPopupData : PopupData
{
    public int id;
    public int level;

	public LevelupPopupData(int id, int level, PopupType type = PopupType.OK, string content = "", string title = "") : base(type,title,content)
	{
        this.id = id;
        this.level = level;
	}
}

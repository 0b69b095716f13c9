/*
 * Adds a price, a coin sprite name, an OK sound name and a show-finish event to the person popup
 * data.
 */
using UnityEngine;
using System;

public class PersonConfirmData : PopupPersonData {
	public int price;
	public string coinImageName = "icon_money";
	public string se_ok = "se1";
	
	public PersonConfirmData(PopupPersonType _popupType, string _personImageName) : base(_popupType, _personImageName) {
	}
	
	public event Action onShowFinish;
    public void OnShowFinish()
	{
		if(onShowFinish != null)
	    {
	        onShowFinish();
	    }
	}

}

/*
 * On wake, sets the label to the "yen" localized text with "99" appended, then destroys this
 * component so it runs once.
 */
using UnityEngine;

public class Price85_99 : MonoBehaviour
{
	#region Serialized Properties
	[SerializeField]
	private UISysFontLabel price;
	#endregion
	
	#region MonoBehaviour methods
	void Awake()
	{
		if (price != null)
		{
			string priceString = Localization.instance.Get("yen");
			priceString += "99";
			price.Text = priceString;
		}
		Destroy(this);
	}
	#endregion
}

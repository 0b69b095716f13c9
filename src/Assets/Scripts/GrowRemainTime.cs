/*
 * Shows either a countdown with a field label or an all-grown panel, switching between two roots.
 */
using UnityEngine;

public class GrowRemainTime : MonoBehaviour {

	[SerializeField]
	private GameObject growingRoot;
	[SerializeField]
	private GameObject allGrowedRoot;
	[SerializeField]
	private UISprite farmNameImg;
	[SerializeField]
	private UILabel remainTime;

    int curField = 0;

    public void Set(float time, int fieldId)
    {
        // float.MaxValue is the value GridAuto.GetMinRemainTime returns when nothing is growing,
        // so it hides the countdown like zero does.
        if (time > 0 && time != float.MaxValue)
        {
            SetRemain(time, fieldId);
        }
        else
        {
            ActiveContent(false);
        }
    }

	private void SetRemain(float time, int fieldId)
	{
        ActiveContent(true);

		string timeText = StringUtil.ConvertTimeToText(time);
		remainTime.SetTextCustomize(timeText);

        // The label sprite is changed only when the field changes; since curField starts at 0,
        // field 0 never sets it.
        if (fieldId != curField)
        {
            curField = fieldId;

            farmNameImg.spriteName = "label_time_field" + fieldId;
        }
    }

	private void ActiveContent(bool isGrowing)
	{
		// The two roots are always set to opposite states, and each is changed only when it
		// differs.
		if (allGrowedRoot.activeSelf == isGrowing)
			allGrowedRoot.SetActive (!isGrowing);
        if (growingRoot.activeSelf != isGrowing)
            growingRoot.SetActive(isGrowing);
    }
}

// Stand-in for NGUI 2.x UISlider (NGUI not available here): keeps its value, 0..1.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	float mValue = 1f;

	public float sliderValue { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

/*
 * Makes the label's alpha pulse for as long as it is enabled. Enabling it starts a fade-in. Each
 * fade starts the other when it finishes, so the two alternate until the component is disabled.
 */
using UnityEngine;
using System.Collections;

public class ComboLabel : MonoBehaviour
{ 
	private UILabel lbl;

	void Awake() {
		lbl = GetComponent<UILabel> ();
	}

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnEnable () {
		// Stopping first keeps a second fade loop from running alongside the old one after a quick
		// disable and enable.
		StopAllCoroutines ();
		StartCoroutine(FadeIn(1.02f, 0.5f));
	}

	void OnDisable () {
		StopAllCoroutines ();
	}

	public IEnumerator FadeIn(float aValue, float aTime)
    {
        float alpha = 0;
        float t = 0;
        while (t < 1.0f)
        {
            Color newColor = new Color(1f, 1f, 1f, Mathf.Lerp(alpha, aValue, t));
            lbl.color = newColor;
            yield return null;
            // With aTime 0.5, t grows by deltaTime times 2, so one fade takes about 0.5 seconds.
            // The loop exits before t reaches 1, so the end value is only approached.
            t += Time.deltaTime / aTime;
        }

		StartCoroutine (FadeOut (0.0f, 0.5f));
	}

	public IEnumerator FadeOut(float aValue, float aTime)
    {
		float alpha = 1;
        float t = 0;
        while (t < 1.0f)
        {
            Color newColor = new Color(1f, 1f, 1f, Mathf.Lerp(alpha, aValue, t));
            lbl.color = newColor;
            yield return null;
            t += Time.deltaTime / aTime;
        }

		StartCoroutine (FadeIn (1.02f, 0.5f));
	}
}

/*
 * Blinks the sprite by toggling its alpha between 0 and 1 every 0.3 seconds while keeping its RGB.
 * Disabling the object cancels the repeating call.
 */
using UnityEngine;

public class FinalRoundLabel : MonoBehaviour
{
    private UISprite mSprite;

	// Use this for initialization
	void Start ()
    {
        mSprite = gameObject.GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    void OnDisable()
    {
        StopBlink();
    }

    void StartBlink()
    {
        InvokeRepeating("Blinking", 0.0f, 0.3f);
    }

    private bool _isHide;

    void Blinking()
    {
        _isHide = !_isHide;
        // This relies on Start having already fetched mSprite.
        mSprite.color = new Color(mSprite.color.r, mSprite.color.g, mSprite.color.b, _isHide ? 0.0f : 1.0f);
    }    

    void StopBlink()
    {
        CancelInvoke();
    }
}

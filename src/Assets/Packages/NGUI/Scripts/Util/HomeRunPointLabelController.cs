/*
 * Shows a point value as two or three digit sprites. Below 100 it hides the hundreds label object
 * and moves the remaining label object into the place the hidden one held. Awake records each
 * label object's starting local position so the Number setter can switch between the two layouts.
 * Number therefore depends on Awake having filled labelObjPos before it is set.
 */
using UnityEngine;

public class HomeRunPointLabelController : MonoBehaviour
{
    private Vector3[] labelObjPos;

    public UISprite[] numberSprites;
    public GameObject[] labelObjs;   
    
    private int _number;
	// Use this for initialization
	private void Awake ()
    {
        // Starting positions are cached by index, so labelObjPos[1] is where labelObjs[1] sits in
        // the three-digit layout.
        labelObjPos = new Vector3[labelObjs.Length];
        for (int i = 0; i < labelObjPos.Length; i++)
        {
            labelObjPos[i] = labelObjs[i].transform.localPosition;
        }
    }
	
    public int Number
    {
        get {return _number; }
        set {
            
            _number = value;
            if (_number < 100)
            {
                labelObjs[1].SetActive(false);
                // Below 100, labelObjs[0] takes the hidden object's place. For 57,
                // numberSprites[1] shows 5 and numberSprites[2] shows 7, while numberSprites[0]
                // keeps whatever name it had.
                labelObjs[0].transform.localPosition = labelObjPos[1];

                int tens = _number / 10;
                int ones = _number % 10;

                numberSprites[1].spriteName = tens.ToString();
                numberSprites[2].spriteName = ones.ToString();
            }
            else
            {
                labelObjs[1].SetActive(true);
                labelObjs[0].transform.localPosition = labelObjPos[0];

                // For 345, hundreds is 3, rest is 45, tens is 4 and ones is 5.
                int hundreds = _number / 100;
                int rest = _number % 100;
                int tens = rest / 10;
                int ones = rest % 10;

                numberSprites[0].spriteName = hundreds.ToString();
                numberSprites[0].MakePixelPerfect();
                numberSprites[1].spriteName = tens.ToString();
                numberSprites[2].spriteName = ones.ToString();                
            }
            // The two lower digits are resized to their new sprites in both branches, but the
            // hundreds sprite is resized only when it is shown.
            numberSprites[1].MakePixelPerfect();
            numberSprites[2].MakePixelPerfect();


        }
    }
}

/*
 * Shows a combo count as digit sprites named from a shared prefix, turning on the second digit's
 * object only once the count reaches ten.
 */
using UnityEngine;

public class ComboLabelController : MonoBehaviour
{
    private static string PREFIX = "combo_";
    public UISprite combo1Sprite, combo2Sprite;
    public GameObject combo2Obj;

    private int _number;

    public int Number
    {
        get { return _number; }
        set
        {
            _number = value;

            if (_number < 10)
            {
                combo2Obj.SetActive(false);                
                combo1Sprite.spriteName = PREFIX + _number.ToString();
            }
            else
            {
                combo2Obj.SetActive(true);
                // For 23, tens is 2 and ones is 3, so combo1Sprite shows the ones digit and
                // combo2Sprite shows the tens digit.
                int tens = _number / 10;
                int ones = _number % 10;
                combo1Sprite.spriteName = PREFIX + ones.ToString();
                combo2Sprite.spriteName = PREFIX + tens.ToString();
            }
        }
    }
}

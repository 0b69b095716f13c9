/*
 * Shows one required food with the sprite "f" plus its id, the needed quantity and the user's
 * quantity after a slash, in red when the user has too few.
 */
using UnityEngine;

public class MissionRequireFood : MonoBehaviour {
    [SerializeField] private UISprite foodSprite;
    [SerializeField] private UISprite background;
    [SerializeField] private UILabel quantityLabel;
    [SerializeField] private UILabel userQuantityLabel;

    public void Set (int id, int quantity, int userQuantity)
    {
        foodSprite.spriteName = "f" + id;
        foodSprite.MakePixelPerfect();
        quantityLabel.text = quantity.ToString();
		// Only the display is capped at 999; the comparison below uses the true count.
		int numMax = Mathf.Min(userQuantity, 999);
        userQuantityLabel.text = "/" + numMax.ToString();
        if (userQuantity < quantity)
        {
            background.spriteName = "bg_number_red";
        }
        else
        {
            background.spriteName = "bg_number";
        }
    }
}

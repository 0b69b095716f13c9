/*
 * Shows one required food as its icon, the required count as "xN" and the current count. When
 * isGetFood is false it also shows a check and a white count once the requirement is met, and a
 * red count with no check otherwise. NotReq hides the whole row.
 */
using UnityEngine;

public class FoodRequipView : MonoBehaviour
{
    [SerializeField]
    SpriteResizer foodImg;

    [SerializeField]
    UILabel foodNumber;

    [SerializeField]
    UILabel currentQuantity;

    [SerializeField]
    GameObject check;

    [SerializeField]
    private bool isGetFood;

    public void Set(int foodId, int reqFood, int curFood)
    {
 
        // Reactivates the row, since NotReq may have hidden it.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        foodImg.SetSprite("f" + foodId);
        foodNumber.text = "x" + reqFood.ToString();
        currentQuantity.text = curFood.ToString();
        if (!isGetFood)
        {
            // With 5 required, 3 held gives a red count and no check; 5 held gives a check and
            // white.
            check.SetActive(reqFood <= curFood);

            if (curFood < reqFood)
            {
                foodNumber.color = Color.red;
            }
            else
            {
                foodNumber.color = Color.white;
            }
        }
    }

    /// <summary>
    /// Khi ko co yeu cua permit
    /// </summary>
    public void NotReq()
    {
        gameObject.SetActive(false);
    }
}

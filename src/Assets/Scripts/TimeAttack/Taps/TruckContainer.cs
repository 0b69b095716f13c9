/*
 * Holds the truck's view and the list of farm products it is carrying. Init copies the Way limits,
 * and SetAnimation parents the vehicle animation under rotationFixTransform. The
 * Set...ToLeft/Right methods turn that root 180 degrees on Y to face the direction of travel.
 * Truck states read foodContainer through AddMaterial, ResetFoodContainer and GetMeatString.
 */
using UnityEngine;
using System.Collections.Generic;

public class TruckContainer : TouchableObject
{
    [SerializeField] Transform rotationFixTransform;

    [HideInInspector] public GameObject animeObj;
    [HideInInspector] public GameObject animeObjChild;
    [HideInInspector] public Transform limit1;
    [HideInInspector] public Transform limit2;
    [HideInInspector]
    public Transform tran;
    [HideInInspector]
    public List<AgriProductInfo> foodContainer = new List<AgriProductInfo>();

    public override string GetTag()
    {
        return "Truck";
    }

    void Awake()
    {
        tran = transform;
    }

    public void Init(Way way)
    {
        limit1 = way.limit1;
        limit2 = way.limit2;
    }

    public void SetAnimation(GameObject anime)
    {
        animeObj = anime;
        if(animeObj != null)
        {
            animeObjChild = anime.transform.FindChild("Vehicle").gameObject;
        }
        // Resetting local scale, position and rotation after parenting makes the animation follow
        // the rotation root exactly, so flipping that root mirrors it.
        animeObj.transform.parent = rotationFixTransform;
        animeObj.transform.localScale = Vector3.one;
        animeObj.transform.localPosition = Vector3.zero;
        animeObj.transform.localRotation = Quaternion.identity;
    }

    public int GetContainingFoodCount()
    {
        return foodContainer.Count;
    }

    public void AddMaterial(AgriProductInfo agri)
    {
        foodContainer.Add(agri);
    }

    public void SetLeftToRight()
    {
        rotationFixTransform.localEulerAngles = Vector3.zero;
    }

    public void SetRightToLeft()
    {
        rotationFixTransform.localEulerAngles = new Vector3(0f, 180f, 0f);
    }

    public void ResetFoodContainer()
    {
        foodContainer.Clear();
    }

    //return like "meat"."meat1"."meat2"."meat3"."meat1_2"."meat1_3"."meat2_3"
    public string GetMeatString()
    {
        var haveMeat1 = false;
        var haveMeat2 = false;
        var haveMeat3 = false;
        foreach (var info in foodContainer)
        {
            if (info.foodId == DFood.FOOD_ID_CHICKEN)
            {
                haveMeat1 = true;
            }
            else if (info.foodId == DFood.FOOD_ID_PIG)
            {
                haveMeat2 = true;
            }
            else if (info.foodId == DFood.FOOD_ID_BEEF)
            {
                haveMeat3 = true;
            }
        }
        var meatAnimationName = "meat";
        if (haveMeat1 && haveMeat2 && haveMeat3)
        {
            return meatAnimationName;
        }
        if (haveMeat1 && haveMeat2)
        {
            return meatAnimationName + "1_2";
        }
        if (haveMeat1 && haveMeat3)
        {
            return meatAnimationName + "1_3";
        }
        if (haveMeat2 && haveMeat3)
        {
            return meatAnimationName + "2_3";
        }
        if (haveMeat1)
        {
            return meatAnimationName + "1";
        }
        if (haveMeat2)
        {
            return meatAnimationName + "2";
        }
        if (haveMeat3)
        {
            return meatAnimationName + "3";
        }
        return meatAnimationName;
    }
}

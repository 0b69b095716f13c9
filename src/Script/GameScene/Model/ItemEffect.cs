/// <summary>
/// Multiplies a harvested product's foodQuantity by a shop item's rate while the item is still
/// active. Apply ignores items whose endTime has passed or that have no shop entry. It routes shop
/// ids 2 and 10, 3 and 9, or 4 and 8 to a helper that applies the rate only when the product's
/// dataMaterial.young matches that helper's values. Any other id changes nothing.
/// </summary>
public class ItemEffect
{
    public static void Apply(ItemInfo item, ref AgriProduct agriProduct)
    {
        // An endTime equal to the current time still counts as active.
        if (item.endTime < GameTime.Now)
        {
            return;
        }

        var itemShop = DItemShopTable.GetItemShop(item.id);
        if (itemShop == null)
        {
            return;
        }

        switch (itemShop.id)
        {
            case 2: // Chicken
            case 10:
                EffectHarvestChicken(itemShop, ref agriProduct);
                break;
            case 3: // Pig
            case 9:
                EffectHarvestPig(itemShop, ref agriProduct);
                break;
            case 4:// Cow
            case 8:
                EffectHarvestCow(itemShop, ref agriProduct);
                break;
        }
    }

    private static void EffectHarvestChicken(DItemShop item, ref AgriProduct agriProduct)
    {
        if (agriProduct.dataMaterial.young == 401)
        {
            // Example: rate 2 and quantity 5 give a quantity of 10.
            agriProduct.foodQuantity = item.rate*agriProduct.foodQuantity;
        }
    }

    private static void EffectHarvestPig(DItemShop item, ref AgriProduct agriProduct)
    {
        if (agriProduct.dataMaterial.young == 301)
        {
            agriProduct.foodQuantity = item.rate * agriProduct.foodQuantity;
        }
    }

    private static void EffectHarvestCow(DItemShop item, ref AgriProduct agriProduct)
    {
        // Unlike the other helpers, this one accepts two young values, 101 and 201.
        if (agriProduct.dataMaterial.young == 101 || agriProduct.dataMaterial.young == 201)
        {
            agriProduct.foodQuantity = item.rate * agriProduct.foodQuantity;
        }
    }
}

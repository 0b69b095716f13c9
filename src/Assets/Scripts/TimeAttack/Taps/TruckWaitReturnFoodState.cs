/*
 * Truck state that unloads the carried products back to the warehouse. OnStartState empties the
 * truck and sends the items one at a time, waiting Global.RETURN_FOOD_DELAY between them. It then
 * asks TruckController to finish this state. CreateAndFly builds each flying item from the
 * "Animal" cache entry, sets its bonus marker, and starts its flight to the basket.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TruckWaitReturnFoodState : TruckWaitState
{
    public override void OnTouch()
    {
    }

    public override string GetState()
    {
        return "TruckWaitReturnFoodState";
    }

    public override string GetNextState()
    {
        return "TruckGoOutByeByeState";
    }

    protected override IEnumerator OnStartState()
    {
        // The items are copied before ResetFoodContainer clears the list, so the loop still sees
        // every item. With an empty truck the state finishes at once.
        var temp = new List<AgriProductInfo>();
        foreach (var agri in Truck.foodContainer)
        {
            temp.Add(agri);
        }

        Truck.ResetFoodContainer();
        foreach (var agri in temp)
        {
            CreateAndFly(agri.foodId, agri.fieldId);
            yield return new WaitForSeconds(Global.RETURN_FOOD_DELAY);
        }
        TruckController.Instance.SetFinishCurrentAndNextState();
    }

    private void CreateAndFly(int id, int fieldId)
    {
        var agriPrefab = LogicController.Instance.GetCache().GetInstanceObject("Animal");
        var truckTran = TruckController.Instance.Truck.transform;
        agriPrefab.transform.parent = LogicController.Instance.GetFlyingContainer();
        // The item starts at the truck's world position under the flying container.
        agriPrefab.transform.position = truckTran.position;
        agriPrefab.transform.localScale = Vector3.one;
        var agriPro = agriPrefab.GetComponent<AgriProduct>();
        // A field effect or an event on the food gives x2, and both together give x3. Example: a
        // field effect without an event gives x2 only.
        var isX2 = DataLogic.IsEffectX2(fieldId) || DataLogic.IsInEvent(id);
        var isX3 = DataLogic.IsEffectX2(fieldId) && DataLogic.IsInEvent(id);
        agriPro.ResetScale();
        agriPro.foodEffect = isX3 ? FoodEffect.Effect_x3 :
                            isX2 ? FoodEffect.Effect_x2 :
                            FoodEffect.Effect_none;
        agriPro.ShowX2(isX2);
        agriPro.showX3(isX3);
        var warehouseButton = LogicController.Instance.GetBasket();
        agriPro.SetPanel(warehouseButton.GetComponent<UIPanel>());
        agriPro.SetFoodById(id);
        // Reparenting keeps the world position but changes the local scale, so scale is set back
        // to one afterwards.
        agriPrefab.transform.parent = warehouseButton;
        agriPrefab.transform.localScale = Vector3.one;
        LogicController.Instance.FlyToWarehouseButtonFromTruck(agriPrefab);
    }
}

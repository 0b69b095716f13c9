/*
 * Adds nothing to TruckState; it is the base of waiting states such as TruckWaitMaterialState.
 */
using UnityEngine;

public class TruckWaitState : TruckState
{
}

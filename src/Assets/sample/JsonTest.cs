using UnityEngine;

public class JsonTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
		DFieldData f = DFieldTable.GetField (1);
		DFoodData d = DFoodTable.GetFood (1);
		DLevelFieldData d1 = DLevelFieldTable.GetLevelField (1 , 1);
		DMaterialData d2 = DMaterialTable.GetMaterial (1);
		DProcessorData d3 = DProcessorTable.GetProcessor (1);
		DWareHouseData d4 = DWareHouseTable.GetWareHouse (1);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

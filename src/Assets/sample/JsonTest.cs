using UnityEngine;

public class JsonTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
		DField f = DFieldTable.GetField (1);
		DFood d = DFoodTable.GetFood (1);
		DLevelField d1 = DLevelFieldTable.GetLevelField (1 , 1);
		DMaterial d2 = DMaterialTable.GetMaterial (1);
		DProcessor d3 = DProcessorTable.GetProcessor (1);
		DWareHouse d4 = DWareHouseTable.GetWareHouse (1);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

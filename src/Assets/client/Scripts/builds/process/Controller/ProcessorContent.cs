/*
 * SetContent has an empty body, so it accepts a product and changes nothing.
 */
using UnityEngine;

public class ProcessorContent : MonoBehaviour {
		
	public void SetContent(Product product) {
	}
}

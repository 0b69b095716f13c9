/*
 * A debug component that holds a ProcessorController reference; its OnGUI draws nothing.
 */
using UnityEngine;
public class ProcessorDebug : MonoBehaviour
	{	
		[SerializeField]
		ProcessorController pctrol;

		void OnGUI()
		{
		}
	}

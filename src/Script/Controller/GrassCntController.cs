/*
 * Gathers the scene objects named GrassLine1 to GrassLine12 that exist into list and gives every
 * grass in them a widget depth by line order. It then runs a self-rescheduling Invoke loop that
 * plays a run of lines one after another at 0.2–0.5 s intervals. After each run it waits 9–14 s
 * before starting the next one. lineCount and max carry the position and length of the current run
 * between calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class GrassCntController : MonoBehaviour
{
	public List<GrassLineController> list;

	private int lineCount;

	private int max;

	private static GrassCntController _instance;

	[SerializeField]
	private GrowRemainTime growRemainTime;

	public static GrassCntController Instance => _instance;

	private void Awake()
	{
		_instance = this;
	}

	private void Start()
	{
		// Missing lines are skipped, so list stays compact and may hold fewer than twelve entries.
		if (GameObject.Find("GrassLine1") != null)
		{
			list.Add(GameObject.Find("GrassLine1").GetComponent<GrassLineController>());
		}
		if (GameObject.Find("GrassLine2") != null)
		{
			list.Add(GameObject.Find("GrassLine2").GetComponent<GrassLineController>());
		}
		if (GameObject.Find("GrassLine3") != null)
		{
			list.Add(GameObject.Find("GrassLine3").GetComponent<GrassLineController>());
		}
		if (GameObject.Find("GrassLine4") != null)
		{
			list.Add(GameObject.Find("GrassLine4").GetComponent<GrassLineController>());
		}
		if (GameObject.Find("GrassLine5") != null)
		{
			list.Add(GameObject.Find("GrassLine5").GetComponent<GrassLineController>());
		}
		if (GameObject.Find("GrassLine6") != null)
		{
			list.Add(GameObject.Find("GrassLine6").GetComponent<GrassLineController>());
		}
		if (GameObject.Find("GrassLine7") != null)
		{
			list.Add(GameObject.Find("GrassLine7").GetComponent<GrassLineController>());
		}
		if (GameObject.Find("GrassLine8") != null)
		{
			list.Add(GameObject.Find("GrassLine8").GetComponent<GrassLineController>());
		}
		if (GameObject.Find("GrassLine9") != null)
		{
			list.Add(GameObject.Find("GrassLine9").GetComponent<GrassLineController>());
		}
		if (GameObject.Find("GrassLine10") != null)
		{
			list.Add(GameObject.Find("GrassLine10").GetComponent<GrassLineController>());
		}
		if (GameObject.Find("GrassLine11") != null)
		{
			list.Add(GameObject.Find("GrassLine11").GetComponent<GrassLineController>());
		}
		if (GameObject.Find("GrassLine12") != null)
		{
			list.Add(GameObject.Find("GrassLine12").GetComponent<GrassLineController>());
		}
		int count = list.Count;
		for (int i = 0; i < count; i++)
		{
			List<GrassController> grasses = list[i].GetGrasses();
			foreach (GrassController item in grasses)
			{
				// Depth is count - i. With 12 lines the first gets 12 and the last gets 1, and
				// every grass in a line shares its line's depth.
				item.DepthChange(count - i);
			}
		}
		// The integer range gives max from 4 to 10.
		max = Random.Range(4, 11);
		// The first run starts 0.7–0.9 s after Start.
		Invoke("PlayAnimation", Random.Range(0.7f, 0.9f));
	}

	/// <summary>
	/// Plays line lineCount, then either ends the run when lineCount has reached max or schedules
	/// the next line shortly. Example: with max 4, indices 0 through 4 play, so a run is max + 1
	/// lines long.
	/// </summary>
	private void PlayAnimation()
	{
		list[lineCount].PlayAnimation();
		if (lineCount >= max)
		{
			lineCount = 0;
			max = Random.Range(4, 11);
			Invoke("PlayAnimation", Random.Range(9f, 14f));
		}
		else
		{
			Invoke("PlayAnimation", Random.Range(0.2f, 0.5f));
			lineCount++;
		}
	}
    private void GrassAnimation()
    {
    }
}

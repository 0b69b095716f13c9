using UnityEngine;
using System.Collections;

// One state of an SSStateManager; the manager adds it by name to its host object (as TutorialManager
// does with TutorialState) and runs StartState, then FinishState when the state is done.
public class SSTouchableObjectState : MonoBehaviour
{
	protected GameObject mHost;

	protected virtual IEnumerator StartState()
	{
		yield return null;
	}

	protected virtual IEnumerator FinishState()
	{
		yield return null;
	}

	public virtual void OnTouch()
	{}

	public virtual string GetState() { return string.Empty; }
	public virtual string GetNextState() { return string.Empty; }

	// Called by SSStateManager right after the state has been added to the host.
	internal void Begin(GameObject host)
	{
		mHost = host;
		StartCoroutine(StartState());
	}

	internal IEnumerator Finish()
	{
		return FinishState();
	}
}

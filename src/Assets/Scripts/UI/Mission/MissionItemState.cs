/*
 * Base for mission item states: SetHost gives the state its controller, and each virtual hook does
 * nothing unless a subclass overrides it.
 */
using UnityEngine;


public class MissionItemState : MonoBehaviour {
	protected MissionItemNormalController mHost;

	public void SetHost(MissionItemNormalController host)
	{
		mHost = host;
	}

    public virtual void StartState()
    { }

    public virtual void EndState()
    { }

	public virtual void Refresh()
	{}

	public virtual void OnTouch()
	{}

    public virtual string GetNameState()
    { return string.Empty; }
}

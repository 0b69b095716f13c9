using UnityEngine;
using System.Collections;

// A state machine whose states are SSTouchableObjectState components added by name to a host object,
// the same way TutorialManager runs its TutorialStates.
public abstract class SSStateManager : MonoBehaviour
{
	protected SSTouchableObjectState currentState;

	private SSTouchableObjectState finishingState;

	protected virtual string GetInitState() { return string.Empty; }
	protected virtual GameObject GetHost() { return gameObject; }
	protected virtual void OnFinishAllState() {}
	protected virtual void OnFinishCurrentState() {}

	// Goes to the next state of the current one (the init state when there is none yet);
	// an empty name means that every state is done.
	protected void NextState()
	{
		string nextState = currentState == null ? GetInitState() : currentState.GetNextState();
		if (string.IsNullOrEmpty(nextState)) {
			OnFinishAllState();
		} else {
			GoToState(nextState);
		}
	}

	protected void GoToState(string stateName)
	{
		if (currentState != null) {
			Destroy(currentState);
		}
		finishingState = null;
		GameObject host = GetHost();
		currentState = (SSTouchableObjectState)host.AddComponent(stateName);
		currentState.Begin(host);
	}

	// Runs the current state's FinishState, then OnFinishCurrentState (a second call while it runs is ignored).
	public void SetFinishCurrentAndNextState()
	{
		if (currentState == null || finishingState == currentState) {
			return;
		}
		StartCoroutine(FinishCurrentState(currentState));
	}

	public virtual void RefreshToFirstState()
	{
		GoToState(GetInitState());
	}

	private IEnumerator FinishCurrentState(SSTouchableObjectState state)
	{
		finishingState = state;
		yield return StartCoroutine(state.Finish());
		if (currentState != state) {
			yield break;	// the machine moved on (RefreshToFirstState) meanwhile
		}
		finishingState = null;
		OnFinishCurrentState();
	}
}

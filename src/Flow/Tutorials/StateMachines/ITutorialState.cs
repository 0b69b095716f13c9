using System;

// A step of the tutorial run by TutorialManager.
public interface ITutorialState
{
	event Action onFinishState;
	void Init();
	void OnTouchAnywhere();
	void SetFinishState();
	/// <summary>
	/// Steps are named by strings; GetNextState gives the name of the step that follows this one.
	/// </summary>
	string GetState();
	string GetNextState();
}

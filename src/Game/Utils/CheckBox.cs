/*
 * Checkbox that shows or hides a mark for its selected state. Player clicks can also notify a
 * target object by message and advance the tutorial. SetViewOnly changes only the view.
 */
using UnityEngine;

/// <summary>
/// Also runs in the editor.
/// </summary>
[ExecuteInEditMode]
public class CheckBox : MonoBehaviour
{
	[SerializeField]
	private bool _isSelected;
	[SerializeField]
	private GameObject selectedMark;
	[SerializeField]
	private GameObject objectReceiveMessage;
    [SerializeField]
    private string functionName = "";

    private bool _isEnable = true;

    public void SetEnable(bool isEnable) {
        _isEnable = isEnable;
    }

	public bool IsSelected
	{
		get { return _isSelected; }
	}

	public void Select(bool isSelected)
	{
		this._isSelected = isSelected;
		this.Toggle();

		// The message is sent only when both a receiver and a method name are set. It carries the
		// new selected value.
		if (objectReceiveMessage != null && !string.IsNullOrEmpty(functionName))
		{
			objectReceiveMessage.SendMessage(functionName, _isSelected);
		}
	}

	// Select in code not by tap smartphone.
	public void SetViewOnly(bool isSelected)
	{
		this._isSelected = isSelected;
		this.Toggle();
	}

	private void Toggle()
	{
		if (selectedMark != null)
		{
			selectedMark.SetActive(_isSelected);
		}
	}

    private void OnClick() 
    {
		// Advances the tutorial on every click, before the enable check, so a disabled checkbox
		// still moves the tutorial on.
		TutorialManager.Instance.SetFinishCurrentAndNextState();
		
        // A disabled checkbox plays no sound and keeps its state.
        if (!_isEnable) return;

        SoundManager.Instance.SE("se2");

        this.Select(!_isSelected);
	}
}

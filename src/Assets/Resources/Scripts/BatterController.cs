/*
 * Drives the batter's animations from round state and touches. A touch plays a swing and sets a
 * flag so further touches are ignored. After 0.5 seconds a coroutine clears the flag and returns
 * the batter to the stay pose. Entering the Round state also clears the flag.
 */
using UnityEngine;
using System.Collections;

public class BatterController : MonoBehaviour, ITouchListener
{   
    private bool _mIsTouched;

    protected void Awake()
    {        
    }

    void OnDisable()
    {
        StopCoroutine("_ieWaitForNextBat");
    }

    public void HandleRoundState(YakyuuController.State state)
    {
        switch (state)
        {
            case YakyuuController.State.StandBy:
			{
				gameObject.animation.Play("Batter_Stay");
			}
                break;
            case YakyuuController.State.Round:
			{
                // Clearing the touch flag here lets the first touch of a new round swing even if
                // the previous reset never ran.
                _switchToDefenseForm();
			}
                break;
            case YakyuuController.State.End:
			{
				gameObject.animation.Play("Batter_Stay");
			}
                break;
        }
    }

    public void OnTouch()
    {
        // Inactive batters and a swing already in progress both ignore the touch.
        if (!gameObject.activeInHierarchy ||_mIsTouched)
            return;

        _mIsTouched = true;

		gameObject.animation.Play ("Swing");
		StartCoroutine (_ieWaitForNextBat ());
    }

    private void _switchToDefenseForm()
    {
        _mIsTouched = false;
		gameObject.animation.Play("Batter_Stay");        
    }
    
    private IEnumerator _ieWaitForNextBat()
    {
        yield return new WaitForSeconds(0.5f);
        _switchToDefenseForm();
    }    
}

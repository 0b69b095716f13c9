/*
 * Plays the pitcher's animations in response to round states: StandBy idles, Round runs a throw
 * coroutine and End resets the pitching target. The throw plays its animation, resets the ball and
 * starts the ball animation 0.35 seconds in. It then waits for the pitcher animation to stop and
 * returns to idle 0.2 seconds later.
 */
using UnityEngine;
using System.Collections;

public class PitcherController : MonoBehaviour
{
    public PitchingAnimationController pitchingAnime;
    public YakyuuController mMainController;
	// Use this for initialization
	void Awake () 
    {                
	}

    public void HandleRoundState(YakyuuController.State state)
    {        
        switch(state)
        {
            case YakyuuController.State.StandBy:
			{
				animation.Play("Pitcher_Stay");
			}
                break;
            case YakyuuController.State.Round:
			{
                // The coroutine is started by name so that OnDisable can stop it by the same
                // string.
                StartCoroutine("ieThrow");                
			}
                break;
            case YakyuuController.State.End:
			{
                pitchingAnime.ResetTargetPosition();
			}
                break;
        }
    }

    void OnDisable()
    {
        StopCoroutine("ieThrow");
    }

    void OnEnable()
    {
		animation.Play("Pitcher_Stay");
    }

    public IEnumerator ieThrow()
    {
		animation.Play ("Throw");
		pitchingAnime.ResetBallState ();
        yield return new WaitForSeconds(0.35f);
		pitchingAnime.PlayBallAnime ();
        // isPlaying is first checked after one frame's wait.
        do
        {
            yield return null;
        }
        while (animation.isPlaying);

        yield return new WaitForSeconds(0.2f);
		animation.Play ("Pitcher_Stay");
    }
}

/*
 * Tracks the current round. Setting the index greys out the previous round's sprite, and setting 0
 * resets every round to white.
 */
using UnityEngine;

public class RoundListController : MonoBehaviour
{
	public UISprite[] rounds;
    private int _currentRoundIdx;

    public int currentRoundIdx
    {
        get {return _currentRoundIdx;}
        set {
            _currentRoundIdx = value;
            if (_currentRoundIdx > 0)
            {
                // For example, setting 3 greys rounds[2]. The value must not exceed rounds.Length.
                rounds[_currentRoundIdx - 1].color = Color.gray;
            }
            else
            {
                foreach (var r in rounds) r.color = Color.white;
            }
        }
    }
}

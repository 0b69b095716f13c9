/*
 * Holds a logic controller reference; its OnGUI draws nothing.
 */
using UnityEngine;

public class GameHUD : MonoBehaviour
{
    [SerializeField]
    private LogicController logicController;

    void OnGUI()
    {
    }
}

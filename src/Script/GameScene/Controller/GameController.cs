/*
 * Thin facade over the scene's controllers: Reset refreshes the logic controller, and pausing only
 * disables the touch controller.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    public GridController m_GridController;
    public LogicController m_LogicController;
    public TouchController m_TouchController;

    public void Reset()
    {
        m_LogicController.Refresh();
    }

    public void PauseGame(bool isPause)
    {
        m_TouchController.enabled = !isPause;
    }
}

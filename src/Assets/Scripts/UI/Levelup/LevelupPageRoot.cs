/*
 * Exposes the most recently awakened LevelupPageRoot and its pages through a static Instance.
 */
using UnityEngine;

public class LevelupPageRoot : MonoBehaviour
{
    private static LevelupPageRoot _instance;
    public Transform[] pages;

    public static LevelupPageRoot Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }
}

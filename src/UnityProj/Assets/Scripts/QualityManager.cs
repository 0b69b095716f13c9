/*
 * Holds the global quality level, set once by the static constructor. CheckQuality always picks
 * High and logs it when Global.IsDebug is true.
 */
using UnityEngine;

public class QualityManager
{
    public static Quality quality;

    static QualityManager() {
        CheckQuality();
    }

    static void CheckQuality() {
        quality = Quality.High;

        if (Global.IsDebug)
        {
            Debug.Log(quality.ToString());
        }
    }

    static Quality CheckIphoneQuality()
    {
             return Quality.High;
    }
}

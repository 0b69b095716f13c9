/*
 * Lets any code show, hide or destroy the banner ad through static calls, which invoke static
 * methods of a Java helper class via AndroidJavaClass; both calls do nothing until an instance's
 * Awake has run.
 */
using UnityEngine;

public class AdvertiseManager : MonoBehaviour
{
    static AdvertiseManager _instance;

    void Awake()
    {
        _instance = this;
    }
    
    void ShowNendAdv(bool isShow)
    {
        AndroidJavaClass clsUnityPlayer = new AndroidJavaClass("com.beltelio.util.Util");
        clsUnityPlayer.CallStatic("ShowNendAdv", new object[] { isShow });
        // Releases the Java class reference created for this one call.
        clsUnityPlayer.Dispose();
    }
    
    public static void ShowBanerAdv(bool isShow)
    {
        if (_instance != null)
        {
            _instance.ShowNendAdv(isShow);
        }
    }
    
    public static void DestroyNend()
    {
        if (_instance != null)
        {
            AndroidJavaClass clsUnityPlayer = new AndroidJavaClass("com.beltelio.util.Util");
            clsUnityPlayer.CallStatic("DestroyNendAdv", new object[0]);
            clsUnityPlayer.Dispose();
        }
    }
}

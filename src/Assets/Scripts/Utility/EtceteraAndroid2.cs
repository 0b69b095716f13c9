using UnityEngine;
using System.Collections;
using System.IO;

// extends EtceteraAndroid with functions to handle fixing an issue with mono IO
// see http://forum.unity3d.com/threads/104765-Saving-screenshot-using-Application.CaptureScreenshot()-on-Android
// Should no longer be necessary in Unity 4.1+
public class EtceteraAndroid2 : EtceteraAndroid
{
    // note, there are two frame wait loops here since Unity 4.0 needs two frames before it loads the file
    public static IEnumerator takeScreenShot(string filename)
    {
        yield return new WaitForEndOfFrame();
        Application.CaptureScreenshot(filename);

        var path = Application.persistentDataPath + "/" + filename;

        // wait for the file to exist. In Unity 4.0 it takes two frames
        var frame = 0;
        // The cap is 300 frames, or 30 seconds of frames above 15 fps. At a target of 60 that is
        // 1800 frames. The default target of -1 keeps 300.
        int framesToWaitFor = 300;
        if (Application.targetFrameRate > 15 )
        {
            framesToWaitFor = 30 * Application.targetFrameRate;
        }
        while (!File.Exists(path) && frame < framesToWaitFor)
        {
            yield return null;
            ++frame;
        }

        // make sure the file size is not ever-increasing
        var size = 0L;
        // The loop stops once two frames read the same length. If the file never appears, the
        // coroutine ends without it.
        while (File.Exists(path))
        {
            var fileInfo = new FileInfo(path);
            if (fileInfo.Exists)
            {
                if (size == fileInfo.Length)
                    break;

                size = fileInfo.Length;
            }

            yield return null;
        }
    }
}

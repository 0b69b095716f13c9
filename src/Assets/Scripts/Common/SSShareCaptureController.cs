/*
 * Takes a screenshot before posting and then opens the base class's Facebook or Twitter composer.
 * The screen is read at the end of the frame with a shield shown and shrunk to at most 960 pixels
 * tall. It is saved as a PNG in the persistent data folder, and GetPathToImage hands that same
 * file to the composer.
 */
using System.IO;
using UnityEngine;
using System.Collections;


public class SSShareCaptureController : SSShareController {
	protected override string GetPathToImage ()
	{
		string pathImage = Application.persistentDataPath + "/screen_shot.png";
		// With no screenshot saved yet the path is null, and the base composer then sends no
		// image.
		if (!File.Exists(pathImage)) {
			pathImage = null;
		}
		return pathImage;
	}

	protected override void OnFbClick()
	{
		StartCoroutine(CaptureThenFb());
	}

	protected override void OnTwClick()
	{
		StartCoroutine(CaptureThenTw());
	}

	IEnumerator CaptureThenFb()
	{
		yield return StartCoroutine(Capture());
		ShowFbComposer();
	}

	IEnumerator CaptureThenTw()
	{
		yield return StartCoroutine(Capture());
		ShowTwComposer();
	}

	IEnumerator Capture()
	{
		SSSceneManager.Instance.ShieldOn(true);
		// ReadPixels needs the frame fully rendered, so the capture waits for the end of the
		// frame.
		yield return new WaitForEndOfFrame();
		CaptureScreen();
		yield return null;
		SSSceneManager.Instance.ShieldOff();
	}

	void CaptureScreen()
	{
		// Create a texture the size of the screen, RGB24 format
		var tex = new Texture2D( Screen.width, Screen.height, TextureFormat.RGB24, true);
		// Read screen contents into the texture
		tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		tex.Apply();

		int maxHSave = 960;
		int heightScreenshot = Screen.height;
		int widthScreenshot = Screen.width;
		Texture2D captureTexture = null;
		if (Screen.height > maxHSave) {
			heightScreenshot = maxHSave;
			// A 1080x1920 portrait screen gives ratio 0.5, so the saved image is 540x960.
			float ratio = (float)maxHSave / (float)Screen.height;
			widthScreenshot = (int)(ratio * Screen.width);
			captureTexture = TextureUtil.ScaleTexture (tex, widthScreenshot, heightScreenshot);
		} else {
			captureTexture = tex;
		}

		// Encode texture into PNG
		var bytes = captureTexture.EncodeToPNG();

		// Write to a file in the persistent data folder
		string path = Application.persistentDataPath + "/screen_shot.png";
		File.WriteAllBytes(path, bytes);
		// The source texture is always freed; the second texture is freed only when scaling made a
		// separate copy, so the same texture is not destroyed twice.
		Destroy(tex);
		if (captureTexture != tex) {
			Destroy(captureTexture);
		}
	}
}

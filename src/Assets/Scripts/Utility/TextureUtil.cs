/*
 * Builds a resized copy of a texture by sampling the source bilinearly at each target pixel.
 */
using UnityEngine;

public class TextureUtil
{
	public static Texture2D ScaleTexture (Texture2D source, int targetWidth, int targetHeight)
	{
		Texture2D result = new Texture2D (targetWidth, targetHeight, source.format, true);
		Color[] rpixels = result.GetPixels (0);
		// This simplifies to 1/targetWidth. For a width of 4, the columns sample u at 0, 0.25, 0.5
		// and 0.75.
		float incX = (1.0f / (float)source.width) * ((float)source.width / (float)targetWidth);
		float incY = (1.0f / (float)source.height) * ((float)source.height / (float)targetHeight);
		for (int px = 0; px < rpixels.Length; px++) {
			// The flat index splits into a column (px % targetWidth) and a row (px / targetWidth).
			rpixels [px] = source.GetPixelBilinear (incX * ((float)px % targetWidth), incY * Mathf.Floor (px / targetWidth));
		}
		result.SetPixels (rpixels, 0);
		result.Apply ();
		return result;
	}
}

/*
 * Reads a render texture back to the CPU as encoded image bytes, and reports which graphics APIs
 * count as Y-flipped. GetData swaps the active render texture, copies its pixels into a temporary
 * texture, optionally forces alpha opaque, encodes, then restores the previous active target and
 * destroys the temporary.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

public static class RenderExtensions
{
	/// <summary>
	/// True only for OpenGL Core and OpenGL ES 3.
	/// </summary>
	public static bool HasFlippedY(this GraphicsDeviceType deviceType) =>
		deviceType == GraphicsDeviceType.OpenGLCore ||
		deviceType == GraphicsDeviceType.OpenGLES3;

	/// <summary>Returns the render texture content as an encoded sequence of bytes.</summary>
	public static byte[] GetData(this RenderTexture rt, bool clearAlpha, TextureExportFormat format = TextureExportFormat.PNG)
	{
		var mipsOutputTex = new Texture2D(rt.width, rt.height, rt.graphicsFormat, UnityEngine.Experimental.Rendering.TextureCreationFlags.None);
		var prevRenderTexture = RenderTexture.active;
		try
		{
			// ReadPixels copies from the active render texture, so rt must be made active first.
			RenderTexture.active = rt;
			mipsOutputTex.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
			if (clearAlpha)
			{
				// EXR keeps float colours, so alpha becomes 1f here, while the other formats use
				// 32-bit colours with 255.
				if (format == TextureExportFormat.EXR)
				{
					var colors = mipsOutputTex.GetPixels();
					for (int i = 0; i < colors.Length; ++i)
						colors[i].a = 1f;
					mipsOutputTex.SetPixels(colors);
					mipsOutputTex.Apply(false, false);
				}
				else
				{
					var colors = mipsOutputTex.GetPixels32();
					for (int i = 0; i < colors.Length; ++i)
						colors[i].a = 255;
					mipsOutputTex.SetPixels32(colors);
					mipsOutputTex.Apply(false, false);
				}
			}
			return format switch
			{
				TextureExportFormat.PNG => mipsOutputTex.EncodeToPNG(),
				TextureExportFormat.JPG => mipsOutputTex.EncodeToJPG(),
				TextureExportFormat.TGA => mipsOutputTex.EncodeToTGA(),
				TextureExportFormat.EXR => mipsOutputTex.EncodeToEXR(),
				_ => mipsOutputTex.EncodeToPNG()
			};
		}
		finally
		{
			// Runs even when reading or encoding throws, so the caller's active target always
			// comes back and the temporary texture is destroyed.
			RenderTexture.active = prevRenderTexture;
			UnityEngine.Object.DestroyImmediate(mipsOutputTex, true);
		}
	}
}

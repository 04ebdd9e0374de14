/*
 * Static pass-through wrappers over three screen-brightness functions bound with
 * DllImport("__Internal"), which resolves them inside the app's own binary.
 */
using UnityEngine;

using System.Runtime.InteropServices;
using My;

public class iPhoneMyWork 
{
	[DllImport ("__Internal")]
	private static extern void setScreenBrightness(float x);

	[DllImport ("__Internal")]	
	private static extern void setScreenBrightnessDefault();

	[DllImport ("__Internal")]	
	private static extern float getScreenBrightness();
	
	public static void SetScreenBrightness(float x)
	{
		setScreenBrightness(x);
	}

	public static void SetScreenBrightnessDefault()
	{
		setScreenBrightnessDefault();
	}

	public static float GetScreenBrightness()
	{
		return getScreenBrightness();
	}
}

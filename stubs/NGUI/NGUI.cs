// Replacement for the NGUI interface kit: the widgets' state (label text, sprite fill), the root's
// pixel scale, the last pressed object and unscaled frame time.
using UnityEngine;

public class UILabel : Behaviour
{
	public string text = "";
}

public class UISprite : Behaviour
{
	public float fillAmount = 1f;
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	/// <summary>Interface units per screen pixel.</summary>
	public float pixelSizeAdjustment
	{
		get { return (float)manualHeight / Screen.height; }
	}
}

public static class UICamera
{
	/// <summary>The object last pressed; the host sets it.</summary>
	public static GameObject selectedObject;
}

public static class RealTime
{
	public static float deltaTime
	{
		get { return Time.unscaledDeltaTime; }
	}
}

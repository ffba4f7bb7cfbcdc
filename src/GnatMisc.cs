using UnityEngine;

public static class GnatMisc
{
	/// <summary>
	/// The vector less its part along the plane's normal.
	/// </summary>
	public static Vector3 ProjectOntoPlane(Vector3 vector, Vector3 planeNormal)
	{
		return vector - planeNormal * (Vector3.Dot(vector, planeNormal) / Vector3.Dot(planeNormal, planeNormal));
	}
}

/*
 * Holds inspector data only: a maximum range and a map-centre offset.
 */
using UnityEngine;

public class MaxRangeBlocker : MonoBehaviour
{
	public float maxRange = 1000.0f;
	public Vector3 mapCenterOffset = Vector3.zero;
}

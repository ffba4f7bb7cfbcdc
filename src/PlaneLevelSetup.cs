/*
 * Inspector data for a plane level: starting throttle, fuel time and parking area type.
 */
using UnityEngine;

public class PlaneLevelSetup : MonoBehaviour
{
	public float planeStarThrotle;
	public float fuelTime = 60f;
	public ParkingArea.ParkingAreaTypes parkingAreaType;
}

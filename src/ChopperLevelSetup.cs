/*
 * Holds the parking area type set in the inspector for a chopper level.
 */
using UnityEngine;

public class ChopperLevelSetup : MonoBehaviour
{
	public ParkingArea.ParkingAreaTypes parkingAreaType;
}

using UnityEngine;

/// <summary>
/// Puts the selected car's vehicle at the current level's spawn point at each round start.
/// </summary>
public class VehicleManager : SingletonBehaviour<VehicleManager>
{
	public enum VehicleTypes
	{
		cars,
		boats,
		choppers,
		planes
	}
	
	public VehicleTypes vehicleType;
	/// <summary>
	/// One vehicle prefab per car, indexed by GameManager.selectedCar.
	/// </summary>
	public GameObject[] vehicles;
	public CamSmoothFollow playerCamera;
	[HideInInspector]
	public BaseVehicle currentVehicle;
	[HideInInspector]
	public Transform spawnPoint;
	
	public void StartGame()
	{
		if(currentVehicle != null)
		{
			Destroy(currentVehicle.gameObject);
		}
		
		GameObject level = SingletonBehaviour<GameManager>.instance.gameLevels[SingletonBehaviour<GameManager>.instance.currentLevel];
		spawnPoint = level.transform.Find("SpawnPoint");
		
		GameObject vehicle = Instantiate(vehicles[SingletonBehaviour<GameManager>.instance.selectedCar], spawnPoint.position, spawnPoint.rotation) as GameObject;
		currentVehicle = vehicle.GetComponent<BaseVehicle>();
		
		PlaneLevelSetup planeSetup = level.GetComponent<PlaneLevelSetup>();
		if(planeSetup != null)
		{
			// Set before the plane's Start, which reads them.
			PlaneControl plane = (PlaneControl)currentVehicle;
			plane.startThrotle = planeSetup.planeStarThrotle;
			plane.fuelTime = planeSetup.fuelTime;
			SingletonBehaviour<ParkingArea>.instance.parkingAreaType = planeSetup.parkingAreaType;
		}
		
		ChopperLevelSetup chopperSetup = level.GetComponent<ChopperLevelSetup>();
		if(chopperSetup != null)
		{
			SingletonBehaviour<ParkingArea>.instance.parkingAreaType = chopperSetup.parkingAreaType;
		}
		
		playerCamera.ResetCameraPosition();
	}
}

/*
 * Tracks a level's ordered checkpoints and decides when the current vehicle has parked well enough
 * to win. On game start it gathers the tagged checkpoints, shows only the first and hides the
 * parking target; TryToCheckPoint then advances through them. Update scores the vehicle's ground
 * distance and heading against the parking centre every frame, and LateUpdate declares the win.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParkingArea : SingletonBehaviour<ParkingArea>
{
	public ParkingAreaTypes parkingAreaType;
	private BaseVehicle vehicle;
	
	private Vector3 areaPosition{
		get { return new Vector3(parkingAreaCenter.position.x, 0f, parkingAreaCenter.position.z); }
	}
	public Transform parkingAreaCenter;
	public List<Transform> checkpoints = new List<Transform>();
	private List<GameObject> vehicleGhosts = new List<GameObject>();
	
	public int distanceAcc;
	public int angleAcc;
	public int totalAcc;
	public int checkpointIdx = 0;
	
	public float minPosition = 0.5f; //m
	public float maxPosition = 6f;
	public float minAngle = 3f; //o
	public float maxAngle = 14f;
	
	public float winningAcc = 75f;
	
	private float distanceSlope;
	private float distanceOffset;
	private float angleSlope;
	private float angleOffset;

	private Vector3 carPosition;
	private float distance;
	private float angle;
	private bool gameEnd = false;
	
	public bool canPark = false;
	public bool playerInParkingArea = false;
	
	private bool inputActive;
	
	private void Awake()
	{
		// The distance is mapped linearly so maxPosition scores 0 and minPosition 100, and the
		// angle so minAngle scores 0 and maxAngle 100. With the defaults the distance slope is 100
		// / -5.5 ≈ -18.18 with offset ≈ 109.1, and the angle slope ≈ 9.09 with offset ≈ -27.3.
		distanceSlope = 100f / (minPosition - maxPosition);
		distanceOffset = -distanceSlope * maxPosition;
		
		angleSlope = 100f / (maxAngle - minAngle);
		angleOffset = -angleSlope * minAngle;
		
		// Only the collider type waits for the vehicle to enter; OnGameStart later sets this flag
		// again by vehicle type.
		if(parkingAreaType != ParkingAreaTypes.collider)
		{
			playerInParkingArea = true;
		}
		
		GameManager.OnGameStart += OnGameStart;
		GameManager.OnGameEnd += OnGameEnd;
		
		// Stays disabled until a game starts, so Update does not run without a vehicle or a
		// parking centre.
		this.enabled = false;
	}
	
	private void OnGameStart()
	{
		canPark = false;
		gameEnd = false;
		
		vehicle = SingletonBehaviour<VehicleManager>.instance.currentVehicle;

		// Finding by tag only returns active objects, so the level must already be active when
		// OnGameStart is raised.
		parkingAreaCenter = GameObject.FindGameObjectWithTag(TagManager.parkingArea).transform;
		
		if(SingletonBehaviour<VehicleManager>.instance.vehicleType == VehicleManager.VehicleTypes.boats || SingletonBehaviour<VehicleManager>.instance.vehicleType == VehicleManager.VehicleTypes.cars)
		{
			playerInParkingArea = true;
		}
		else
		{
			playerInParkingArea = false;
		}
		
		if(parkingAreaType == ParkingAreaTypes.ghosts)
		{
			vehicleGhosts.Clear();
			
			foreach(Transform t in parkingAreaCenter)
			{
				vehicleGhosts.Add(t.gameObject);
				t.gameObject.SetActive(false);
			}
			
			vehicleGhosts.Sort(delegate(GameObject x, GameObject y) {
							return string.Compare(x.name, y.name);
						});
			
			// The ghost children are sorted by name, and the one at the selected car's index is
			// shown; that index must exist in the list.
			if(vehicleGhosts[SingletonBehaviour<GameManager>.instance.selectedCar] != null)
			{
				vehicleGhosts[SingletonBehaviour<GameManager>.instance.selectedCar].SetActive(true);
			}
		}
		
		parkingAreaCenter.gameObject.SetActive(false);
		
		checkpoints.Clear();
		checkpointIdx = 0;
		
		foreach(GameObject g in GameObject.FindGameObjectsWithTag(TagManager.checkpoint))
		{
			checkpoints.Add(g.transform);
			g.SetActive(false);
		}
		
		checkpoints.Sort((x, y) => string.Compare(x.gameObject.name, y.gameObject.name));
		
		// At least one tagged checkpoint must exist; only the first starts visible.
		checkpoints[0].gameObject.SetActive(true);
		
		this.enabled = true;
	}
	
	private void OnGameEnd(bool win)
	{
		this.enabled = false;
	}
	
	public bool TryToCheckPoint(Transform checkpoint)
	{
		// Only the expected next checkpoint counts; any other returns false and changes nothing.
		if(checkpoints[checkpointIdx] == checkpoint)
		{
			checkpointIdx ++;
			
			if(checkpointIdx == checkpoints.Count)
			{
				//winning collider activate
				canPark = true;
				parkingAreaCenter.gameObject.SetActive(true);
			}
			else
			{
				checkpoints[checkpointIdx].gameObject.SetActive(true);
			}
			
			return true;
		}
		
		return false;
	}
	
	public void BackOneCheckpoint()
	{
		if(canPark)
		{
			// After the last checkpoint, checkpointIdx equals Count, so one step back shows the
			// last checkpoint again and turns parking off.
			checkpointIdx --;
			checkpoints[checkpointIdx].gameObject.SetActive(true);
		}
		else
		{
			checkpoints[checkpointIdx].gameObject.SetActive(false);
			
			// Hides the current target and shows the previous one, never going below index 0.
			checkpointIdx =  Mathf.Clamp(checkpointIdx - 1, 0, checkpoints.Count);
			
			checkpoints[checkpointIdx].gameObject.SetActive(true);
		}
		
		canPark = false;
	}
	
	public Transform CurrentCheckpoint()
	{
		return checkpoints[checkpointIdx];
	}

	private void Update()
	{
		if(vehicle == null)
		{
			return;
		}
		
		carPosition = vehicle.transform.position;
		carPosition.y = 0f;
		
		distance = Vector3.Distance(carPosition, areaPosition);
		angle = Vector3.Angle(vehicle.transform.forward, parkingAreaCenter.forward);
		
		// With the defaults, a vehicle 2 m away at 5 degrees gets distanceAcc 72 and angleAcc 18,
		// so totalAcc is 54.
		distanceAcc = Mathf.Clamp((int)(distanceSlope * distance + distanceOffset), 0, 100);
		angleAcc = Mathf.Clamp((int)(angleSlope * angle + angleOffset), 0, 100);
		totalAcc = Mathf.Clamp(distanceAcc - angleAcc, 0, 100);
	}
	
	private void LateUpdate()
	{
		if(!canPark)
		{
			return;
		}
		
		// Collider parking wins once the vehicle is inside the area and mostly stopped, without
		// any accuracy check.
		if(parkingAreaType == ParkingAreaTypes.collider)
		{
			if(playerInParkingArea && vehicle.MostlyStopped())
			{
				gameEnd = true;
				
				SingletonBehaviour<VehicleManager>.instance.playerCamera.SwitchToGameOverCamera(CamSmoothFollow.GameOverCameraTypes.normal);
				
				SingletonBehaviour<GameManager>.instance.GameOver(true);
			}
		}
		else
		{
			// Above 25 the progress bar shows. A win needs totalAcc above winningAcc and a mostly
			// stopped vehicle, plus no gas input for cars and boats.
			if(totalAcc > 25)
			{
				if(SingletonBehaviour<VehicleManager>.instance.vehicleType == VehicleManager.VehicleTypes.cars || SingletonBehaviour<VehicleManager>.instance.vehicleType == VehicleManager.VehicleTypes.boats)
				{
					inputActive = SingletonBehaviour<TouchSteering>.instance.gasValue != 0f;
				}
				else if(SingletonBehaviour<VehicleManager>.instance.vehicleType == VehicleManager.VehicleTypes.choppers || SingletonBehaviour<VehicleManager>.instance.vehicleType == VehicleManager.VehicleTypes.planes)
				{
					inputActive = false;
				}
				
				if(playerInParkingArea)
				{
					SingletonBehaviour<GUIController>.instance.UpdateProgressBar(totalAcc / 100f, vehicle.speed, inputActive);
				}
				
				if(totalAcc > winningAcc && !gameEnd && vehicle.MostlyStopped() && !inputActive && playerInParkingArea)
				{
					gameEnd = true;
					SingletonBehaviour<GameManager>.instance.GameOver(true);
				}
			}
			else
			{
				SingletonBehaviour<GUIController>.instance.DisableProgressBar();
			}
			
		}
	}
	
	
	public enum ParkingAreaTypes
	{
		particles = 0,
		ghosts = 1,
		collider = 2,
		passThrough = 3
	}
}

using UnityEngine;

/// <summary>
/// Eases to a place behind and above the current vehicle and looks at it; at the end of a round it
/// holds its place.
/// </summary>
public class CamSmoothFollow : MonoBehaviour
{
	public enum GameOverCameraTypes
	{
		normal,
		crash,
		passThrough
	}
	
	public float distance = 20f;
	public float height = 6f;
	public float smoothTime = 0.3f;
	
	private bool following = true;
	private GameOverCameraTypes gameOverType;
	private Vector3 place;
	private Vector3 velocity;
	private Vector3 lookPoint;
	private float shake;
	
	private BaseVehicle vehicle
	{
		get { return SingletonBehaviour<VehicleManager>.instance.currentVehicle; }
	}
	
	void LateUpdate()
	{
		if(vehicle == null)
		{
			return;
		}
		
		if(following)
		{
			place = Vector3.SmoothDamp(place, BehindVehicle(), ref velocity, smoothTime, Mathf.Infinity, Time.deltaTime);
		}
		
		// After a crash the camera keeps looking at the spot where the vehicle went down.
		if(following || gameOverType != GameOverCameraTypes.crash)
		{
			lookPoint = vehicle.transform.position;
		}
		
		shake = Mathf.Max(0f, shake - Time.deltaTime * 2f);
		transform.position = place + Random.insideUnitSphere * shake;
		transform.rotation = Quaternion.LookRotation(lookPoint - transform.position);
	}
	
	Vector3 BehindVehicle()
	{
		return vehicle.transform.position - vehicle.transform.forward * distance + Vector3.up * height;
	}
	
	public void SwitchToGameOverCamera(GameOverCameraTypes type)
	{
		following = false;
		gameOverType = type;
		lookPoint = vehicle.transform.position;
	}
	
	public void ResetCameraPosition()
	{
		following = true;
		velocity = Vector3.zero;
		place = BehindVehicle();
	}
	
	public void Shake()
	{
		shake = 1f;
	}
}

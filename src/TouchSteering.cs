using UnityEngine;

/// <summary>
/// Turns touches, tilt or the turn buttons into a heading offset, and a finger on the other half of
/// the screen into the throttle.
/// </summary>
public class TouchSteering : SingletonBehaviour<TouchSteering>
{
	public bool turnLeft;
	public bool turnRight;
	public float gasValue;
	/// <summary>
	/// Throttle lever from -1 to 1; it stays where the finger left it.
	/// </summary>
	public float motorValue;
	public Vector3 headingPointOffset;
	public bool steering;
	
	private bool steeringOnRight = true;
	
	void Awake()
	{
		GameManager.OnGameStart += Restart;
		GameManager.OnResumeFromContinue += Restart;
	}
	
	/// <summary>
	/// Steering comes back at each round start and continue, with the layout from the settings.
	/// </summary>
	void Restart()
	{
		enabled = true;
		
		if(SingletonBehaviour<GameManager>.instance.settings.rightHanded)
		{
			ChangeToRightHanded();
		}
		else
		{
			ChangeToLeftHanded();
		}
	}
	
	void Update()
	{
		GameSettings settings = SingletonBehaviour<GameManager>.instance.settings;
		float half = Screen.width / 2f;
		float x = 0f;
		float y = 0f;
		bool throttleHeld = false;
		
		for(int i = 0; i < Input.touchCount; i++)
		{
			Vector2 position = Input.GetTouch(i).position;
			
			if((position.x >= half) != steeringOnRight)
			{
				throttleHeld = true;
				motorValue = Mathf.Clamp(position.y / Screen.height * 2f - 1f, -1f, 1f);
			}
			else if(settings.wheelSteering)
			{
				float centre = steeringOnRight ? half * 1.5f : half * 0.5f;
				x = Mathf.Clamp((position.x - centre) / (half / 2f), -1f, 1f);
				y = Mathf.Clamp((position.y - Screen.height / 2f) / (Screen.height / 2f), -1f, 1f);
			}
		}
		
		if(settings.buttonSteering)
		{
			x = (turnRight ? 1f : 0f) - (turnLeft ? 1f : 0f);
		}
		else if(settings.tiltSteering)
		{
			x = Input.acceleration.x;
			y = Input.acceleration.y;
		}
		
		gasValue = throttleHeld ? motorValue : 0f;
		headingPointOffset = new Vector3(x, y, 0f) * settings.sensitivity;
		steering = headingPointOffset.x != 0f || headingPointOffset.y != 0f;
	}
	
	/// <summary>
	/// Puts the lever where PlaneControl's desired throttle equals the plane's throttle.
	/// </summary>
	public void SetMotorPositionToPlane()
	{
		PlaneControl plane = SingletonBehaviour<VehicleManager>.instance.currentVehicle as PlaneControl;
		float middle = (plane.minThrotle + plane.maxThrotle) / 2f;
		
		motorValue = (plane.throtle - middle) / (middle - plane.minThrotle);
	}
	
	public void ChangeToRightHanded()
	{
		steeringOnRight = true;
	}
	
	public void ChangeToLeftHanded()
	{
		steeringOnRight = false;
	}
}

using UnityEngine;

/// <summary>
/// Countdown on the protection offer, in whole seconds of unscaled time since play is frozen then;
/// when it runs out the offer lapses and the round is lost.
/// </summary>
public class Clock : MonoBehaviour
{
	public int seconds = 10;
	private float timeLeft;
	private bool counting;
	private UILabel label;
	
	void Awake()
	{
		label = GetComponent<UILabel>();
	}
	
	void OnEnable()
	{
		timeLeft = seconds;
		counting = true;
		label.text = seconds.ToString();
	}
	
	void StopCount()
	{
		counting = false;
	}
	
	void Update()
	{
		if(!counting)
		{
			return;
		}
		
		timeLeft -= RealTime.deltaTime;
		label.text = Mathf.CeilToInt(Mathf.Max(timeLeft, 0f)).ToString();
		
		if(timeLeft <= 0f)
		{
			counting = false;
			SingletonBehaviour<GUIController>.instance.GameOver();
		}
	}
}

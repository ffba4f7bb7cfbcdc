using UnityEngine;

/// <summary>
/// Round time shown as mm:ss; counts scaled seconds from each round start until the round ends.
/// </summary>
public class Timer : MonoBehaviour
{
	[HideInInspector]
	public float guiTime;
	private UILabel label;
	
	void Awake()
	{
		label = GetComponent<UILabel>();
		SingletonBehaviour<GUIController>.instance.timer = this;
		GameManager.OnGameStart += OnGameStart;
	}
	
	void OnGameStart()
	{
		guiTime = 0f;
	}
	
	void Update()
	{
		if(SingletonBehaviour<GameManager>.instance.inGame && !SingletonBehaviour<GameManager>.instance.gameEnded)
		{
			guiTime += Time.deltaTime;
		}
		
		label.text = ((int)guiTime / 60).ToString("00") + ":" + ((int)guiTime % 60).ToString("00");
	}
	
	/// <summary>
	/// Stars: 3 within the mission's target time, 2 within twice it, else 1.
	/// </summary>
	public int score
	{
		get
		{
			float target = SingletonBehaviour<GameManager>.instance.targetTimes[SingletonBehaviour<GameManager>.instance.currentLevel];
			
			if(guiTime <= target)
			{
				return 3;
			}
			return guiTime <= target * 2f ? 2 : 1;
		}
	}
}

using UnityEngine;

/// <summary>
/// Data only: the side a menu panel slides in from.
/// </summary>
public class PanelAnimation : MonoBehaviour
{
	public AnimationDirections animationDirection;
	
	public enum AnimationDirections
	{
		right,
		left,
		top,
		down
	}
}

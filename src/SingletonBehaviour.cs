using UnityEngine;

/// <summary>
/// Gives the one T: the instance a subclass stored in _instance, else the one found in the scene
/// and kept; null when the scene has none.
/// </summary>
public class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T _instance;

	public static T instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(T)) as T;
			}
			return _instance;
		}
	}
}

using UnityEngine;

/// <summary>
/// Removes an effect once the longest of its particle systems has played.
/// </summary>
public class ParticleDestroyer : MonoBehaviour
{
	void Start()
	{
		float longest = 0f;
		
		foreach(ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
		{
			longest = Mathf.Max(longest, particles.duration);
		}
		
		Destroy(gameObject, longest);
	}
}

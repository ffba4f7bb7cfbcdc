/*
 * Shared vehicle behaviour: engine sound that follows the effects mute setting, zeroing rigidbody
 * motion, and a one-shot respawn at the manager's spawn point after a continue. Subclasses
 * override MostlyStopped and ResumeFromContinue.
 */
using UnityEngine;

public class BaseVehicle : MonoBehaviour
{	
	public float speed;
	public AudioSource engineSound;
	public AudioSource crashSound;
	protected bool respawnAfterContinue;
	protected CollisionRespawn.RespawnTypes respawnPlace;
	public float minParkingSpeed = 1.0f;

	public void SoundOff()
	{
		engineSound.mute = true;
	}
	
	public void SoundOn()
	{
		engineSound.mute = SingletonBehaviour<GameManager>.instance.settings.muteFX;
		engineSound.Play();
	}
	
	public void RespawnAfterContinue()
	{
		if(respawnAfterContinue)
		{
			if(respawnPlace == CollisionRespawn.RespawnTypes.spawnPoint)
			{
				Stop();
				// The rigidbody move and the transform writes are both done, so the vehicle sits
				// at the spawn point at once rather than only after the next physics step.
				rigidbody.MovePosition(SingletonBehaviour<VehicleManager>.instance.spawnPoint.position);
				transform.position = SingletonBehaviour<VehicleManager>.instance.spawnPoint.position;
				transform.rotation = SingletonBehaviour<VehicleManager>.instance.spawnPoint.rotation;
			}
			
			respawnAfterContinue = false;
		}
	}
	
	public void Stop()
	{
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
	}
	
	public virtual bool MostlyStopped()
	{
		return false;
	}
	
	public virtual void ResumeFromContinue()
	{
	}
}

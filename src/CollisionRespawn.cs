/*
 * Marks an object with where a vehicle respawns: spawn point or checkpoint.
 */
using UnityEngine;

public class CollisionRespawn : MonoBehaviour
{
	public RespawnTypes respawnType;
	
	public enum RespawnTypes
	{
		spawnPoint = 0,
		checkpoint = 1
	}
}

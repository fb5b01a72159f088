/*
 * Spawns and despawns effect transforms through the GameManager's shared spawn pool. That pool is
 * fetched in Start, so PlayEffect and DespawnEffect need Start to have run first.
 */
using UnityEngine;
using PathologicalGames;

public class EffectManager : MarsSingelton<EffectManager>
{
	private SpawnPool spawnPool;

	private Transform currentEffect;		

	// Use this for initialization
	private void Start ()
	{
		spawnPool = MarsSingelton<GameManager>.Instance.spawnPool;
	}

	public Transform PlayEffect(Transform effectTransform, Vector3 effectPosition, Transform parent)
	{
		currentEffect = spawnPool.Spawn(effectTransform, effectPosition,Quaternion.identity, parent);
		return currentEffect;
	}

	public void DespawnEffect(Transform effect)
	{
		spawnPool.Despawn(effect);
	}
}

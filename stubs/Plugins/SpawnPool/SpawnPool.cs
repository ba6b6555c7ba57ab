// Stands in for the SpawnPool plug-in (Path-o-logical PoolManager): a pool that reuses despawned instances of a prefab.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawn hands out a despawned instance of the same prefab, or instantiates a new one (under the
/// pool, named as the prefab), places it, activates it and sends OnSpawned to it and its children
/// before returning. Despawn sends OnDespawned while the instance is still active, then deactivates
/// it and keeps it for the next Spawn of its prefab; it does not reparent it.
/// </summary>
public class SpawnPool : MonoBehaviour
{
	// Parallel lists: every instance this pool made, the prefab it came from, and whether it is out.
	[SerializeField]
	List<Transform> instances = new List<Transform>();
	[SerializeField]
	List<Transform> instancePrefabs = new List<Transform>();
	[SerializeField]
	List<bool> instanceSpawned = new List<bool>();

	public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
	{
		if (prefab == null)
		{
			Debug.LogError("SpawnPool " + name + ": no prefab to spawn.");
			return null;
		}

		DropDestroyed();

		Transform instance = null;
		for (int i = 0; i < instances.Count; i++)
		{
			if (!instanceSpawned[i] && instancePrefabs[i] == prefab)
			{
				instance = instances[i];
				instanceSpawned[i] = true;
				break;
			}
		}

		if (instance == null)
		{
			instance = (Transform)Instantiate(prefab, pos, rot);
			if (instance == null)
				return null;
			instance.name = prefab.name;
			instance.parent = transform;
			instances.Add(instance);
			instancePrefabs.Add(prefab);
			instanceSpawned.Add(true);
		}

		instance.position = pos;
		instance.rotation = rot;
		instance.gameObject.SetActive(true);
		instance.BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
		return instance;
	}

	public void Despawn(Transform instance)
	{
		int i = instance == null ? -1 : instances.IndexOf(instance);
		if (i < 0)
		{
			Debug.LogWarning("SpawnPool " + name + ": " + (instance == null ? "null" : instance.name) + " was not spawned by this pool.");
			return;
		}
		if (!instanceSpawned[i])
			return;

		instance.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
		instanceSpawned[i] = false;
		instance.gameObject.SetActive(false);
	}

	/// <summary>Forgets instances that were destroyed (by a level load, say).</summary>
	void DropDestroyed()
	{
		for (int i = instances.Count - 1; i >= 0; i--)
		{
			if (instances[i] == null)
			{
				instances.RemoveAt(i);
				instancePrefabs.RemoveAt(i);
				instanceSpawned.RemoveAt(i);
			}
		}
	}
}

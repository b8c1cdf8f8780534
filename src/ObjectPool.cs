using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool per prefab. Spawn reuses a waiting instance or clones the prefab; Recycle puts it back,
/// inactive. A prefab with no pool is cloned on Spawn and destroyed on Recycle.
/// </summary>
public static class ObjectPool
{
	static Dictionary<Component, List<Component>> pooledObjects = new Dictionary<Component, List<Component>>();
	static Dictionary<Component, Component> spawnedObjects = new Dictionary<Component, Component>();

	public static void CreatePool<T>(T prefab) where T : Component
	{
		if (!pooledObjects.ContainsKey(prefab))
		{
			pooledObjects.Add(prefab, new List<Component>());
		}
	}

	public static T Spawn<T>(T prefab, Vector3 position, Quaternion rotation) where T : Component
	{
		List<Component> list;
		T obj;
		if (pooledObjects.TryGetValue(prefab, out list) && list.Count > 0)
		{
			obj = (T)list[list.Count - 1];
			list.RemoveAt(list.Count - 1);
		}
		else
		{
			obj = Object.Instantiate(prefab);
		}
		if (list != null)
		{
			spawnedObjects[obj] = prefab;
		}
		obj.transform.position = position;
		obj.transform.rotation = rotation;
		obj.gameObject.SetActive(true);
		return obj;
	}

	public static T Spawn<T>(T prefab) where T : Component
	{
		return Spawn(prefab, Vector3.zero, Quaternion.identity);
	}

	public static void Recycle<T>(T obj) where T : Component
	{
		Component prefab;
		if (spawnedObjects.TryGetValue(obj, out prefab))
		{
			spawnedObjects.Remove(obj);
			pooledObjects[prefab].Add(obj);
			obj.gameObject.SetActive(false);
		}
		else
		{
			Object.Destroy(obj.gameObject);
		}
	}

	public static int Count<T>(T prefab) where T : Component
	{
		List<Component> list;
		return pooledObjects.TryGetValue(prefab, out list) ? list.Count : 0;
	}
}

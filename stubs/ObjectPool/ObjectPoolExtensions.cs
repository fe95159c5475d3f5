// Stand-in for the object-pool script (ObjectPoolExtensions): copies of a prefab made with
// Object.Instantiate; a recycled copy is deactivated and handed out again by the next Spawn.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPoolExtensions {

	// prefab -> its idle copies; copy -> the prefab it was spawned from.
	static readonly Dictionary<GameObject, List<GameObject>> pooledObjects = new Dictionary<GameObject, List<GameObject>>(ReferenceEqualityComparer.Instance);
	static readonly Dictionary<GameObject, GameObject> spawnedObjects = new Dictionary<GameObject, GameObject>(ReferenceEqualityComparer.Instance);

	public static void CreatePool(this GameObject prefab) {
		if (!pooledObjects.ContainsKey(prefab)) {
			pooledObjects.Add(prefab, new List<GameObject>());
		}
	}

	/// <summary>
	/// An idle copy when there is one (copies destroyed meanwhile are skipped), else a new one.
	/// </summary>
	public static GameObject Spawn(GameObject prefab) {
		CreatePool(prefab);
		List<GameObject> idle = pooledObjects[prefab];
		GameObject obj = null;
		while (obj == null && idle.Count > 0) {
			obj = idle[idle.Count - 1];
			idle.RemoveAt(idle.Count - 1);
		}
		if (obj == null) {
			obj = Object.Instantiate(prefab) as GameObject;
		}
		spawnedObjects[obj] = prefab;
		obj.SetActive(true);
		return obj;
	}

	/// <summary>
	/// A spawned copy goes back to its prefab's pool, inactive and detached; anything else is
	/// destroyed.
	/// </summary>
	public static void Recycle(this GameObject obj) {
		GameObject prefab;
		if (spawnedObjects.TryGetValue(obj, out prefab)) {
			spawnedObjects.Remove(obj);
			obj.SetActive(false);
			obj.transform.SetParent(null);
			pooledObjects[prefab].Add(obj);
		} else {
			Object.Destroy(obj);
		}
	}
}

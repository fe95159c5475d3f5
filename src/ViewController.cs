using UnityEngine;

/// <summary>
/// The shown object of an entity, added by ClonePrefabSystem to each spawned copy.
/// </summary>
public class ViewController : MonoBehaviour, IViewController
{
	string IViewController.name
	{
		get { return gameObject.name; }
		set { gameObject.name = value; }
	}

	public Vector3 position
	{
		get { return transform.position; }
		set { transform.position = value; }
	}

	public Vector3 localPosition
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	public Vector3 localScale
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	public Transform GetTransform()
	{
		return transform;
	}

	public GameObject GetGameObject()
	{
		return gameObject;
	}

	public SpriteRenderer GetSpriteRenderer()
	{
		return GetComponent<SpriteRenderer>();
	}

	public void Despawn()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// Returns the object to its prefab's pool for the next Spawn.
	/// </summary>
	public void Recycle()
	{
		gameObject.Recycle();
	}
}

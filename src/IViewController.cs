/*
 * Abstracts a view object: its name, world and local position, scale, component getters, and
 * despawn or recycle calls.
 */
using UnityEngine;

public interface IViewController
{
	string name { get; set; }
	Vector3 position { get; set; }
	Vector3 localPosition { get; set; }
	Vector3 localScale { get; set; }

	Transform GetTransform();
	GameObject GetGameObject();
	SpriteRenderer GetSpriteRenderer();
	void Despawn();
	void Recycle();
}

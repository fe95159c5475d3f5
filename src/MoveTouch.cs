using Entitas;
using UnityEngine;

/// <summary>
/// On a move marker's view: a tap on it plays the move to its square (MoveTouchSystem sets the
/// entity).
/// </summary>
public class MoveTouch : MonoBehaviour
{
	public Entity entity;

	void OnMouseUpAsButton()
	{
		Singleton<GameManager>.Instance.OnMoveTouch(entity);
	}
}

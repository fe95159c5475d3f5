using Entitas;
using UnityEngine;

/// <summary>
/// On a piece's view: hands its mouse messages to GameManager with the piece's entity, which
/// PieceTouchSystem sets.
/// </summary>
public class PieceTouch : MonoBehaviour
{
	public Entity entity;

	void OnMouseDown()
	{
		Singleton<GameManager>.Instance.OnPieceTouchDown(entity);
	}

	/// <summary>
	/// While a custom position is set up the piece follows the pointer, keeping its z.
	/// </summary>
	void OnMouseDrag()
	{
		if (Singleton<GameManager>.Instance.IsEditCustomPVP())
		{
			Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			point.z = entity.view.controller.position.z;
			entity.view.controller.position = point;
		}
		Singleton<GameManager>.Instance.OnPieceTouchDrag(entity);
	}

	void OnMouseUp()
	{
		Singleton<GameManager>.Instance.OnPieceTouchUp(entity);
	}
}

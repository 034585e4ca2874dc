using UnityEngine;

/// <summary>
/// Enabled only while the big map is open: dragging the pointer pans the big map against it.
/// </summary>
public class MoveMap : MonoBehaviour
{
	public float Speed = 1f;

	void Update()
	{
		if (Input.GetMouseButton(0))
		{
			MiniMapController.instance.BigMap.transform.position -=
				new Vector3(Input.GetAxis("Mouse X"), 0, Input.GetAxis("Mouse Y")) * Speed;
		}
	}
}

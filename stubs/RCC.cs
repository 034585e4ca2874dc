// Stand-in for Realistic Car Controller, an asset-store package: the car's physics and its camera.
using UnityEngine;

/// <summary>The car's physics; nothing of it is called.</summary>
public class RCC_CarControllerV3 : MonoBehaviour { }

/// <summary>Keeps the camera distance behind and height above playerCar, facing it.</summary>
public class RCC_Camera : MonoBehaviour
{
	public Transform playerCar;
	public float distance;
	public float height;

	void Update()
	{
		if (!playerCar) return;
		transform.position = playerCar.position - playerCar.forward * distance + new Vector3(0, height, 0);
		transform.LookAt(playerCar.position);
	}
}

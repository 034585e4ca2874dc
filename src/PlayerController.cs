/*
 * Links the player's car to park points and to the failure rules. Start caches the car controller
 * and registers this object as GameManager's PC. While the car is inside a park point's trigger,
 * the RCC camera is aimed at the first waiting passenger with close framing, or at the car with
 * wider framing; leaving the trigger restores the car view and moves the current park point into
 * PreviousParkController. In the scene named GameScreen, collisions end the game unless the other
 * object is a walking character.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
	public RCC_CarControllerV3 RCCCar;

	public ParkPointController CurrentParkController;
	public ParkPointController PreviousParkController;

	private GameObject tempTarget;
	public bool hasMiniMapIcon;

	void Start()
	{
		RCCCar = GetComponent<RCC_CarControllerV3>();

		if (GameManager.instance != null)
			GameManager.instance.PC = this;
	}

	/// <summary>
	/// Runs on every physics step of the overlap, so the camera settings are reapplied continuously
	/// rather than once on entry.
	/// </summary>
	private void OnTriggerStay(Collider other)
	{
		if (other.GetComponent<ParkPointController>())
		{
			CurrentParkController = other.GetComponent<ParkPointController>();

			// Passengers[0] becomes the camera target; an empty list or a null first entry both
			// fall back to the car.
			if (other.GetComponent<ParkPointController>().Passengers.Count > 0)
			{
				if (tempTarget)
					tempTarget = GameManager.instance.MainCamera.GetComponent<RCC_Camera>().playerCar.gameObject;

				if (other.GetComponent<ParkPointController>().Passengers[0] != null)
				{
					GameManager.instance.MainCamera.GetComponent<RCC_Camera>().playerCar =
					other.GetComponent<ParkPointController>().Passengers[0].transform;
					// Close framing for a passenger: distance 2.36 and height 2.18, against 6.85
					// and 4.25 for the car.
					GameManager.instance.MainCamera.GetComponent<RCC_Camera>().distance = 2.36f;
					GameManager.instance.MainCamera.GetComponent<RCC_Camera>().height = 2.18f;
				}
				else
				{
					GameManager.instance.MainCamera.GetComponent<RCC_Camera>().playerCar = GameManager.instance.PC.transform;
					GameManager.instance.MainCamera.GetComponent<RCC_Camera>().distance = 6.85f;
					GameManager.instance.MainCamera.GetComponent<RCC_Camera>().height = 4.25f;
				}
			}
			else
			{
				GameManager.instance.MainCamera.GetComponent<RCC_Camera>().playerCar = GameManager.instance.PC.transform;
				GameManager.instance.MainCamera.GetComponent<RCC_Camera>().distance = 6.85f;
				GameManager.instance.MainCamera.GetComponent<RCC_Camera>().height = 4.25f;
			}

			// The park point's flag is set true on each step inside and cleared on exit.
			other.GetComponent<ParkPointController>().isPlayerInPark = true;
		}
	}
	private void OnTriggerExit(Collider other)
	{
		if (other.GetComponent<ParkPointController>())
		{
			// Keeps a reference to the park point just left; CurrentParkController is null after
			// leaving.
			PreviousParkController = CurrentParkController;
			CurrentParkController = null;

			GameManager.instance.MainCamera.GetComponent<RCC_Camera>().playerCar = GameManager.instance.PC.transform;
			GameManager.instance.MainCamera.GetComponent<RCC_Camera>().distance = 6.85f;
			GameManager.instance.MainCamera.GetComponent<RCC_Camera>().height = 4.25f;

			other.GetComponent<ParkPointController>().isPlayerInPark = false;
		}
	}
	private void OnCollisionEnter(Collision collision)
	{
		// Collision failures apply only in the scene named GameScreen.
		if (SceneManager.GetActiveScene().name == "GameScreen")
		{
			// Hitting an idle character clears that character's isReadyForTravel before failing
			// the game.
			if (collision.gameObject.GetComponent<CharacterAnimationController>() && collision.gameObject.GetComponent<CharacterAnimationController>().CurrentMotion == CharacterAnimationController.Motions.Idle)
			{
				collision.gameObject.GetComponent<CharacterAnimationController>().isReadyForTravel = false;
				GameManager.instance.GameFailed();
			}
			else if (!collision.gameObject.GetComponent<CharacterAnimationController>() || (collision.gameObject.GetComponent<CharacterAnimationController>()
				&& collision.gameObject.GetComponent<CharacterAnimationController>().CurrentMotion != CharacterAnimationController.Motions.Walk))
				GameManager.instance.GameFailed();
		}
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A park area. While the car stands in it, ready passengers walk to the car and board; once none
/// waits and the car has stood WaitTime seconds, the linked park point is shown and started.
/// </summary>
public class ParkPointController : MonoBehaviour
{
	public ParkPointController LinkedParkPoint;
	public List<CharacterAnimationController> Passengers = new List<CharacterAnimationController>();
	public float WaitTime = 3f;

	public bool isReady;
	public bool isWaitCompleted;
	public bool isPlayerInPark;
	public bool hasMiniMapIcon;

	private float WaitedTime;

	public void Init()
	{
		gameObject.SetActive(true);
		isReady = true;
		Debug.Log("Park noktası hazır: " + name);
	}

	void Update()
	{
		if (!isReady || isWaitCompleted) return;

		if (!isPlayerInPark)
		{
			// The car left early: the wait starts over and walking passengers stop.
			WaitedTime = 0;
			foreach (CharacterAnimationController Passenger in Passengers)
			{
				if (Passenger.CurrentMotion == CharacterAnimationController.Motions.Walk)
					Passenger.CurrentMotion = CharacterAnimationController.Motions.Idle;
			}
			return;
		}

		for (int i = Passengers.Count - 1; i >= 0; i--)
		{
			CharacterAnimationController Passenger = Passengers[i];
			if (!Passenger.isReadyForTravel) continue;

			if (Vector3.Distance(Passenger.transform.position, GameManager.instance.PC.transform.position) < 1f)
			{
				Passenger.gameObject.SetActive(false);
				Passengers.RemoveAt(i);
				Debug.Log("Yolcu arabaya bindi.");
			}
			else
			{
				Passenger.CurrentMotion = CharacterAnimationController.Motions.Walk;
			}
		}

		WaitedTime += Time.deltaTime;
		if (Passengers.Count == 0 && WaitedTime >= WaitTime)
		{
			isWaitCompleted = true;
			Debug.Log("Park noktası tamamlandı: " + name);

			if (LinkedParkPoint) LinkedParkPoint.Init();
		}
	}
}

/*
 * Represents one level step between two park points; after Init links the start to the finish and
 * hides the finish, Update marks the step complete only while both points report their wait
 * finished.
 */
using UnityEngine;

public class Action : MonoBehaviour {
	
	public bool isCompleted = false;

	public ParkPointController StartPoint;
	public ParkPointController FinishPoint;

	public bool isReady;
	
	public void Init ()
	{
		StartPoint.Init();
		StartPoint.LinkedParkPoint = FinishPoint;
		
		FinishPoint.gameObject.SetActive(false);

		GameManager.instance.StartPoint = transform.FindChild("PlayerStartPoint").gameObject;
		Debug.Log("Başlama noktası ayarlandı.");
		
		isReady = true;
	}
	
	
	void Update () 
	{
		// Completion is re-evaluated every frame while playing, so it can go back to false.
		if(isReady && GameManager.instance.isPlaying)
		{
			if(StartPoint.isWaitCompleted && FinishPoint.isWaitCompleted)
			{
				isCompleted = true;
			}
			else
			{
				isCompleted = false;
			}
		}
	}
}

/*
 * Moves the object endlessly back and forth along a curved path through Points, 30 seconds per
 * pass, while Update keeps it facing Target once Init has run.
 */
using UnityEngine;
using DG.Tweening;

public class LookAt : MonoBehaviour {
	
	public Transform Target;
	public GameObject[] Points;
		
	private Vector3[] PointVectors;
	
	public bool isReady;


	public void Init ()
	{
		PointVectors = new Vector3[Points.Length];
		for(int i = 0; i < Points.Length; i++)
		{
			PointVectors[i] = Points[i].transform.position;
		}

		transform.DOPath(PointVectors,30,PathType.CatmullRom,PathMode.Full3D,10,Color.red).SetLoops(-1,LoopType.Yoyo);
		
		isReady = true;
	}

	void Update()
	{
		if(isReady)
		{
			transform.LookAt(Target.position);
		}
	}
}

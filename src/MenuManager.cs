/*
 * Sets up the menu's background scene: Awake spawns the default car prefab at StartPoint, then
 * hands it to the camera's LookAt as Target and starts the camera path.
 */
using UnityEngine;


public class MenuManager : MonoBehaviour 
{

	public GameObject Player;
	public Camera MainCamera;
	public GameObject StartPoint;

	
	void Awake()
	{
        // The car must exist before SetupCamera reads Player.transform.
        SetupPlayerCar();
		SetupCamera();
	}
	
	private void SetupPlayerCar()
	{
        this.Player = Instantiate(Resources.Load("Prefabs/Car/Default"), StartPoint.transform.position, StartPoint.transform.rotation) as GameObject;
		this.Player.transform.position = StartPoint.transform.position;
		this.Player.transform.rotation = StartPoint.transform.rotation;
		Debug.Log("Araba yüklendi.");
	}

    private void SetupCamera()
    {
        MainCamera.GetComponent<LookAt>().Target = this.Player.transform;
        MainCamera.GetComponent<LookAt>().Init();
        Debug.Log("Camera ayarlandı.");
    }
}

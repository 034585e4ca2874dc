/*
 * Splash timer: counts down two seconds of frame time, then loads the main screen once. Awake sets
 * the time scale to 1 so deltaTime advances.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InitManager : MonoBehaviour {
	
	
	private bool isReady = false;
	private float SplashWaitTime = 2f;
	
	void Awake()
	{
		Time.timeScale = 1;
	}

    
	void Update () 
	{
		if(!isReady)
		{
			if(SplashWaitTime <= 0)
			{
				isReady = true;
				SceneManager.LoadScene("MainScreen");
			}
			else
			{
				SplashWaitTime = SplashWaitTime - Time.deltaTime;
			}
		}
	}
}

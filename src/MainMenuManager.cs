/*
 * Main menu controller. Awake chooses between the menu and level panels and applies the saved
 * sound setting. Every frame, Update rewires each tagged button so that its click plays the button
 * sound and dispatches by object name to OnButton. Sound and panel choices persist through
 * PlayerPrefs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using UnityEngine.SceneManagement;
using DG.Tweening.Plugins.Options;
using UnityEngine.EventSystems;

public class MainMenuManager : MonoBehaviour {
	
    /// <summary>
    /// Set in Awake to the latest instance.
    /// </summary>
    public static MainMenuManager instance;
	public ProjectData ProjectDataAsset;

	private EventSystem EventSystem;
	private const string UI_ELEMENTS_TAG = "UI_BUTTONS";
	public GameObject Menu;
	public GameObject Level;
	public GameObject SoundOn;
	public GameObject SoundOff;

	void Awake () 
	{
        instance = this;

        Time.timeScale = 1;
		// A nonzero GameToLevel flag opens the level panel directly and is deleted, so only the
		// next menu load is affected.
		if(PlayerPrefs.GetInt("GameToLevel",0) == 0)
		{
			Menu.SetActive(true);
			Level.SetActive(false);
		}
		else
		{
			Menu.SetActive(false);
			Level.SetActive(true);
			PlayerPrefs.DeleteKey("GameToLevel");
		}
		
		// AllSound defaults to 1, meaning sound on; the visible SoundOn or SoundOff object shows
		// the current state.
		if(PlayerPrefs.GetInt("AllSound",1) == 1)
		{
			SoundOn.SetActive(true);
			SoundOff.SetActive(false);
		}
		else
		{
			SoundOn.SetActive(false);
			SoundOff.SetActive(true);
		}
		
		if(GameObject.Find("ButtonSound")) GameObject.Find("ButtonSound").GetComponent<AudioSource>().mute = PlayerPrefs.GetInt("AllSound",1) != 1;
		if(GameObject.Find("LoopMusic")) GameObject.Find("LoopMusic").GetComponent<AudioSource>().mute = PlayerPrefs.GetInt("AllSound",1) != 1;
	}

    
    void Update () 
	{
		// Buttons are rewired only when a scene object named EventSystem exists.
		if(GameObject.Find("EventSystem"))
		{
			EventSystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();
		}
		else return;
		
		SetUpButtonsInHierarchy();
	}
	
	public void SetUpButtonsInHierarchy()
	{
		GameObject[] UIButtons = GameObject.FindGameObjectsWithTag(UI_ELEMENTS_TAG);
		foreach (var UIButton in UIButtons) 
		{
			if(UIButton.GetComponent<Button>())
			{
				SetUpButton(UIButton.GetComponent<Button>());
			}
		}
	}
	
	public void SetUpButton(Button button)
	{
		// Removing listeners first stops the per-frame setup from adding the handler more than
		// once.
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(() => { OnButton(button.gameObject); });
	}
	
	public void OnButton(GameObject aButton)
	{
		if(GameObject.Find("ButtonSound")) GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
		// Dispatch uses the object name, so renaming a button in the scene stops its action
		// without error.
		OnButton(aButton.name);
	}

	public void OnButton(string aButtonName)
	{
		// Names with no matching case do nothing.
		switch(aButtonName)
		{
			case "CloseHeader":
				Application.Quit();
				break;
			
			case "FooterStart":
				Menu.SetActive(false);
				Level.SetActive(true);
				break;
				
			// Clicking the visible SoundOn button mutes both sources, swaps to SoundOff and saves
			// 0.
			case "SoundOn":
				if(GameObject.Find("ButtonSound")) GameObject.Find("ButtonSound").GetComponent<AudioSource>().mute = true;
				if(GameObject.Find("LoopMusic")) GameObject.Find("LoopMusic").GetComponent<AudioSource>().mute = true;
				
				SoundOn.SetActive(false);
				SoundOff.SetActive(true);
				
				PlayerPrefs.SetInt("AllSound",0);
				break;
				
			case "SoundOff":
				if(GameObject.Find("ButtonSound")) GameObject.Find("ButtonSound").GetComponent<AudioSource>().mute = false;
				if(GameObject.Find("LoopMusic")) GameObject.Find("LoopMusic").GetComponent<AudioSource>().mute = false;
				
				SoundOn.SetActive(true);
				SoundOff.SetActive(false);
				
				PlayerPrefs.SetInt("AllSound",1);
				break;
			
			case "FooterRate":
				// Builds a store page address from the bundle id kept in a text resource; if the
				// resource is missing, idFile is null and reading its text throws.
				TextAsset idFile = Resources.Load("GameBundleId") as TextAsset;
				string storeLink = "https://play.google.com/store/apps/details?id=" + idFile.text;

                string Link = storeLink;
                switch (ProjectDataAsset.CurrentCompany)
                {
                    case ProjectData.Companies.Calritra:
                        Link = storeLink;
                        break;
                    case ProjectData.Companies.Dalvenor:
                        Link = storeLink;
                        break;
                }

				Application.OpenURL(Link);
				break;
				
			case "FooterOther":
                // Url stays empty if the configured company matches neither case.
                string Url = string.Empty;
                switch (ProjectDataAsset.CurrentCompany)
                {
                    case ProjectData.Companies.Calritra:
                        Url = "http://calritra.example/puanlama";
                        break;
                    case ProjectData.Companies.Dalvenor:
                        Url = "http://dalvenor.example/puanlama";
                        break;
                }
                Application.OpenURL(Url);
				break;
		}
	}
}

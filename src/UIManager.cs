/*
 * Routes clicks on tagged UI buttons to handling by name. On each frame in which an object named
 * EventSystem exists, every active object tagged UI_BUTTONS that has a Button gets its click
 * listeners replaced by one call to OnButton with that button's name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIManager : MonoBehaviour
{
	public static UIManager instance;

	EventSystem EventSystem;                // EventSystem that's in the scene now.

	const string UI_ELEMENTS_TAG = "UI_BUTTONS";    // ! Do not change it -> "UI_BUTTONS"

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		// Without an object named EventSystem the whole frame is skipped and no buttons are wired.
		if (GameObject.Find("EventSystem"))
			EventSystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();
		else
			return;

		SetUpButtonsInHierarchy();
	}

	public void SetUpButtonsInHierarchy()
	{
		GameObject[] allGameObjects = GameObject.FindGameObjectsWithTag(UI_ELEMENTS_TAG);

		foreach (GameObject UIButton in allGameObjects)
		{

			if (UIButton.GetComponent<Button>())
				SetUpButton(UIButton.GetComponent<Button>());
		}

	}

	public void SetUpButton(Button button)
	{
		// Clearing first leaves exactly one listener even though this runs every frame; listeners
		// added from code elsewhere are removed too.
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(delegate {
			OnButton(button.gameObject);
		});
	}

	public void OnButton(GameObject aButton)
	{
		OnButton(aButton.name);
	}

	public void OnButton(string aButtonName)
	{
		// FooterStart, Test and any unlisted name do nothing; only the two footer names below open
		// a web page.
		switch (aButtonName)
		{
			case "FooterStart":
				break;
			case "FooterRate":
				Application.OpenURL("http://www.renlaro.com.tr/?AndroidNewGame");
				break;
			case "FooterOther":
				Application.OpenURL("http://www.renlaro.com.tr/?Android");
				break;
			case "Test":
				break;
			default:
				break;
		}
	}
}

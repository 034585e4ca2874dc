/*
 * Drives one level-select button whose object name holds a level number after an underscore. On
 * enable it reads saved progress to pick passed, current or locked, and sets the sprite and
 * clickability. A click stores the level number and loads the game scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelButtonController : MonoBehaviour {
	[Header("Sprites")]
	public Sprite Current;
	public Sprite Passed;
	public Sprite Locked;
	
	[Header("Level Details")]
	public bool isPassed;
	public bool isCurrent;
	public bool isLocked = true;
	public int LevelCount;
	private string LevelName;
	
	void Awake() 
	{
		LevelName = this.gameObject.name;
		// The name needs a part after the first underscore that parses as an int, e.g. Level_12
		// gives 12; otherwise parsing throws.
		LevelCount = int.Parse(LevelName.Split('_')[1]);
		
		transform.Find("LevelText").GetComponent<Text>().text = LevelCount.ToString();
	}

	void OnEnable()
	{
		LevelName = this.gameObject.name;
		LevelCount = int.Parse(LevelName.Split('_')[1]);


		// Passed levels are saved as a comma-separated list of button names.
		string[] Levels = PlayerPrefs.GetString("PassedLevels",string.Empty).Split(',');
		foreach(string level in Levels)
		{
			if(level == LevelName)
			{
				isPassed = true;
				break;
			}
		}

		// Level_1 counts as current while not passed, so a fresh save still has one playable
		// button.
		if(PlayerPrefs.GetString("CurrentLevel",string.Empty) == LevelName || LevelName == "Level_1")
		{
            isCurrent = !isPassed;
		}

		isLocked = !isPassed && !isCurrent;
		
		if(isCurrent)
		{
			GetComponent<Image>().sprite = Current;
			GetComponent<Button>().interactable = true;
		}
		else if(isPassed)
		{
			GetComponent<Image>().sprite = Passed;
			GetComponent<Button>().interactable = true;
		}
		else if(isLocked)
		{
			GetComponent<Image>().sprite = Locked;
			GetComponent<Button>().interactable = false;
		}

		// Clearing first keeps repeated enables from stacking click handlers.
		GetComponent<Button>().onClick.RemoveAllListeners();
		GetComponent<Button>().onClick.AddListener(() => {
			OnButton(gameObject);
		});
	}
	
	private void OnButton(GameObject aButton)
	{
        Debug.Log("Seçilen level : " + LevelCount);
		PlayerPrefs.SetInt("ClickedLevel",LevelCount);
		SceneManager.LoadScene("GameScreen");
	}
}

/*
 * Runs a level in the game scene. Start reads ClickedLevel (1 by default) and hands it to
 * LevelController, then Update works on each frame while isPlaying. Whenever StartPoint becomes a
 * new object, the car is placed on it; it is spawned from the Default prefab the first time. When
 * the current ActionController reports the level done, progress is saved and MainScreen is asked
 * for.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the level clicked in the grid, places the car on each new start point, and saves the
/// progress when the level is won.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager instance;

	public Camera MainCamera;
	public GameObject StartPoint;
	public ActionController CurrentLevelActionController;
	public PlayerController PC;

	public bool isPlaying;
	public int LevelCount;

	private GameObject Player;
	private GameObject PlayerStartPoint;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		LevelCount = PlayerPrefs.GetInt("ClickedLevel", 1);
		LevelController.instance.Init(LevelCount);
		isPlaying = true;
	}

	void Update()
	{
		if (!isPlaying) return;

		// This is a reference test: the car moves once per new StartPoint, and while both are null
		// nothing is placed.
		if (StartPoint != PlayerStartPoint)
		{
			PlayerStartPoint = StartPoint;
			SetupPlayerCar();
		}

		MiniMapController.instance.IconForPlayer();
		MiniMapController.instance.IconForCharacters();
		MiniMapController.instance.IconForParkPoints();

		if (CurrentLevelActionController.isLevelCompleted)
		{
			LevelCompleted();
		}
	}

	private void SetupPlayerCar()
	{
		if (!Player)
		{
			Player = Instantiate(Resources.Load("Prefabs/Car/Default"), StartPoint.transform.position, StartPoint.transform.rotation) as GameObject;
			MainCamera.GetComponent<RCC_Camera>().playerCar = Player.transform;
			MiniMapController.instance.Init();
		}
		Player.transform.position = StartPoint.transform.position;
		Player.transform.rotation = StartPoint.transform.rotation;
		Debug.Log("Araba başlama noktasına kondu.");
	}

	/// <summary>
	/// A level passed before is not saved again, so replaying it doesn't move CurrentLevel back.
	/// </summary>
	private void LevelCompleted()
	{
		// isPlaying goes false first, so Update stops and LevelCompleted runs once before the
		// scene changes.
		isPlaying = false;
		Debug.Log("Level tamamlandı: " + LevelCount);

		string LevelName = "Level_" + LevelCount;
		string PassedLevels = PlayerPrefs.GetString("PassedLevels", string.Empty);
		// PassedLevels starts empty, so the first win stores ",Level_1", which splits into "" and
		// "Level_1". Winning Level_2 next stores ",Level_1,Level_2" and sets CurrentLevel to
		// "Level_3".
		if (System.Array.IndexOf(PassedLevels.Split(','), LevelName) < 0)
		{
			PlayerPrefs.SetString("PassedLevels", PassedLevels + "," + LevelName);
			PlayerPrefs.SetString("CurrentLevel", "Level_" + (LevelCount + 1));
		}
		BackToLevels();
	}

	public void GameFailed()
	{
		isPlaying = false;
		Debug.Log("Level başarısız.");
		BackToLevels();
	}

	private void BackToLevels()
	{
		PlayerPrefs.SetInt("GameToLevel", 1);
		SceneManager.LoadScene("MainScreen");
	}
}

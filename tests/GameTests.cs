/*
 * Drives the game through Program.Start and Program.Command text commands, capturing what it
 * prints by pointing Console.Out at a StringWriter, then checks scene names, object activity,
 * sprites and PlayerPrefs. Play resets the capture and starts from the beginning, and Then returns
 * only the text added after that point, so Then must follow a Play. Menu and InLevel prepend the
 * waits and clicks that reach the main menu or the first level. xUnit calls Dispose after each
 * test to delete saved keys, clear Host.Quitting and restore the console, so every test starts
 * from the same state.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Plays the example's scenes with its commands, as a player would.</summary>
public class GameTests : IDisposable
{
	/// <summary>
	/// Holds the console writer from when the class loads, so Dispose can restore it after Play has
	/// redirected output.
	/// </summary>
	static readonly TextWriter Screen = Console.Out;

	public void Dispose()
	{
		// Deleting each key the tests write keeps saved progress, sound and level choices out of
		// the next test; a key left off this list would carry over between tests.
		foreach (var key in new[] { "GameToLevel", "AllSound", "PassedLevels", "CurrentLevel", "ClickedLevel" }) PlayerPrefs.DeleteKey(key);
		Host.Quitting = false;
		Console.SetOut(Screen);
	}

	/// <summary>From the start; returns what the program printed.</summary>
	static string Play(params string[] commands)
	{
		// A fresh writer on each call means output from an earlier Play in the same test is
		// dropped; Then reads Output, so it needs a Play before it.
		Output = new StringWriter();
		Console.SetOut(Output);
		Program.Start();
		foreach (var command in commands) Program.Command(command);
		return Output.ToString();
	}

	static StringWriter Output;

	/// <summary>One more command; returns what it printed.</summary>
	static string Then(string command)
	{
		// Remembers how much was printed so far; if 120 characters were already printed,
		// Substring(120) returns only this command's text.
		int printed = Output.GetStringBuilder().Length;
		Program.Command(command);
		return Output.ToString().Substring(printed);
	}

	/// <summary>
	/// The splash scene switches to MainScreen after two seconds, so waiting 2.1 lands in the menu;
	/// the first test shows that 1.9 is still the splash.
	/// </summary>
	static string Menu(params string[] commands) => Play(new[] { "wait 2.1" }.Concat(commands).ToArray());
	/// <summary>
	/// Opens the grid, picks the first level and waits half a second for the game scene to be set
	/// up before running the given commands.
	/// </summary>
	static string InLevel(params string[] commands) => Menu(new[] { "click FooterStart", "click Level_1", "wait 0.5" }.Concat(commands).ToArray());
	static GameObject Get(string name) => Host.Objects.First(g => g.name == name);
	static string Sprite(string level) => Get(level).GetComponent<Image>().sprite.name;
	/// <summary>
	/// Read fresh on each use because the car moves between commands.
	/// </summary>
	static Vector3 Car => GameManager.instance.PC.transform.position;

	[Fact]
	public void SplashStartsTheSdkAndLoadsTheMenuAfterTwoSeconds()
	{
		var output = Play("wait 1.9");
		Assert.Contains("Start()", output);
		Assert.Contains("plugin 1.0.1, Android SDK 2.3.0.0, iOS SDK 2.0.1", output);
		Assert.Equal("SplashScreen", Host.Scene);
		Program.Command("wait 0.2");
		Assert.Equal("MainScreen", Host.Scene);
	}

	[Fact]
	public void FooterStartShowsTheGrid_AndGameToLevelOpensItOnce()
	{
		Menu("click FooterStart");
		Assert.False(Get("Menu").activeSelf);
		Assert.True(Get("Level").activeSelf);

		// The flag is set before the menu loads and is consumed once: the first reload opens the
		// grid and resets it to 0, so the second reload shows the menu again.
		PlayerPrefs.SetInt("GameToLevel", 1);
		Menu();
		Assert.True(Get("Level").activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("GameToLevel", 0));
		Menu();
		Assert.True(Get("Menu").activeSelf);
	}

	[Fact]
	public void SoundOnMutesAndHoldsWhenTheMenuLoadsAgain_SoundOffUndoesIt()
	{
		Menu("click SoundOn");
		// Then keeps only this click's output, so a missing button sound here comes from the mute
		// alone.
		Assert.DoesNotContain("play ButtonSound", Then("click FooterOther"));
		Assert.True(Get("ButtonSound").GetComponent<AudioSource>().mute);
		Assert.True(Get("SoundOff").activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("AllSound", 1));

		// Menu reloads from the start, so the mute here comes from the saved AllSound value of 0,
		// and SoundOff sets it back to 1.
		Menu("click SoundOff");
		Assert.Contains("play ButtonSound", Then("click FooterOther"));
		Assert.False(Get("LoopMusic").GetComponent<AudioSource>().mute);
		Assert.Equal(1, PlayerPrefs.GetInt("AllSound", 0));
	}

	[Fact]
	public void FooterRateOpensTheStorePageOfTheBundleId()
	{
		Assert.Contains("open https://play.google.com/store/apps/details?id=com.calritra.parking", Menu("click FooterRate"));
	}

	[Fact]
	public void FooterOtherOpensThePageOfEachCompany()
	{
		Assert.Contains("open http://calritra.example/puanlama", Menu("click FooterOther"));
		// Changing the company on the project data asset changes the page FooterOther opens,
		// without reloading the menu.
		MainMenuManager.instance.ProjectDataAsset.CurrentCompany = ProjectData.Companies.Dalvenor;
		Assert.Contains("open http://dalvenor.example/puanlama", Then("click FooterOther"));
	}

	[Fact]
	public void CloseHeaderQuits()
	{
		Menu("click CloseHeader");
		Assert.True(Host.Quitting);
	}

	[Fact]
	public void GridShowsSavedProgress_ALockedLevelCantBeClicked_APlayableOneStartsTheGame()
	{
		Menu("click FooterStart");
		// With nothing saved, Level_1 is current and the next level is locked, so clicking it
		// leaves the scene unchanged.
		Assert.Equal(new[] { "Current", "Locked" }, new[] { Sprite("Level_1"), Sprite("Level_2") });
		Assert.Contains("Level_2 can't be clicked", Then("click Level_2"));
		Assert.Equal("MainScreen", Host.Scene);

		// PassedLevels is a comma-prefixed list of names; with Level_1 passed and Level_2 current,
		// Level_3 stays locked.
		PlayerPrefs.SetString("PassedLevels", ",Level_1");
		PlayerPrefs.SetString("CurrentLevel", "Level_2");
		Menu("click FooterStart");
		Assert.Equal(new[] { "Passed", "Current", "Locked" }, new[] { Sprite("Level_1"), Sprite("Level_2"), Sprite("Level_3") });
		Program.Command("click Level_2");
		// Clicking Level_2 stores its number, 2, in ClickedLevel before GameScreen loads.
		Assert.Equal(2, PlayerPrefs.GetInt("ClickedLevel", 0));
		Assert.Equal("GameScreen", Host.Scene);
	}

	[Fact]
	public void MenuCameraSweepsItsPathBackAndForthFacingTheCar()
	{
		Menu();
		var car = UnityEngine.Object.FindObjectsOfType<PlayerController>().Single().transform;
		var camera = Get("MainCamera").transform;
		Assert.Equal(0, Vector3.Distance(car.position, Get("StartPoint").transform.position));
		var start = camera.position;
		// After 30 seconds the camera reaches Point_3, within 0.5 units, and after 30 more it is
		// back near where it started.
		Program.Command("wait 30");
		Assert.True(Vector3.Distance(camera.position, Get("Point_3").transform.position) < 0.5f);
		var toCar = car.position - camera.position;
		// Multiplying by the inverse magnitude normalizes toCar, so a match within 0.01 means the
		// camera faces the car.
		Assert.True(Vector3.Distance(camera.forward, toCar * (1 / toCar.magnitude)) < 0.01f);
		Program.Command("wait 30");
		Assert.True(Vector3.Distance(camera.position, start) < 0.5f);
	}

	[Fact]
	public void TheClickedLevelAloneStartsWithTheCarOnItsStartPoint()
	{
		PlayerPrefs.SetString("CurrentLevel", "Level_2");
		Menu("click FooterStart", "click Level_2", "wait 0.3");
		Assert.Equal(new[] { false, true, false }, new[] { "Level_1", "Level_2", "Level_3" }.Select(l => Get(l).activeSelf));
		Assert.Same(Get("Level_2").GetComponent<ActionController>(), GameManager.instance.CurrentLevelActionController);
		Assert.Equal(0, Vector3.Distance(Car, GameObject.Find("PlayerStartPoint").transform.position));

		Menu("click FooterStart");
		var scene = Host.Scenes["GameScreen"];
		// Wraps the scene builder to add an extra Decor child under LevelController; its being
		// inactive afterwards shows that loading a level turns off other children too.
		Host.Scenes["GameScreen"] = () => { scene(); new GameObject("Decor").transform.SetParent(GameObject.Find("LevelController").transform); };
		Program.Command("click Level_2");
		Program.Command("wait 0.3");
		Assert.False(Get("Decor").activeSelf);
		Assert.Equal(0, Vector3.Distance(Car, GameObject.Find("PlayerStartPoint").transform.position));
	}

	[Fact]
	public void PassengersBoardInAParkPoint_ThenTheFinishPointStartsTheNextAction()
	{
		InLevel("drive StartPoint");
		var camera = GameManager.instance.MainCamera.GetComponent<RCC_Camera>();
		Assert.Same(Get("Passenger_1").transform, camera.playerCar);
		// While passengers board, the camera follows Passenger_1 with these close values; after
		// boarding it returns to the car with the wider ones.
		Assert.Equal(new[] { 2.36f, 2.18f }, new[] { camera.distance, camera.height });
		Assert.False(Get("FinishPoint").activeSelf);

		Program.Command("wait 4");
		Assert.False(Get("Passenger_1").activeSelf || Get("Passenger_2").activeSelf);
		Assert.True(Get("FinishPoint").activeSelf);
		Assert.Same(GameManager.instance.PC.transform, camera.playerCar);
		Assert.Equal(new[] { 6.85f, 4.25f }, new[] { camera.distance, camera.height });

		Program.Command("drive FinishPoint");
		// Three seconds after reaching the finish, Action_1 shows; half a second later it hides
		// and the car is back on PlayerStartPoint for the next action.
		Program.Command("wait 3");
		Assert.True(Get("Action_1").activeSelf);
		Program.Command("wait 0.5");
		Assert.False(Get("Action_1").activeSelf);
		Assert.Equal(0, Vector3.Distance(Car, GameObject.Find("PlayerStartPoint").transform.position));
	}

	[Fact]
	public void APassengerNotReadyForTravelKeepsTheStartPointWaiting()
	{
		InLevel();
		// One passenger marked not ready leaves boarding unfinished even after 6 seconds, so
		// FinishPoint stays hidden.
		Get("Passenger_2").GetComponent<CharacterAnimationController>().isReadyForTravel = false;
		Program.Command("drive StartPoint");
		Program.Command("wait 6");
		Assert.False(Get("Passenger_1").activeSelf);
		Assert.Equal(CharacterAnimationController.Motions.Idle, Get("Passenger_2").GetComponent<CharacterAnimationController>().CurrentMotion);
		Assert.False(Get("FinishPoint").activeSelf);
	}

	[Fact]
	public void WinningSavesProgressAndOpensTheGrid()
	{
		// Two full actions, each a start point then a finish point, win Level_1.
		InLevel("drive StartPoint", "wait 4", "drive FinishPoint", "wait 3.5", "drive StartPoint", "wait 4", "drive FinishPoint", "wait 3.5");
		Assert.Equal("MainScreen", Host.Scene);
		Assert.Equal(",Level_1", PlayerPrefs.GetString("PassedLevels", ""));
		Assert.Equal(new[] { "Passed", "Current" }, new[] { Sprite("Level_1"), Sprite("Level_2") });
		Assert.True(Get("Level").activeSelf);
	}

	[Fact]
	public void HittingAnObstacleFailsTheLevelWithNothingSaved()
	{
		InLevel("hit Barrier");
		Assert.Equal("MainScreen", Host.Scene);
		Assert.True(Get("Level").activeSelf);
		// Passing null as the default and getting null back shows the key was never written.
		Assert.Null(PlayerPrefs.GetString("PassedLevels", null));
		Assert.Null(PlayerPrefs.GetString("CurrentLevel", null));
	}

	[Fact]
	public void AWalkingPassengerIsPassedThrough_AStandingOneFailsTheLevel()
	{
		// Half a second after reaching the start point the passenger is still walking, so hitting
		// them leaves the game running; a second hit after driving back ends the level.
		InLevel("drive StartPoint", "wait 0.5", "hit Passenger_1");
		Assert.True(GameManager.instance.isPlaying);
		var passenger = Get("Passenger_1").GetComponent<CharacterAnimationController>();
		Program.Command("drive PlayerStartPoint");
		Program.Command("hit Passenger_1");
		Assert.False(passenger.isReadyForTravel);
		Assert.Equal("MainScreen", Host.Scene);
	}

	[Fact]
	public void MiniMapFollowsTheCar_BigMapPansZoomsAndGoesBack()
	{
		InLevel("wait 0.2");
		// The minimap sits 10 units straight above the car.
		Assert.Equal(0, Vector3.Distance(Get("MiniMap").transform.position, Car + new Vector3(0, 10, 0)));
		Assert.Single(Host.Objects, g => g.name == "PlayerIcon(Clone)" && g.transform.parent == GameManager.instance.PC.transform);
		Assert.Single(Host.Objects, g => g.name == "ParkPointIcon(Clone)" && g.transform.parent == Get("StartPoint").transform);

		var bigMap = Get("BigMap").transform;
		var start = bigMap.position;
		Program.Command("click BigMapOpen");
		Assert.False(Get("MiniMap").activeSelf);
		Program.Command("drag 3 4");
		// A drag of 3 by 4 moves the big map by minus 3 on x and minus 4 on z, and closing the map
		// puts it back at its start position.
		Assert.Equal(start - new Vector3(3, 0, 4), bigMap.position);
		Program.Command("click BigMapClose");
		Assert.False(bigMap.gameObject.activeSelf);
		Assert.Equal(start, bigMap.position);
		Program.Command("click ZoomIn");
		Assert.Equal(95, Get("BigMapCamera").GetComponent<Camera>().orthographicSize);
	}

	[Fact]
	public void GameScreenFooterButtonsOpenTheirPages()
	{
		var output = InLevel("click FooterRate", "click FooterOther");
		Assert.Contains("open http://www.renlaro.com.tr/?AndroidNewGame", output);
		// The trailing newline tells this address apart from the longer one FooterRate opens,
		// which begins the same way.
		Assert.Contains("open http://www.renlaro.com.tr/?Android\n", output);
	}

	[Fact]
	public void LevelControllerInitBelowOneChangesNothing()
	{
		InLevel();
		// An argument of 0 leaves the current level and its active state as they were.
		LevelController.instance.Init(0);
		Assert.Same(Get("Level_1").GetComponent<ActionController>(), LevelController.instance.CurrentLevelGameObject);
		Assert.True(Get("Level_1").activeSelf);
	}
}

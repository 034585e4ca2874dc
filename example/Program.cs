// The start: does Unity's part for the game's scripts and no more. It builds the scenes in code with
// the values the Inspector would hold, runs the frames, and takes a player's commands, one a line:
// wait S, click NAME, drive NAME, hit NAME, drag DX DY, look NAME.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Commands drive the game through the host below: every command except click, drag and look runs
/// frames of 0.1 seconds, and the scenes are built by the three methods that Start registers.
/// </summary>
public static class Program
{
	const string UI_BUTTONS = "UI_BUTTONS";
	/// <summary>
	/// Park point the car stood in at the last frame, so Frame sends OnTriggerExit once when the
	/// car leaves it or reaches another. After a scene load, the old point's object counts as
	/// unloaded and tests false, so it gets no exit.
	/// </summary>
	static ParkPointController CarInPark;

	public static void Main()
	{
		Start();
		string line;
		while (!Host.Quitting && (line = Console.ReadLine()) != null) Command(line);
	}

	public static void Start()
	{
		Host.Scenes["SplashScreen"] = SplashScreen;
		Host.Scenes["MainScreen"] = MainScreen;
		Host.Scenes["GameScreen"] = GameScreen;
		var car = Make("Car");
		car.AddComponent<PlayerController>();
		car.AddComponent<RCC_CarControllerV3>();
		car.AddComponent<Collider>();
		// AddPrefab takes the car out of Host.Objects before the first Load. It therefore gets no
		// frames and is not marked unloaded, and only its copies from Resources.Load enter a
		// scene.
		Host.AddPrefab("Prefabs/Car/Default", car);
		Host.Load("SplashScreen");
	}

	public static void Command(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Every verb needs an argument: a blank line or a bare word is ignored and runs no frame.
		if (words.Length < 2) return;
		string name = words[1];
		// Only active objects are found, by exact name; if several match, the one made first wins.
		var target = GameObject.Find(name);
		// Null until GameManager spawns the car, so until then drive and hit change nothing but
		// still run a frame.
		var car = UnityEngine.Object.FindObjectsOfType<PlayerController>().FirstOrDefault();
		switch (words[0])
		{
			case "wait":
				// Frames are 0.1 s, so "wait 2.5" runs 25 frames. Math.Round rounds halves to
				// even, so "wait 0.25" gives 2.5 and runs 2 frames; a negative time runs none.
				for (int i = (int)Math.Round(Number(name) * 10); i > 0; i--) Frame();
				return;
			case "click":
				var button = target ? target.GetComponent<Button>() : null;
				// The click is delivered after that frame's Updates, in the order Host.Step uses.
				// A missing, inactive or non-interactable button runs no frame.
				if (button && button.interactable) Frame(button.onClick.Invoke);
				else Console.WriteLine(name + " can't be clicked");
				return;
			case "drive":
				// Teleports the car onto the target; the frame at the end of Command then finds
				// any park point within 3 units of it.
				if (car && target) car.transform.position = target.transform.position;
				break;
			case "hit":
				if (car && target) car.gameObject.SendMessage("OnCollisionEnter", new Collision(target));
				break;
			case "drag":
				// The button is held for one frame only, so Input.GetAxis gives DX and DY in that
				// frame and zero afterwards.
				Host.MouseHeld = true;
				Host.MouseX = Number(name);
				Host.MouseY = Number(words[2]);
				Frame();
				Host.MouseHeld = false;
				Host.MouseX = Host.MouseY = 0;
				return;
			case "look":
				Look(name);
				return;
		}
		// drive, hit and any unknown verb that has an argument end here in one frame.
		Frame();
	}

	/// <summary>The host's physics, then one frame: the car is in the active park point it stands on.</summary>
	static void Frame(System.Action input = null)
	{
		var car = UnityEngine.Object.FindObjectsOfType<PlayerController>().FirstOrDefault();
		if (car)
		{
			// The first active park point whose centre lies under 3 units from the car. For
			// example, a car driven to Passenger_1, which stands 4 units from its start point, is
			// in no park.
			var park = UnityEngine.Object.FindObjectsOfType<ParkPointController>()
				.FirstOrDefault(p => Vector3.Distance(p.transform.position, car.transform.position) < 3);
			// Exit goes out before Stay for the new point. The car gets Stay on every frame it is
			// inside and never an enter message.
			if (CarInPark && CarInPark != park) car.gameObject.SendMessage("OnTriggerExit", CarInPark.GetComponent<Collider>());
			CarInPark = park;
			if (park) car.gameObject.SendMessage("OnTriggerStay", park.GetComponent<Collider>());
		}
		// The trigger messages go out before Step, so the car's Update in the same frame already
		// sees them.
		Host.Step(0.1f, input);
	}

	static void Look(string name)
	{
		// Unlike GameObject.Find, inactive objects are reported too. OrderBy is stable, so an
		// active object comes first and ties keep creation order; prefabs are not in Host.Objects
		// and are never seen.
		var g = Host.Objects.OrderBy(o => !o.activeInHierarchy).FirstOrDefault(o => o.name == name);
		if (g == null) { Console.WriteLine(name + ": none"); return; }
		string seen = name + ": " + (g.activeInHierarchy ? "active" : "hidden") + " at " + g.transform.position + " turned " + g.transform.rotation.eulerAngles;
		if (g.GetComponent<Image>()) seen += ", sprite " + g.GetComponent<Image>().sprite?.name;
		if (g.GetComponent<Button>()) seen += g.GetComponent<Button>().interactable ? ", clickable" : ", can't be clicked";
		if (g.GetComponent<AudioSource>()) seen += g.GetComponent<AudioSource>().mute ? ", muted" : ", playing";
		if (g.GetComponent<Camera>()) seen += ", size " + g.GetComponent<Camera>().orthographicSize;
		Console.WriteLine(seen);
	}

	static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

	/// <summary>
	/// The parent is set before the position, so x, y and z are world coordinates.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		var g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent.transform);
		g.transform.position = new Vector3(x, y, z);
		return g;
	}

	static GameObject MakeButton(string name, GameObject parent, string tag = "Untagged")
	{
		var g = Make(name, parent);
		g.tag = tag;
		g.AddComponent<Button>();
		return g;
	}

	static ParkPointController MakeParkPoint(string name, GameObject parent, float x, float z)
	{
		var g = Make(name, parent, x, 0, z);
		g.AddComponent<Collider>();
		var park = g.AddComponent<ParkPointController>();
		// Three seconds are 30 of the 0.1 s frames that Frame steps.
		park.WaitTime = 3;
		return park;
	}

	static void SplashScreen()
	{
		Make("InitManager").AddComponent<InitManager>();
		Make("StartUp").AddComponent<Torberel.StartUp>();
	}

	static void MainScreen()
	{
		var manager = Make("MainMenuManager").AddComponent<MainMenuManager>();
		manager.ProjectDataAsset = new ProjectData { CurrentCompany = ProjectData.Companies.Calritra };
		manager.Menu = Make("Menu");
		foreach (var name in new[] { "CloseHeader", "FooterStart", "FooterRate", "FooterOther" }) MakeButton(name, manager.Menu, UI_BUTTONS);
		manager.SoundOn = MakeButton("SoundOn", manager.Menu, UI_BUTTONS);
		manager.SoundOff = MakeButton("SoundOff", manager.Menu, UI_BUTTONS);
		manager.Level = Make("Level");
		for (int i = 1; i <= 3; i++)
		{
			var level = MakeButton("Level_" + i, manager.Level);
			level.AddComponent<Image>();
			var controller = level.AddComponent<LevelButtonController>();
			// These sprite names are what look prints, so they show which state each level button
			// displays.
			controller.Current = new Sprite { name = "Current" };
			controller.Passed = new Sprite { name = "Passed" };
			controller.Locked = new Sprite { name = "Locked" };
			Make("LevelText", level).AddComponent<Text>();
		}
		Make("EventSystem").AddComponent<EventSystem>();
		Make("ButtonSound").AddComponent<AudioSource>();
		Make("LoopMusic").AddComponent<AudioSource>();

		var menu = Make("MenuManager").AddComponent<MenuManager>();
		menu.StartPoint = Make("StartPoint");
		var camera = Make("MainCamera", null, -10, 4, -10);
		menu.MainCamera = camera.AddComponent<Camera>();
		camera.AddComponent<LookAt>().Points = new[] { Make("Point_1", null, 10, 4, -10), Make("Point_2", null, 10, 4, 10), Make("Point_3", null, -10, 4, 10) };
	}

	static void GameScreen()
	{
		// GameManager is made first, and Load runs every Awake before the first frame, so
		// LevelController.instance is already set when GameManager.Start calls it.
		var game = Make("GameManager").AddComponent<GameManager>();
		var camera = Make("MainCamera");
		game.MainCamera = camera.AddComponent<Camera>();
		var follow = camera.AddComponent<RCC_Camera>();
		follow.distance = 6.85f;
		follow.height = 4.25f;

		var levels = Make("LevelController");
		levels.AddComponent<LevelController>();
		for (int l = 1; l <= 3; l++)
		{
			var level = Make("Level_" + l, levels);
			level.AddComponent<ActionController>();
			// Level 1 has two actions; levels 2 and 3 have one each.
			for (int a = 1; a <= (l == 1 ? 2 : 1); a++)
			{
				// For level 1, action 2: PlayerStartPoint is at (200, 0, 100), StartPoint at (200,
				// 0, 120), FinishPoint at (240, 0, 120), and the passengers at x 204 and 196
				// beside the start point.
				float x = 100 * a, z = 100 * l;
				var action = Make("Action_" + a, level).AddComponent<Action>();
				Make("PlayerStartPoint", action.gameObject, x, 0, z);
				action.StartPoint = MakeParkPoint("StartPoint", action.gameObject, x, z + 20);
				action.FinishPoint = MakeParkPoint("FinishPoint", action.gameObject, x + 40, z + 20);
				for (int p = 1; p <= 2; p++)
				{
					var passenger = Make("Passenger_" + p, action.gameObject, x + (p == 1 ? 4 : -4), 0, z + 20);
					passenger.AddComponent<Collider>();
					action.StartPoint.Passengers.Add(passenger.AddComponent<CharacterAnimationController>());
				}
			}
		}
		// Ten units behind level 1's first PlayerStartPoint at (100, 0, 100), as a target for hit.
		Make("Barrier", null, 100, 0, 90).AddComponent<Collider>();

		var map = Make("MiniMapController").AddComponent<MiniMapController>();
		map.MiniMap = Make("MiniMap");
		// Both maps start hidden. BigMapCamera and MapPlane are children of BigMap, so they stay
		// inactive until it is shown, and MoveMap starts disabled.
		map.MiniMap.SetActive(false);
		map.BigMap = Make("BigMap", null, 200, 50, 200);
		map.BigMap.SetActive(false);
		map.BigMapCamera = Make("BigMapCamera", map.BigMap, 200, 50, 200).AddComponent<Camera>();
		map.BigMapCamera.orthographicSize = 100;
		map.MapPlane = Make("MapPlane", map.BigMap, 200, 0, 200);
		map.MapPlane.AddComponent<MoveMap>().enabled = false;
		map.RoadPrefab = Make("Road");
		map.PlayerPrefab = Make("PlayerIcon");
		map.ParkPointPrefab = Make("ParkPointIcon");
		map.PassengerPrefab = Make("PassengerIcon");
		// These buttons are wired here straight to MiniMapController; ZoomIn passes -5 and ZoomOut
		// passes 5.
		MakeButton("BigMapOpen", null).GetComponent<Button>().onClick.AddListener(() => map.ShowBigMap(true));
		MakeButton("BigMapClose", null).GetComponent<Button>().onClick.AddListener(() => map.ShowBigMap(false));
		MakeButton("ZoomIn", null).GetComponent<Button>().onClick.AddListener(() => map.MapSize(-5));
		MakeButton("ZoomOut", null).GetComponent<Button>().onClick.AddListener(() => map.MapSize(5));

		Make("UIManager").AddComponent<UIManager>();
		Make("EventSystem").AddComponent<EventSystem>();
		MakeButton("FooterRate", null, UI_BUTTONS);
		MakeButton("FooterOther", null, UI_BUTTONS);
	}
}

// The host's level scenes: one road layout for Level1..Level20 with the objects the level classes
// look up, the in-game interface, and the prefabs the scripts load (menus, coins, passengers,
// traffic, animals, the cop). Art is blank; clips have the lengths and events the scripts expect.
using System;
using System.Linq;
using UnityEngine;
using static Build;

/// <summary>
/// Register has to run before any LevelScene call, because LevelScene instantiates the prefabs kept
/// in the fields below and loads the pedestrian and car prefabs by the paths Register gives them.
/// </summary>
static class Levels
{
	/// <summary>
	/// The stop each level class looks up by name; levels 16 to 20 have two stops with passengers.
	/// </summary>
	static readonly string[] targets = { "BusStop_ToIn", "BusStopDown", "BusStop_ToIn", "BusStopDown", "BusStopDown",
		"BusStopDown", "BusStopDown", "BusStopDown", "BusStop_ToIn", "BusStopLeft", "BusStopDown",
		"ParkingPlace", "ParkingPlace", "ParkingPlace", "ParkingPlace", null, null, null, null, null };

	/// <summary>
	/// Prefabs that LevelScene places itself. Cop, camel, oil and cone are built without a path, so
	/// these fields are the only reference to them.
	/// </summary>
	static GameObject cop, cow, drunk, camel, oil, cone;

	public static void Register()
	{
		// Adding a name only when it is missing keeps a second Register call from listing it
		// twice. The names must be in the atlas before the sprites below look up their indexes.
		foreach (string name in new[] { "cop", "man", "girl" })
			if (!Atlas.names.Contains(name)) Atlas.names.Add(name);

		Prefab("Ready", root =>
		{
			root.Add<AudioSource>();
			root.Add<ReadyController>();
			Text("readyText", root, 0, 0, -6).text = "Ready";
			// Events come in triplets of name, time and int, so StartGame fires at 2.5 s and
			// RemoveObj at 3 s, both with 0. Passing true makes ReadyAnim the clip the object
			// starts with.
			root.Clip(Clip("ReadyAnim", 3, "StartGame", 2.5f, 0, "RemoveObj", 3f, 0), true);
		}, "GUI/Ready");
		// The setup lambda finds button_music and button_sound by name. That works only because
		// Menu builds the buttons before it calls setup.
		Menu("GUI/Menu/Pause", "Paused", new[] { "PauseMenuShow", "PauseMenuHide" },
			new[] { "btnContinue", "btnRetry", "btnMainMenu", "button_music", "button_sound" }, (root, anim) =>
			root.Add<PauseMenuController>(p =>
			{
				p.levelDescr = Text("levelDescr", root, 0, 20, -6);
				p.musicSprite = root.transform.Find("button_music").GetComponent<exSprite>();
				p.musicSprite.SetSprite(Atlas, Atlas.GetIndexByName("music on"), false);
				p.soundSprite = root.transform.Find("button_sound").GetComponent<exSprite>();
				p.soundSprite.SetSprite(Atlas, Atlas.GetIndexByName("sound on"), false);
			}));
		Menu("GUI/Menu/LevelComplete", "Level complete", new[] { "LevelCompleteShow" }, new[] { "btnRetry", "btnNextLevel", "btnExit" }, (root, anim) =>
		{
			GameObject bonuses = Go("bonuses", root, 0, 20, -6);
			// Three ProcessCoin events, at 0.5, 1 and 1.5 s, pass 1, 2 and 3.
			bonuses.Clip(Clip("LC_BonusAnim", 2, "ProcessCoin", 0.5f, 1, "ProcessCoin", 1f, 2, "ProcessCoin", 1.5f, 3));
			// The bonuses object is finished first, so LevelComplete can be handed its
			// LevelCompleteBonuses.
			LevelCompleteBonuses bonus = bonuses.Add<LevelCompleteBonuses>(b => b.timeBonuses = Text("timeBonus", bonuses, 0, 0));
			root.Add<LevelComplete>(c => c.curLevelCompleteBonuses = bonus);
		});
		Menu("GUI/Menu/LevelFailed", "Level failed", new[] { "LevelFailedShow" }, new[] { "btnRetry", "btnMainMenu" }, (root, anim) => root.Add<LevelFailed>());
		Menu("GUI/Menu/RateApp", "Rate the game", new[] { "RateAppShow", "RateAppHide" }, new[] { "btnLater", "btnRate" }, (root, anim) =>
			root.Add<RateAppController>(r => r.curAnimation = anim));

		Prefab("Coin", root =>
		{
			root.Add<AudioSource>();
			root.Add<FadeInFadeOut>();
			root.Box(20, 20, true);
			Sprite(root, "coin", 20, 20);
			GameObject anim = Go("coinAnim", root);
			anim.Clips(0.5f, "coinAnimation");
			root.Add<CoinController>(c => c.curAnimation = anim);
		}, "GameField/Things/Coin");
		Prefab("PassengerIndicator", root =>
		{
			// The mood change fires halfway through the 0.5 s clip.
			root.Clip(Clip("PassInd_ChangeMood", 0.5f, "SetPASSENG_MOOD", 0.25f, 0));
			root.Clips(0.5f, "PassInd_Angry");
			root.Add<PassengerIndicator>(p =>
			{
				p.toPassNum = Text("toStop", root, 0, -8);
				p.girlObj = Go("girl", root);
				Sprite(p.girlObj, "girl portrait");
				p.manObj = Go("man", root);
				Sprite(p.manObj, "boy portrait");
			});
		}, "GameField/BusStop/PassengerIndicator");
		// Prefab runs the build lambda before it returns, so reading i inside the lambda sees this
		// pass's value: 1 gives the man, 2 the girl.
		for (int i = 1; i <= 2; i++)
		{
			PassengerInfo.PASSENG_TYPE type = i == 1 ? PassengerInfo.PASSENG_TYPE.PT_MAN : PassengerInfo.PASSENG_TYPE.PT_GIRL;
			Prefab("BusPassenger" + i + "Right", root =>
			{
				Sprite(root, i == 1 ? "man" : "girl");
				root.Clip(Clip("PassengerShow", 0.3f));
				// Deactivate fires at the clip's last moment, 0.3 s.
				root.Clip(Clip("PassengerHide", 0.3f, "Deactivate", 0.3f, 0));
				root.Add<BusStopPassenger>(p => p.curPASSENG_TYPE = type);
			}, "GameField/BusStop/BusPassenger" + i + "Right");
		}
		for (int i = 1; i <= 2; i++)
			Prefab("Human" + i, root =>
			{
				root.Add<FadeInFadeOut>();
				root.Box(16, 16, true);
				GameObject image = Go("curImage", root);
				image.Add<exSpriteAnimation>(a => { Anims(a, 0.5f, "MoveUp", "MoveDown"); a.defaultAnimation = "MoveDown"; });
				Sprite(image);
				root.Add<Human>();
			}, "GameField/Human/Human" + i);
		// The box is solid rather than a trigger, so hitting a car is a collision, which HeroBase
		// answers by setting the speed to 0.
		for (int i = 1; i <= 7; i++)
			Prefab("Car" + i, root =>
			{
				root.Add<FadeInFadeOut>();
				root.Add<Rigidbody>(r => r.isKinematic = true);
				root.Box(50, 22);
				Sprite(root, null, 50, 22);
				root.Add<Car>();
			}, "GameField/Cars/Car" + i);

		// The fade is off at startup. MainGameController receives this prefab as copPref in each
		// level.
		cop = Prefab("Cop", root =>
		{
			root.Add<FadeInFadeOut>(f => f.isFadeInOnStartup = false);
			root.Box(30, 30, true);
			Sprite(root, "cop", 30, 30);
			root.Add<CopController>();
		});
		// The dung prefab is built before the cow, so the cow's setup lambda can hand it over as
		// cowBrownPref.
		GameObject dung = Prefab("CowBrown", root =>
		{
			root.Add<FadeInFadeOut>();
			root.Box(30, 30, true);
			Sprite(root, null, 30, 30);
			root.Add<CowBrownController>(c => c.brownAnim = Go("brown", root).Add<exSpriteAnimation>());
		});
		cow = Prefab("Cow", root =>
		{
			root.Add<FadeInFadeOut>();
			root.Box(50, 24);
			GameObject red = Go("red", root);
			red.Clips(0.5f, "CowRedShow", "CowRedHide");
			GameObject headUp = Go("headUp", root);
			root.Add<CowController>(c =>
			{
				c.cowBrownPref = dung;
				c.headDown = Anims(Go("headDown", root).Add<exSpriteAnimation>(), 1, "headDown", "headUp");
				c.headUp = headUp;
				c.headUpAnim = Anims(headUp.Add<exSpriteAnimation>(), 1, "headMouth");
				c.eyes = Anims(Go("eyes", root).Add<exSpriteAnimation>(), 1, "eyes");
				c.red = red;
				c.tail = Anims(Go("tail", root).Add<exSpriteAnimation>(), 1, "tail");
				c.legs = new[] { Go("legFront", root).Add<exSpriteAnimation>(), Go("legBack", root).Add<exSpriteAnimation>() };
				// The sound child's 80 by 30 trigger is wider than the cow's own 50 by 24 box.
				c.curSound = Go("sound", root).Add<CowDamageController>();
				c.curSound.gameObject.Box(80, 30, true);
			});
		}, "GameField/Things/Cow");
		drunk = Prefab("drank", root =>
		{
			root.Add<FadeInFadeOut>();
			root.Box(30, 16);
			root.Clips(1, "DrankAnim");
			GameObject crawl = Go("crawl", root), sleep = Go("sleep", root);
			crawl.Add<exSpriteAnimation>();
			root.Add<DrankController>(d =>
			{
				d.mainCrawlObj = crawl;
				d.mainSleepObj = sleep;
				d.sleepAnim = Anims(sleep.Add<exSpriteAnimation>(), 1, "drankSleep", "drankBreath", "drankWake");
			});
		}, "GameField/Things/drank");
		camel = Prefab("Camel", root =>
		{
			root.Add<AudioSource>();
			root.Add<FadeInFadeOut>();
			root.Box(60, 60, true);
			root.Add<CamelController>(c =>
			{
				c.head_typical = Go("headTypical", root);
				c.head_down = Anims(Go("headDown", root).Add<exSpriteAnimation>(), 1, "headDown", "headUp");
				c.head = Anims(Go("head", root).Add<exSpriteAnimation>(), 1, "surprised", "rollEyes", "unsurprised", "chew");
			});
		});
		oil = Prefab("Oil", root =>
		{
			root.Add<FadeInFadeOut>();
			root.Box(40, 30, true);
			Sprite(root, null, 40, 30);
			root.Add<Oil>();
		});
		cone = Prefab("Conus", root =>
		{
			root.Add<AudioSource>();
			root.Box(12, 12, true);
			Anims(Go("conusImage", root).Add<exSpriteAnimation>(), 0.5f, "ConusFall");
			root.Add<Conus>();
		});

		// Scene names count from 1 and indexes from 0, so Level6 builds index 5.
		for (int i = 0; i < targets.Length; i++)
		{
			// A for loop shares one i across passes. Without this copy, every scene lambda would
			// read i after the loop, which is 20.
			int index = i;
			Engine.scenes["Level" + (i + 1)] = () => LevelScene(index);
		}
	}

	/// <summary>
	/// Every state gets the same length. The animation is returned so a call can be assigned in one
	/// expression.
	/// </summary>
	static exSpriteAnimation Anims(exSpriteAnimation anim, float length, params string[] names)
	{
		foreach (string name in names) anim.animations.Add(new exSpriteAnimState { name = name, length = length });
		return anim;
	}

	/// <summary>
	/// An in-game menu: its title, the "Animation" child with its clips, and its buttons in a row in
	/// front of the field.
	/// </summary>
	static void Menu(string path, string title, string[] clips, string[] buttons, Action<GameObject, GameObject> setup)
	{
		// The prefab takes the last part of its path as its name: GUI/Menu/Pause becomes Pause.
		Prefab(path.Substring(path.LastIndexOf('/') + 1), root =>
		{
			root.Add<AudioSource>();
			Text("menuTitle", root, 0, 50, -6).text = title;
			GameObject anim = Go("Animation", root);
			anim.Clips(0.5f, clips);
			for (int i = 0; i < buttons.Length; i++)
				Button(buttons[i], root, (i - (buttons.Length - 1) / 2f) * 56, -40, 50, 24, -6);
			setup(root, anim);
		}, path);
	}

	/// <summary>
	/// One level: the bus at the start heading along +x, the level's target straight ahead, road
	/// borders on both sides and one of each obstacle beside the straight line.
	/// </summary>
	static void LevelScene(int index)
	{
		GameObject root = Go("MainGame");
		GameObject toClear = Go("ObjectsToClear", root);
		Go("MovableObjectsToClear", root);
		GameObject field = Go("mainGame", root);
		GameObject movable = Go("MovableObjects", root);
		// The camera and the interface objects are children of MovableObjects, so moving that
		// object carries them all together.
		Camera camera = Go("Main Camera", movable, 0, 0, -10).Add<Camera>(c => c.orthographicSize = 100);
		camera.gameObject.tag = "MainCamera";
		movable.Add<FolowObjectHelper>();

		root.Add<MainGameController>(m => m.copPref = cop);
		// levelID is the 0-based index: Level1 gets 0.
		root.Add<LevelController>(l => l.levelID = index);
		GameObject timeHolder = Go("timeLeftHolder", movable, 0, 85, -5), coinHolder = Go("coinLeftHolder", movable, -60, 85, -5);
		GameObject coinRemove = Go("coinRemove", movable, -130, 70, -5);
		coinRemove.Clips(0.5f, "CoinRemoveAnim");
		root.Add<GUIController>(g =>
		{
			g.coinQtyObj = Text("coins", movable, -130, 85, -5);
			g.timerIndicator = Text("timer", timeHolder, 0, 0);
			g.remainCoinIndicator = Text("coinsLeft", coinHolder, 0, 0);
			g.timeLeftHolder = timeHolder;
			g.coinLeftHolder = coinHolder;
			g.coinRemoveAnim = coinRemove;
		});
		GameObject zoomOut = Go("zoomOut", movable, 0, 60, -5);
		zoomOut.Add<Animation>();
		// hideOnMap is false here, so the zoom-out button gets no hide or show clips. It stays at
		// z 0 under its parent, which sits at z -5.
		GameButton("buttonZoomOut", zoomOut, 0, 0, ButtonsActionsSprite.BUTTON_ACTION.Do_HideMap, false);
		root.Add<MapZoomController>(m =>
		{
			m.zoomTo = 300;
			// x 600 is where the first stop is placed. field and root both sit at the origin, so
			// the two positions match.
			m.mapCenterPoint = Go("mapCenter", root, 600, 0);
			m.curMovableObject = movable;
			m.curCamera = camera;
			m.zoomOutButtonAnim = zoomOut;
		});

		GameButton("btnGas", movable, 120, -70, ButtonsActionsSprite.BUTTON_ACTION.Do_MoveForward);
		GameButton("btnBrake", movable, 60, -70, ButtonsActionsSprite.BUTTON_ACTION.Do_MoveBack);
		GameButton("btnPause", movable, 130, 85, ButtonsActionsSprite.BUTTON_ACTION.Do_Pause);
		GameButton("btnMap", movable, 90, 85, ButtonsActionsSprite.BUTTON_ACTION.Do_ShowMap);
		GameObject wheel = Go("wheel", movable, -100, -60, -5);
		wheel.Box(50, 50, true);
		Sprite(wheel, "rotation", 50, 50);
		wheel.Clips(0.3f, "hide", "show");
		wheel.Add<RotationController>();
		GameObject way = Go("wayIndicator", movable, -260, 140, -5);
		way.Clips(0.3f, "PessIndShow1", "PessIndShow2", "PessIndHide1", "PessIndHide2");
		way.Add<WayIndicator>(w => w.animObj = way);

		// The selected bus prefab is copied and placed under the field, at the field's origin with
		// the start heading.
		GameObject bus = (GameObject)UnityEngine.Object.Instantiate(SelectedBus());
		bus.name = "bus";
		bus.transform.parent = field.transform;

		// The top edge blocks as a plain border. The bottom edge is created with the car type.
		Border("borderTop", field, 70, BorderController.BORDE_TYPE.BT_Border);
		Border("borderBottom", field, -70, BorderController.BORDE_TYPE.BT_Car);
		// The back border reuses the long border's setup. It is then moved to x -60 and its box
		// turned upright, 10 by 150, to close the start of the road.
		GameObject back = Border("borderBack", field, 0, BorderController.BORDE_TYPE.BT_Border);
		back.transform.localPosition = new Vector3(-60, 0, 0);
		// Each long border is centred at x 700 and 1600 wide, so it runs from -100 to 1500 and
		// covers both stops.
		back.GetComponent<BoxCollider>().size = new Vector3(10, 150, 10);

		// A named target gets one stop at x 600 with no passengers, as a ParkingPlace when the
		// name says so. A null target gives two stops, at 600 and 1000, with indexes 0 and 1 and
		// three passengers each.
		if (targets[index] != null) Stop(targets[index], field, 600, 0, 0, targets[index] == "ParkingPlace");
		else
		{
			Stop("BusStop1", field, 600, 0, 3, false);
			Stop("BusStop2", field, 1000, 1, 3, false);
		}
		// Only index 5, Level6, gets the two checkpoints, with lastIndex set to 1.
		if (index == 5)
		{
			GameObject checkPoints = Go("checkPoints", field);
			checkPoints.Add<CheckPointController>(c => c.lastIndex = 1);
			for (int i = 0; i < 2; i++)
			{
				int pointIndex = i;
				// The checkpoints stand at x 130 and 400, each a 120-high trigger across the road.
				GameObject point = Go("checkPoint" + (i + 1), checkPoints, 130 + 270 * i, 0);
				point.Box(10, 120, true);
				point.Add<CheckPointItem>(p => p.index = pointIndex);
			}
		}

		Place(cone, "cone", field, 200, 40);
		Place(oil, "oil", field, 150, -40);
		Place((GameObject)Resources.Load("GameField/Human/Human1"), "pedestrian", field, 260, -45);
		Place((GameObject)Resources.Load("GameField/Cars/Car1"), "car", field, 320, 45);
		Place(cow, "cow", field, 380, -45);
		Place(drunk, "drunk", field, 440, 40);
		Place(camel, "camel", field, 480, -45);
		// The light's 80 by 80 trigger spans y 70 to 150, above the top border. In GetPermition
		// the car at (250, 135) is 0 away along x and 25 along y, so it counts as on the road
		// along y.
		GameObject light = Go("trafficLight", field, 250, 110);
		light.tag = "TraficLight";
		light.Box(80, 80, true);
		light.Add<TraficLight>();
		Place((GameObject)Resources.Load("GameField/Cars/Car2"), "lightCar", field, 250, 135);
	}

	static GameObject SelectedBus()
	{
		// When no bus type is selected, FirstOrDefault returns default(BUS_TYPE), which is
		// BT_Blue.
		HeroBus.BUS_TYPE selected = HeroBus.BUS_TYPEStr.Keys.FirstOrDefault(t => Settings.GetInstance().isItemSelected(0, HeroBus.BUS_TYPEToString(t)));
		// The type's number is the index into Menus.buses: BT_Red, 1, picks the second entry.
		return Menus.buses[(int)selected];
	}

	/// <summary>
	/// A button of the in-game interface, with the hide and show clips the map view plays.
	/// </summary>
	static void GameButton(string name, GameObject parent, float x, float y, ButtonsActionsSprite.BUTTON_ACTION action, bool hideOnMap = true)
	{
		// Buttons hidden on the map sit at z -5; the zoom-out button sits at 0.
		GameObject button = Button(name, parent, x, y, 36, 28, hideOnMap ? -5 : 0);
		if (hideOnMap) button.Clips(0.3f, "hide", "show");
		button.Add<ButtonsActionsSprite>(b => b.curBUTTON_ACTION = action);
	}

	static GameObject Border(string name, GameObject field, float y, BorderController.BORDE_TYPE type)
	{
		GameObject border = Go(name, field, 700, y);
		border.tag = "border";
		border.Box(1600, 10);
		border.Add<BorderController>(b => b.curBORDE_TYPE = type);
		return border;
	}

	/// <summary>
	/// A stop (or parking bay): its trigger, the four edge triggers that tell the bus is not wholly
	/// inside, the number text, and the places where passengers wait.
	/// </summary>
	static void Stop(string name, GameObject field, float x, int stopIndex, int passengers, bool parking)
	{
		GameObject stop = Go(name, field, x, 0);
		stop.Box(160, 60, true);
		GameObject[] sides = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			bool alongX = i < 2;
			// Passes 0 and 1 give the left and right strips at x -80 and 80. Passes 2 and 3 give
			// the bottom and top strips at y -30 and 30. Together they line the edges of the 160
			// by 60 stop box.
			sides[i] = Go("side" + (i + 1), stop, alongX ? (i == 0 ? -80 : 80) : 0, alongX ? 0 : (i == 2 ? -30 : 30));
			sides[i].Box(alongX ? 4 : 160, alongX ? 60 : 4, true);
			sides[i].Add<Renderer>();
			sides[i].Add<BusStopSides>();
		}
		// Three passengers wait at x -40, 0 and 40, 45 units above the stop's centre.
		for (int i = 0; i < passengers; i++) Go("place" + (i + 1), stop, -40 + 40 * i, 45).Add<BusShopPassPlace>();
		BusStop busStop = parking ? stop.Add<ParkingPlace>() : stop.Add<BusStop>();
		busStop.busStopIndex = stopIndex;
		busStop.maxPassengers = passengers;
		busStop.side_indicators = sides;
		busStop.busNoSprite = Text("stopNo", stop, 0, 0);
		// These paths are the two passenger prefabs that Register builds.
		busStop.passObjs = new[] { "GameField/BusStop/BusPassenger1Right", "GameField/BusStop/BusPassenger2Right" };
	}

	static void Place(GameObject prefab, string name, GameObject field, float x, float y)
	{
		// Each obstacle is a fresh copy of the prefab, named and placed on the field at the given
		// local position.
		GameObject obstacle = (GameObject)UnityEngine.Object.Instantiate(prefab);
		obstacle.name = name;
		obstacle.transform.parent = field.transform;
		obstacle.transform.localPosition = new Vector3(x, y, 0);
	}
}

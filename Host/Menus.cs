// The host's scenes and prefabs for the start and the menus: InitLoad (the cross-scene objects),
// MainMenu with its shop, LevelSelect, and the dialogs. Only the objects the scripts look up, hit by
// name or hand on are built; art is blank.
using System.Linq;
using UnityEngine;
using static Build;

static class Menus
{
	/// <summary>
	/// One prefab per bus type, in BUS_TYPE order.
	/// </summary>
	public static GameObject[] buses;

	public static void Register()
	{
		// Each element name is added only if absent, so the atlas list keeps a single entry per
		// name even when Register runs more than once.
		foreach (string name in new[] { "bus blue", "bus red", "bus green", "bus yellow", "flasher", "lamp", "speakers", "spoiler",
			"twirl", "aerography", "bar", "buy", "selected", "select bg", "lock", "loading", "coin" })
			if (!Atlas.names.Contains(name)) Atlas.names.Add(name);

		// The dialog prefabs are built once here and handed to the scenes below; every load of a
		// scene gets these same prefab objects.
		GameObject buyCoins = Prefab("BuyCoins", root =>
		{
			GameObject anim = Go("Animation", root);
			anim.Clips(0.5f, "BuyCoins_show", "BuyCoins_hide");
			root.Add<BuyCoinsController>(c =>
			{
				c.curAnimation = anim;
				c.coinTotal = Text("buyCoinsTotal", root, 0, 100, 5);
			});
			string[] buttons = { "btn_ticket1", "btn_ticket2", "btn_ticket3", "btn_ticket4", "btn_restore", "btn_freecoins", "btn_back" };
			// The seven buttons fill a grid of four columns: i % 4 picks the column and i / 4 the
			// row. For example, i = 5 gives x = -150 + 1*100 = -50 and y = 40 - 1*60 = -20, so
			// btn_restore sits in the second row, second column.
			for (int i = 0; i < buttons.Length; i++)
				Button(buttons[i], root, -150 + (i % 4) * 100, 40 - (i / 4) * 60, 60, 24, 5);
		});

		GameObject infoPopUp = Prefab("InfoPopUp", root =>
		{
			GameObject anim = Go("Animation", root);
			anim.Clips(0.5f, "LS_Description_Show", "LS_Description_Hide");
			root.Add<InfoPopUpController>(c =>
			{
				c.curAnimation = anim;
				c.curMessage = Text("infoMessage", root, 0, 40, 5);
			});
			Button("btnOk", root, 0, -40, 60, 24, 5);
		});

		// Both dialogs share one layout; Form wires it to the controller that Add returns.
		GameObject subscribe = Prefab("Subscribe", root => Form(root, root.Add<SubscriptionController>()));
		GameObject redeem = Prefab("Redeem", root => Form(root, root.Add<RedeemController>()));

		buses = HeroBus.BUS_TYPEStr.Keys.Select(Bus).ToArray();

		Prefab("Loading", root =>
		{
			root.Add<LoadingIndicator>();
			Sprite(Go("loadingImage", root, 0, 0, 0), "loading", 100, 40);
			root.Clip(Clip("initLoadAnim_Hide", 0.5f, "SelfDestroy", 0.5f, 0));
		}, "GUI/Loading");

		Engine.scenes["InitLoad"] = () =>
		{
			GameObject nav = Go("NavogationController");
			nav.Add<ObjectsCache>();
			nav.Add<TouchController>();
			nav.Add<ExternalFunctions>();
			// The navigation controller gets the two dialog prefabs built above, not scene
			// objects.
			nav.Add<GlobalNavigationController>(g => { g.BuyCoinsPref = buyCoins; g.InfoPopUpPref = infoPopUp; });
			nav.Add<InitLoad>();
			GameObject music = Go("BackgroundMusic");
			music.Add<AudioSource>();
			music.Add<SoundController>();
			GameObject cam = Go("MainCamera", null, 0, 1, -10);
			// The tag lets Camera.main find this camera, which the host's touch and screen code
			// rely on; without it they report no camera.
			cam.tag = "MainCamera";
			cam.Add<Camera>(c => c.orthographicSize = 160);
		};

		// The lambda captures the prefabs, so each load of MainMenu rebuilds the scene around the
		// same subscribe, redeem and bus prefabs.
		Engine.scenes["MainMenu"] = () => MainMenuScene(subscribe, redeem, buses);
		Engine.scenes["LevelSelect"] = LevelSelectScene;
	}

	/// <summary>
	/// The redeem and subscription dialogs: their four panels and the message texts.
	/// </summary>
	static void Form(GameObject root, MonoBehaviour controller)
	{
		GameObject anim = Go("Animation", root);
		anim.Clips(0.5f, "LS_Description_Show", "LS_Description_Hide");
		GameObject error = Go("errorPanel", root, 0, 0, 5), form = Go("formPanel", root, 0, 0, 5);
		GameObject processing = Go("processingPanel", root, 0, 0, 5), thanks = Go("thanksPanel", root, 0, 0, 5);
		exSpriteFont errorText = Text("errorMessage", error, 0, 20);
		// Form tells the two controllers apart by type. Anything that is not a
		// SubscriptionController is cast to RedeemController, so any other type would throw an
		// InvalidCastException here.
		SubscriptionController subscription = controller as SubscriptionController;
		if (subscription != null)
		{
			subscription.curAnimation = anim; subscription.curErrorContainer = error; subscription.curFormContainer = form;
			subscription.curProcessingContainer = processing; subscription.curThankYouContainer = thanks; subscription.curErrorMessage = errorText;
			return;
		}
		// Only the redeem dialog gets a thanks message text, placed inside the thanks panel.
		RedeemController redeem = (RedeemController)controller;
		redeem.curAnimation = anim; redeem.curErrorContainer = error; redeem.curFormContainer = form;
		redeem.curProcessingContainer = processing; redeem.curThankYouContainer = thanks; redeem.curErrorMessage = errorText;
		redeem.thanksMessage = Text("thanksMessage", thanks, 0, 20);
	}

	/// <summary>
	/// One bus prefab: the player-tagged body with its physics, and a child for each tuning part.
	/// </summary>
	static GameObject Bus(HeroBus.BUS_TYPE type)
	{
		// The colour is the type's name without its first three characters, lowercased, which
		// forms the atlas element "bus <colour>" registered in Register. A name shorter than three
		// characters would make Substring throw.
		string color = HeroBus.BUS_TYPEToString(type).Substring(3).ToLower();
		return Prefab("Bus_" + HeroBus.BUS_TYPEToString(type), root =>
		{
			root.tag = "player";
			root.Add<HeroBus>(b => b.curBUS_TYPE = type);
			root.Add<Rigidbody>();
			// The box collider matches the 60 by 24 sprite, so touches and physics cover the drawn
			// body.
			root.Box(60, 24);
			root.Add<AudioSource>();
			Sprite(root, "bus " + color, 60, 24);
			// Each tuning part is a child named "SI_" plus the part, placed at z -1 and switched
			// off when built.
			foreach (string part in new[] { "flasher", "lamp", "speakers", "spoiler", "twirl", "aerography" })
				Sprite(Go("SI_" + part, root, 0, 0, -1), part).gameObject.active = false;
		});
	}

	static void MainMenuScene(GameObject subscribe, GameObject redeem, GameObject[] buses)
	{
		GameObject root = Go("MainMenu");
		MainMenu menu = root.Add<MainMenu>();
		menu.SubscribePref = subscribe;
		menu.RedeemPref = redeem;
		menu.coinTotal = Text("coinTotal", root, -200, 140);
		Button("btnBuyMore", root, -140, 140, 40, 24);
		menu.kidsModeOnOfSprite = Button("button_kidsMode", root, 90, 140, 30, 24).GetComponent<exSprite>();
		menu.musicSprite = Button("button_music", root, 140, 140, 30, 24).GetComponent<exSprite>();
		menu.soundSprite = Button("button_sound", root, 190, 140, 30, 24).GetComponent<exSprite>();
		Button("button_start", root, 0, -130);
		menu.winButton = Button("button_win", root, 170, -130);
		menu.redeemButton = Button("button_redim", root, -170, -130);

		GameObject store = Go("StoreSection", root);
		StoreSectionController section = store.Add<StoreSectionController>();
		menu.curStoreSectionController = section;

		GameObject holder = Go("BusHolder", store, -100, 40);
		GameObject busAnim = Go("busAnim", holder);
		busAnim.Clips(0.5f, "MM_BusAnim_Show", "MM_BusAnim_Hide");
		GameObject buyButton = Button("btn_BusBuy", holder, 0, -40);
		// The button starts at z -1000, the same value the show slide starts from. It stays at
		// that depth until the show clip plays.
		buyButton.transform.localPosition = new Vector3(0, -40, -1000);
		buyButton.Clip(Slide("MM_BusBuyButton_Show", 0.3f, -1000, 0));
		buyButton.Clip(Slide("MM_BusBuyButton_Hide", 0.3f, 0, -1000));
		Button("btn_busArrow_left", holder, -90, 0, 30, 24);
		Button("btn_busArrow_right", holder, 90, 0, 30, 24);
		GameObject features = Go("busFeatures", holder, 0, -90);
		features.Clips(0.3f, "MM_Features_Show", "MM_Features_Hide");
		BusFeaturesController featureBars = features.Add<BusFeaturesController>(f => f.curAnimation = features);
		featureBars.topSpeedLine = Sprite(Go("topSpeedLine", features, 0, 30), "bar");
		featureBars.accelerationLine = Sprite(Go("accelerationLine", features, 0, 20), "bar");
		featureBars.handlingLine = Sprite(Go("handlingLine", features, 0, 10), "bar");
		featureBars.breakingLine = Sprite(Go("breakingLine", features, 0, 0), "bar");
		// The holder controller gets the bus prefab array and the feature bars, and the store
		// section keeps a reference to it.
		section.busHolder = holder.Add<BusHolderController>(h =>
		{
			h.busAnim = busAnim;
			h.busPrefab = buses;
			h.busBuyBtn = buyButton;
			h.busFeaturesHolder = featureBars;
			h.busPrice = Text("busPrice", holder, 0, -60);
		});

		// The tuning carousel: its clip passes each part in turn and ProcessItemStop makes the part
		// it reaches current once a touch asked it to stop; the two end parts turn it round.
		GameObject controls = Go("thingsControls", store, 100, -100, -1000);
		controls.Clip(Slide("MM_ThingsControlShow", 0.3f, -1000, 0));
		controls.Clip(Slide("MM_ThingsControlHide", 0.3f, 0, -1000));
		ThingsControls thingsControls = controls.Add<ThingsControls>(t =>
		{
			t.buyButton = Go("thingBuy", controls, -40, 0);
			Sprite(t.buyButton, "buy");
			t.selectBG = Go("thingSelectBG", controls, 0, 0);
			Sprite(t.selectBG, "select bg");
			t.selectSign = Go("thingSelected", controls, 0, 0, -1);
			Sprite(t.selectSign, "selected");
			t.itemPrice = Text("thingPrice", controls, 40, 0);
		});
		GameObject tuning = Go("TuningThings", store, 100, -40);
		// The clip is seven seconds long, and the events at 0.5, 1.5, … 6.5 carry the part number
		// 1 to 7. Animation.Fire sends an event only when playback crosses it: forward crossings
		// take times above the start and up to the end, so the event at 0 fires only when playing
		// backwards reaches 0.
		AnimationClip carousel = Clip("tuningThingsAnim", 7);
		// With ClampForever, Animation.Advance leaves the state enabled at either end instead of
		// rewinding it. The carousel therefore rests on its last position and can run back from
		// there.
		carousel.wrapMode = WrapMode.ClampForever;
		for (int i = 1; i <= 7; i++)
			carousel.AddEvent(new AnimationEvent { functionName = "ProcessItemStop", time = i - 0.5f, intParameter = i });
		carousel.AddEvent(new AnimationEvent { functionName = "OnAnimationEndingReached", time = 7 });
		carousel.AddEvent(new AnimationEvent { functionName = "OnAnimationBeginningReached", time = 0 });
		tuning.Clip(carousel, true);
		section.curTuningThingsController = tuning.Add<TuningThingsController>(t =>
		{
			t.thingsControls = thingsControls;
			t.borderObj = Sprite(Go("tuningBorder", tuning), null, 190, 40);
		});
		// Item i sits at x = -84 + (i - 1) * 28, giving -84, -56, … 84. The seven 24-wide buttons
		// span 192 units, just inside the 190-wide border.
		for (int i = 1; i <= 7; i++)
		{
			StoreSectionController.STORE_ITEMS item = (StoreSectionController.STORE_ITEMS)i;
			Button(StoreSectionController.STORE_ITEMSToString(item), tuning, -84 + (i - 1) * 28, 0, 24, 24)
				.Add<ThingItem>(t => t.curSTORE_ITEM = item);
		}
	}

	static void LevelSelectScene()
	{
		GameObject root = Go("LevelSelect");
		LevelSelectController select = root.Add<LevelSelectController>();
		GameObject list = Go("levelList", root);
		// The clipping rectangle covers x -200 to 200 and y -100 to 100. The container is placed
		// at y 100, the rectangle's top edge.
		list.Add<exClipping>(c => c.boundingRect = new Rect(-200, -100, 400, 200));
		GameObject container = Go("ObjectContainer", list, 0, 100);
		Go("endPoint", container, 0, -205);
		// The three arrays are sized from the level list, and index i holds level i + 1. With no
		// levels they are empty and no buttons are built.
		int count = LevelController.GetLevelList().Length;
		select.levelItems = new GameObject[count];
		select.levelTitles = new exSpriteFont[count];
		select.levelLocks = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			// Levels fill rows of five, each 80 apart across and 50 down. For example, i = 7 gives
			// x = -160 + 2*80 = 0 and y = -30 - 1*50 = -80 for "level8".
			GameObject item = Button("level" + (i + 1), container, -160 + (i % 5) * 80, -30 - (i / 5) * 50, 70, 40);
			select.levelItems[i] = item;
			select.levelTitles[i] = Text("title" + (i + 1), item, 0, 8);
			select.levelLocks[i] = Go("lock" + (i + 1), item, 0, -8);
			Sprite(select.levelLocks[i], "lock");
		}
		// The scroller is added to the clipped list after the level buttons exist, so they are
		// already under its container when it is attached.
		select.curScroller = list.Add<Scroller>();
		Button("btn_menu", root, 0, -130);
	}
}

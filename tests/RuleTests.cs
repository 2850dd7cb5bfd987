/*
 * Calls game rules directly on objects made in the test, with no scripted game run. Settings is a
 * static singleton cached in Settings._curSettings, so FreshSettings points PlayerPrefs at a new
 * temp file and clears the cache before each test that uses it, keeping tests apart. The rest
 * build components on bare GameObjects or plain instances and set their fields by hand.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's rules, called directly where no scene is needed.
/// </summary>
public class RuleTests
{
	static Settings FreshSettings()
	{
		// A new temp directory on every call gives each test its own prefs file.
		PlayerPrefs.filePath = Path.Combine(Directory.CreateTempSubdirectory("prefs").FullName, "game.prefs.json");
		Settings._curSettings = null;
		return Settings.GetInstance();
	}

	[Fact]
	public void SavedSettingsComeBackWithCoinsPurchasesSelectionsAndLevels()
	{
		Settings saved = FreshSettings();
		saved.AddCoin(37);
		saved.SetShopItem("SI_lamp", 1);
		saved.SelectItem(0, "SI_lamp");
		saved.SelectItem(1, "BT_Red");
		// OpenLevel(0, true) opens the first level on its own; OpenLevel(1) then succeeds because
		// index 0 is open.
		saved.OpenLevel(0, true);
		saved.OpenLevel(1);
		saved.PassLevel(0);
		saved.isMusicOn = false;
		saved.Save();

		PlayerPrefs.filePath = PlayerPrefs.filePath;
		// Clearing the cached instance makes GetInstance build a new object instead of returning
		// the one in memory, so the asserts check what Save wrote.
		Settings._curSettings = null;
		Settings loaded = Settings.GetInstance();

		Assert.NotSame(saved, loaded);
		Assert.Equal(37, loaded.coinQty);
		Assert.Equal(1, loaded.GetShopItem("SI_lamp"));
		Assert.True(loaded.isItemSelected(0, "SI_lamp"));
		Assert.True(loaded.isItemSelected(1, "BT_Red"));
		Assert.False(loaded.isItemSelected(0, "BT_Red"));
		Assert.True(loaded.isLevelOpen(1));
		Assert.True(loaded.isLevelPassed(0));
		Assert.False(loaded.isMusicOn);
	}

	[Fact]
	public void BuyingTakesThePriceOnlyWhenTheCoinsCoverIt()
	{
		Settings settings = FreshSettings();
		settings.AddCoin(50);

		// A price equal to the coins is accepted and leaves 0; a price above the coins returns
		// false and records nothing.
		Assert.True(settings.BuyItem("BT_Red", 50, true));
		Assert.Equal(0, settings.coinQty);
		Assert.Equal(1, settings.GetShopItem("BT_Red"));

		Assert.False(settings.BuyItem("BT_Green", 1, true));
		Assert.Equal(0, settings.GetShopItem("BT_Green"));

		settings.AddCoin(3);
		// RemoveCoin stops at zero: 3 minus 5 gives 0.
		settings.RemoveCoin(5);
		Assert.Equal(0, settings.coinQty);
	}

	[Fact]
	public void AdFrequenciesShowEveryNPlusOneCallsAlwaysOrNever()
	{
		Settings settings = FreshSettings();
		// With a frequency of 2 the menu check answers true on every third call; 0 means every
		// call and -1 means never.
		settings.FullAdvFreq = 2;
		Assert.Equal(new[] { false, false, true, false }, new[] { settings.IsShowMainMenuChartBoost(), settings.IsShowMainMenuChartBoost(), settings.IsShowMainMenuChartBoost(), settings.IsShowMainMenuChartBoost() });
		settings.LevelFullAdvFreq = 0;
		Assert.True(settings.IsShowLevelChartBoost());
		settings.LevelFullAdvFreq = -1;
		Assert.False(settings.IsShowLevelChartBoost());
	}

	[Fact]
	public void ALevelOpensOnlyAfterTheOnesBeforeIt()
	{
		Settings settings = FreshSettings();
		settings.OpenLevel(0, true);
		// Opening index 3 while 1 and 2 are still closed is refused.
		settings.OpenLevel(3);
		Assert.False(settings.isLevelOpen(3));
		settings.OpenLevel(1);
		settings.OpenLevel(2);
		Assert.True(settings.isLevelOpen(2));
		// With levels 0 to 2 open, getNextLevelID(2) gives 3 and getNextLevelID(5) gives 2.
		Assert.Equal(3, settings.getNextLevelID(2));
		Assert.Equal(2, settings.getNextLevelID(5));
	}

	[Fact]
	public void StarsFollowTheShareOfTimeLeft()
	{
		// With a 100-second limit, 45 seconds leave 55 and give 3 stars; each further 10 seconds
		// (45, 35 and 25 left) drops one star.
		LevelBase level = new LevelBase { levelMaxTime = 100 };
		level.InitLevel(false);
		int[] stars = new int[4];
		foreach (int i in new[] { 0, 1, 2, 3 })
		{
			Engine.Run(i == 0 ? 45 : 10);
			stars[i] = level.GetLevelCompletePoints();
		}
		Assert.Equal(new[] { 3, 2, 1, 0 }, stars);
	}

	[Fact]
	public void TheShowroomWrapsRoundTheBusesAndOnlyTheBlueBusIsFree()
	{
		// The bus order wraps round: after Yellow comes Blue, and before Blue comes Yellow.
		Assert.Equal(HeroBus.BUS_TYPE.BT_Blue, HeroBus.nextBUS_TYPE(HeroBus.BUS_TYPE.BT_Yellow));
		Assert.Equal(HeroBus.BUS_TYPE.BT_Yellow, HeroBus.prevBUS_TYPE(HeroBus.BUS_TYPE.BT_Blue));
		foreach (HeroBus.BUS_TYPE type in HeroBus.BUS_TYPEStr.Keys)
		{
			HeroBusConfigItem config = HeroBusConfig.getConfig(type);
			Assert.Equal(type == HeroBus.BUS_TYPE.BT_Blue, config.price == 0);
			Assert.InRange(config.topSpeed_display, 1, 100);
			// Every bus must brake harder than it accelerates and show a top speed from 1 to 100,
			// and only Blue has price 0.
			Assert.True(config.handling > 0 && config.topSpeed > 0 && config.acceleration > 0 && config.braking > config.acceleration);
		}
	}

	[Fact]
	public void SignaturesAreLowercaseHexMd5OfUtf8()
	{
		// Expected digests are lowercase hex; the second input is a non-ASCII character, so its
		// bytes come from UTF-8.
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", SecurityHelper.Md5Sum("abc"));
		Assert.Equal("8419b71c87a225a2c70b50486fbee545", SecurityHelper.Md5Sum("\u00e4"));
	}

	[Fact]
	public void NothingSavedLoadsAsNull()
	{
		PlayerPrefs.filePath = Path.Combine(Directory.CreateTempSubdirectory("prefs").FullName, "game.prefs.json");
		// With a new empty prefs file, LoadPref returns null for a key that was never saved.
		Assert.Null(SerializationHelper.LoadPref<Settings>("settings"));
	}

	[Fact]
	public void TheLightLetsOneRoadGoAtATime()
	{
		TraficLight light = new GameObject("light").AddComponent<TraficLight>();
		light.transform.position = new Vector3(100, 100, 0);
		// alongX is 40 off the light in x and 5 in y, and alongY is 5 off in x and 50 in y, so
		// each point falls to one road; flipping isGreenAlongX swaps which road may go.
		Vector3 alongX = new Vector3(60, 105, 0), alongY = new Vector3(95, 150, 0);
		Assert.True(light.GetPermition(alongX));
		Assert.False(light.GetPermition(alongY));
		light.isGreenAlongX = false;
		Assert.False(light.GetPermition(alongX));
		Assert.True(light.GetPermition(alongY));
	}

	[Fact]
	public void MoodsSinkOneStepAtATimeAndStayAngry()
	{
		PassengerInfo rider = new PassengerInfo();
		PassengerInfo.PASSENG_MOOD[] moods = new PassengerInfo.PASSENG_MOOD[4];
		// Each nextMood call sinks one step, and PM_ANGRY is the floor, so the fourth call stays
		// there.
		for (int i = 0; i < 4; i++) { rider.nextMood(); moods[i] = rider.curPASSENG_MOOD; }
		Assert.Equal(new[] { PassengerInfo.PASSENG_MOOD.PM_NORMAL, PassengerInfo.PASSENG_MOOD.PM_SAD, PassengerInfo.PASSENG_MOOD.PM_ANGRY, PassengerInfo.PASSENG_MOOD.PM_ANGRY }, moods);
	}

	[Fact]
	public void CheckpointsCountOnlyInOrder()
	{
		CheckPointController points = new GameObject("points").AddComponent<CheckPointController>();
		// With lastIndex 1, passing 1 before 0 doesn't count; passing 0 and then 1 completes.
		points.lastIndex = 1;
		points.PassCheckPoint(1);
		Assert.False(points.isPassed());
		points.PassCheckPoint(0);
		points.PassCheckPoint(1);
		Assert.True(points.isPassed());
	}
}

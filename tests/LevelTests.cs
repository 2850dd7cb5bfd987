/*
 * Drives the game through scripted taps, presses, waits and show commands on a GameRun, then
 * checks level selection, completion, failure, pause, retry and the rate dialog against the shown
 * screen, the saved settings and the log. Enter and DriveToTheStop are also used by RoadTests and
 * ServiceTests, so changing their timing shifts every test built on them. Each test opens its own
 * GameRun in a using block, seeded where it needs coins or opened levels, so nothing carries from
 * one test to the next.
 */
using System.Text.Json;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// From the main menu into a level, while its Ready overlay still holds the game.
	/// </summary>
	public static string[] Enter(int level)
	{
		// Level buttons are named level1, level2 and so on, so the argument is the one-based
		// number, while the saved openedLevels and passedLevels lists hold zero-based indexes
		// (level 1 is index 0).
		return new[] { "tap button_start", "wait 2", "tap level" + level, "wait 2" };
	}

	/// <summary>
	/// Past the Ready overlay, holds the gas along the straight road and lets go inside the stop.
	/// </summary>
	public static readonly string[] DriveToTheStop = { "wait 2", "press btnGas", "wait 6.5", "release btnGas", "wait 4" };

	/// <summary>
	/// Seeds the indexes 0 to 19 as opened, so any level up to level20 can be entered without
	/// buying it.
	/// </summary>
	const string AllOpen = "{\"coinQty\":10,\"openedLevels\":[0,1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18,19]}";

	[Fact]
	public void LevelSelectStartsOpenLevelsAndBuysALockedOneAfterAnOpenOne()
	{
		using (GameRun run = new GameRun())
		{
			string screen = run.Do("tap button_start", "wait 2", "show");
			Assert.Equal("First ride", GameRun.Value(screen, "title1"));
			// On a fresh start only index 0 is open, so level1 has no lock and level2 shows one.
			Assert.Null(GameRun.Value(screen, "lock1"));
			Assert.Equal("[lock]", GameRun.Value(screen, "lock2"));

			// Tapping the locked level2, which follows the open level1, buys it: the five starting
			// coins drop to 2 and index 1 joins openedLevels, so the level cost 3.
			screen = run.Do("tap level2", "wait 1", "show");
			Assert.Null(GameRun.Value(screen, "lock2"));
			Assert.Equal(2, run.Coins());
			Assert.Equal("[0,1]", run.Settings().GetProperty("openedLevels").ToString());

			// level4 stays locked and the coins stay at 2, because level3 before it is not open
			// yet.
			screen = run.Do("tap level4", "wait 1", "show");
			Assert.Equal("[lock]", GameRun.Value(screen, "lock4"));
			Assert.Equal(2, run.Coins());

			// level3 does follow an open level, but with only 2 coins it is not bought; the
			// buy-coins dialog opens instead, showing the 2-coin total.
			screen = run.Do("tap level3", "wait 1", "show");
			Assert.Equal("2", GameRun.Value(screen, "buyCoinsTotal"));
			Assert.Equal("[lock]", GameRun.Value(screen, "lock3"));

			screen = run.Do("tap btn_back", "wait 1", "tap btn_menu", "wait 2", "show");
			Assert.Contains("button_start", GameRun.Tappable(screen));
			run.Do(Enter(2));
			// The bought level2 starts with a 02:40 timer, where level 1 starts at 01:00.
			Assert.Equal("02:40", GameRun.Value(run.Show(), "timer"));
		}
	}

	[Fact]
	public void DrivingLevel1IntoItsStopCompletesItWithStarCoinsAndOpensLevel2()
	{
		using (GameRun run = new GameRun())
		{
			run.Do(Enter(1));
			run.Do(DriveToTheStop);
			// The extra wait lets the complete menu appear; 8 coins is the starting 5 plus 3 star
			// coins, and index 0 is marked passed while index 1 is opened.
			string screen = run.Do("wait 2", "show");
			Assert.Equal("Level complete", GameRun.Value(screen, "menuTitle"));
			Assert.Equal("00:50", GameRun.Value(screen, "timeBonus"));
			Assert.Equal(8, run.Coins());
			Assert.Equal("[0,1]", run.Settings().GetProperty("openedLevels").ToString());
			Assert.Equal("[0]", run.Settings().GetProperty("passedLevels").ToString());
		}
	}

	[Fact]
	public void StoppingShortOfTheStopDoesNotComplete()
	{
		using (GameRun run = new GameRun())
		{
			run.Do(Enter(1));
			// Holding the gas for 5 seconds instead of 6.5 stops the bus short, and 8 more seconds
			// pass with no complete menu and no newly opened level.
			string screen = run.Do("wait 2", "press btnGas", "wait 5", "release btnGas", "wait 8", "show");
			Assert.Null(GameRun.Value(screen, "menuTitle"));
			Assert.Equal("[0]", run.Settings().GetProperty("openedLevels").ToString());
		}
	}

	[Theory]
	[InlineData(12)]
	[InlineData(6)]
	public void AParkingLevelAndTheCheckpointLevelCompleteTheSameWay(int level)
	{
		// The same DriveToTheStop script must complete both levels; passedLevels holds the
		// zero-based index, hence level - 1.
		using (GameRun run = new GameRun(GameRun.Seeded(AllOpen)))
		{
			run.Do(Enter(level));
			run.Do(DriveToTheStop);
			Assert.Equal("Level complete", GameRun.Value(run.Do("wait 2", "show"), "menuTitle"));
			Assert.Contains((level - 1).ToString(), run.Settings().GetProperty("passedLevels").ToString());
		}
	}

	[Fact]
	public void RunningOutOfTimeFailsTheLevelAndRetryStartsItAgain()
	{
		using (GameRun run = new GameRun(GameRun.Seeded("{\"coinQty\":0}")))
		{
			run.Do(Enter(1));
			// Level 1's one-minute timer runs out within 64 seconds; with zero coins the log then
			// also holds a BuyItem call for bus.ticket1.
			string screen = run.Do("wait 64", "show");
			Assert.Equal("Level failed", GameRun.Value(screen, "menuTitle"));
			Assert.Contains("device: BuyItem(bus.ticket1)", run.Log);

			// Retry restarts the clock at 01:00 and clears the menu.
			screen = run.Do("tap btnRetry", "wait 2", "show");
			Assert.Equal("01:00", GameRun.Value(screen, "timer"));
			Assert.Null(GameRun.Value(screen, "menuTitle"));

			// Waiting 65 seconds lets the retried level fail again, so the failed menu with
			// btnMainMenu is showing to be tapped.
			screen = run.Do("wait 65", "tap btnMainMenu", "wait 2", "show");
			Assert.Contains("button_start", GameRun.Tappable(screen));
		}
	}

	[Fact]
	public void ThePauseMenuStopsTheClockContinuesSwitchesSoundAndLeaves()
	{
		using (GameRun run = new GameRun())
		{
			// Music and sound are switched off on the main menu first, so the pause menu must show
			// the saved off states.
			run.Do("tap button_music", "tap button_sound");
			run.Do(Enter(1));
			string screen = run.Do("wait 2", "tap btnPause", "wait 1", "show");
			Assert.Equal("Paused", GameRun.Value(screen, "menuTitle"));
			Assert.Equal("[music off]", GameRun.Value(screen, "button_music"));
			Assert.Equal("[sound off]", GameRun.Value(screen, "button_sound"));
			Assert.StartsWith("Drive the bus", GameRun.Value(screen, "levelDescr"));
			string timer = GameRun.Value(screen, "timer");
			// While paused, three more seconds pass and the timer text stays the same.
			Assert.Equal(timer, GameRun.Value(run.Do("wait 3", "show"), "timer"));

			screen = run.Do("tap button_sound", "show");
			Assert.Equal("[sound on]", GameRun.Value(screen, "button_sound"));
			Assert.True(run.Settings().GetProperty("isSoundOn").GetBoolean());

			screen = run.Do("tap btnContinue", "wait 3", "show");
			Assert.Null(GameRun.Value(screen, "menuTitle"));
			Assert.NotEqual(timer, GameRun.Value(screen, "timer"));

			screen = run.Do("tap btnPause", "wait 1", "tap btnMainMenu", "wait 2", "show");
			Assert.Contains("button_start", GameRun.Tappable(screen));
			// Leaving from the pause logs an UpdatePoints entry with 0 points.
			Assert.Contains("UpdatePoints; 0", run.Log);
		}
	}

	[Fact]
	public void TheCompleteMenuRetriesGoesToTheNextLevelAndExits()
	{
		using (GameRun run = new GameRun())
		{
			run.Do(Enter(1));
			run.Do(DriveToTheStop);
			// Retry on the complete menu restarts level 1 at 01:00; the second completion leads by
			// btnNextLevel to level 2 at 02:40, and retrying level 2 from the pause keeps 02:40.
			string screen = run.Do("wait 2", "tap btnRetry", "wait 2", "show");
			Assert.Equal("01:00", GameRun.Value(screen, "timer"));

			run.Do(DriveToTheStop);
			screen = run.Do("wait 2", "tap btnNextLevel", "wait 2", "show");
			Assert.Equal("02:40", GameRun.Value(screen, "timer"));

			run.Do("wait 3", "tap btnPause", "wait 1", "tap btnRetry", "wait 2");
			Assert.Equal("02:40", GameRun.Value(run.Show(), "timer"));
		}
	}

	[Theory]
	[InlineData("btnRate", -1)]
	[InlineData("btnLater", 0)]
	public void AfterFiveCompletionsTheRateDialogShowsInstead(string button, int rateCount)
	{
		// A RateAppQty of 5 in the player prefs makes the rate dialog take the complete menu's
		// place on this completion.
		using (GameRun run = new GameRun(GameRun.Seeded("{}", ("RateAppQty", 5))))
		{
			run.Do(Enter(1));
			run.Do(DriveToTheStop);
			Assert.Equal("Rate the game", GameRun.Value(run.Do("wait 2", "show"), "menuTitle"));

			// Either button leads on to the complete menu; btnRate sets RateAppQty to -1 and opens
			// the store page, while btnLater sets it to 0 and opens nothing.
			string screen = run.Do("tap " + button, "wait 2", "show");
			Assert.Equal("Level complete", GameRun.Value(screen, "menuTitle"));
			Assert.Equal(rateCount, run.PrefsInt("RateAppQty"));
			Assert.Equal(button == "btnRate", screen.Contains("open url: market://details?id=bus.driver"));
			Assert.Contains("btnExit", GameRun.Tappable(screen));
		}
	}
}

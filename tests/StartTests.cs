/*
 * Checks the first start and the main menu: starting coins, the music, sound and kids-mode
 * switches, and the device calls for scene tracking and ads. GameRun.Start runs a script once on a
 * prefs file and returns its text, while a GameRun instance keeps the game open for further steps.
 * Handing an earlier prefsFile to a new GameRun starts the game again on the same saved state.
 */
using System.IO;
using System.Text.Json;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstStartOpensTheMainMenuWithFiveCoinsAndTheSecondGivesNoMore()
	{
		// Both starts share one prefs file, so the second one sees the first one's saved state and
		// adds no more coins.
		string prefs = Path.Combine(Directory.CreateTempSubdirectory("start").FullName, "game.prefs.json");

		string first = GameRun.Start(prefs, null, "show", "quit");
		Assert.Equal("5", GameRun.Value(first, "coinTotal"));
		Assert.Contains("button_start", GameRun.Tappable(first));

		string second = GameRun.Start(prefs, null, "show", "quit");
		Assert.Equal("5", GameRun.Value(second, "coinTotal"));

		using (GameRun run = new GameRun(prefs))
		{
			JsonElement settings = run.Settings();
			// The first start records the blue bus as bought and only index 0 as open.
			Assert.Contains("BT_Blue", settings.GetProperty("boughtItems").ToString());
			Assert.Equal("[0]", settings.GetProperty("openedLevels").ToString());
		}
	}

	[Fact]
	public void MusicAndSoundSwitchesFlipTheSavedSettingTheIconAndTheAudioSources()
	{
		using (GameRun run = new GameRun())
		{
			// Background music plays on a fresh start; switching music off stops it, and switching
			// sound off disables the showroom bus's audio source.
			Assert.True((bool)run.Read("BackgroundMusic", "AudioSource", "isPlaying"));

			string screen = run.Do("tap button_music", "tap button_sound", "show");

			Assert.Equal("[music off]", GameRun.Value(screen, "button_music"));
			Assert.Equal("[sound off]", GameRun.Value(screen, "button_sound"));
			Assert.False(run.Settings().GetProperty("isMusicOn").GetBoolean());
			Assert.False(run.Settings().GetProperty("isSoundOn").GetBoolean());
			Assert.False((bool)run.Read("BackgroundMusic", "AudioSource", "isPlaying"));
			Assert.False((bool)run.Read("Bus_BT_Blue(Clone)", "AudioSource", "enabled"));

			screen = run.Do("tap button_music", "show");
			Assert.Equal("[music on]", GameRun.Value(screen, "button_music"));
			Assert.True((bool)run.Read("BackgroundMusic", "AudioSource", "isPlaying"));
		}
	}

	[Fact]
	public void KidsModeStaysLockedUntilTheStoreDeliversItThenSwitchesAndDoublesTheTime()
	{
		using (GameRun run = new GameRun())
		{
			// Kids mode is a store item: the tap only logs the purchase, and the switch stays off
			// until the notification arrives.
			string screen = run.Do("tap button_kidsMode", "wait 2", "show");
			Assert.Contains("device: BuyItem(bus.kidsmode)", run.Log);
			Assert.Equal("[off]", GameRun.Value(screen, "button_kidsMode"));

			run.Store("PurchasedNotifiction", "bus.kidsmode");
			Assert.Equal("[on]", GameRun.Value(run.Show(), "button_kidsMode"));
			Assert.True(run.Settings().GetProperty("isKidsMode").GetBoolean());

			// Once bought, taps just toggle it; with it on, level 1 gets 02:00, double its usual
			// 01:00.
			Assert.Equal("[off]", GameRun.Value(run.Do("tap button_kidsMode", "show"), "button_kidsMode"));
			run.Do("tap button_kidsMode", "tap button_start", "wait 2", "tap level1", "wait 2");
			Assert.Equal("02:00", GameRun.Value(run.Show(), "timer"));
		}
	}

	[Fact]
	public void ScenesReportTheirStartAndEndAndTheMenuShowsAdsByTheFrequencies()
	{
		string prefs;
		// The first start shows no ads, while a second start on the same prefs does, so the ad
		// checks depend on saved state.
		using (GameRun first = new GameRun())
		{
			prefs = first.prefsFile;
			first.Do("tap button_start", "wait 2");
			// Leaving the main menu logs NT_MAINMENU with 1 after the 0 logged on entering it, and
			// the level select logs its own 0.
			Assert.Contains("device: TrackTimedEvent(NT_MAINMENU, 0)", first.Log);
			Assert.Contains("device: TrackTimedEvent(NT_MAINMENU, 1)", first.Log);
			Assert.Contains("device: TrackTimedEvent(NT_LEVELSELECT, 0)", first.Log);
			Assert.DoesNotContain("device: ShowAds(2)", first.Log);
			Assert.DoesNotContain("device: ShowChartBoost()", first.Log);
		}
		using (GameRun second = new GameRun(prefs))
		{
			Assert.Contains("device: ShowAds(2)", second.Log);
			Assert.Contains("device: ShowChartBoost()", second.Log);
		}
	}
}

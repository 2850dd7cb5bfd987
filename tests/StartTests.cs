using Xunit;

public class StartTests
{
	[Fact]
	public void FirstStartOpensTheMainMenuWithFiveCoinsAndTheSecondGivesNoMore()
	{
		string prefs = System.IO.Path.Combine(System.IO.Directory.CreateTempSubdirectory("start").FullName, "game.prefs.json");

		string first = GameRun.Start(prefs, null, "show", "quit");
		Assert.Equal("5", GameRun.Value(first, "coinTotal"));
		Assert.Contains("button_start", GameRun.Tappable(first));

		string second = GameRun.Start(prefs, null, "show", "quit");
		Assert.Equal("5", GameRun.Value(second, "coinTotal"));

		using (GameRun run = new GameRun(prefs))
		{
			System.Text.Json.JsonElement settings = run.Settings();
			Assert.Contains("BT_Blue", settings.GetProperty("boughtItems").ToString());
			Assert.Equal("[0]", settings.GetProperty("openedLevels").ToString());
		}
	}
}

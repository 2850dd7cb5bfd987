/*
 * Runs the game against a ServiceRun whose data file can be changed with Edit before the game
 * starts, and checks the settings and device prizes from the service, the points reported to it
 * and the signed subscription link. Tests hand service.proxy to GameRun and read the service's
 * stored data back with service.Data().
 */
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class ServiceTests
{
	/// <summary>
	/// The device id keys both the prize entry and the points entry in the service data.
	/// </summary>
	static readonly string device = SystemInfo.deviceUniqueIdentifier;

	/// <summary>
	/// Parses the JSON file, lets the caller change the tree in place, and writes it back as
	/// compact JSON.
	/// </summary>
	static void Edit(string file, System.Action<JsonNode> edit)
	{
		JsonNode data = JsonNode.Parse(File.ReadAllText(file));
		edit(data);
		File.WriteAllText(file, data.ToJsonString());
	}

	[Fact]
	public void TheServicesSettingsArriveAndADevicePrizeIsGrantedOnceWithAPopup()
	{
		using (ServiceRun service = new ServiceRun(file => Edit(file, d =>
		{
			d["devicePrizes"] = new JsonObject { [device] = new JsonObject { ["coins"] = 100, ["claimed"] = false } };
			d["settings"]["BannerFreq"] = 3;
		})))
		{
			string prefs;
			// No seed, so this is a fresh start: the 5 starting coins plus the 100-coin prize give
			// 105.
			using (GameRun run = new GameRun(null, service.proxy))
			{
				prefs = run.prefsFile;
				string screen = run.Show();
				Assert.Equal("Congratulations. You WIN 100 coins. It added to your game account.", GameRun.Value(screen, "infoMessage"));
				Assert.Equal("105", GameRun.Value(screen, "coinTotal"));
				Assert.Equal(105, run.Coins());
				Assert.Equal(3, run.Settings().GetProperty("BannerFreq").GetInt32());
				Assert.True(run.Settings().GetProperty("isEnableRedeem").GetBoolean());

				screen = run.Do("tap btnOk", "wait 1", "show");
				Assert.Null(GameRun.Value(screen, "infoMessage"));
			}
			// The prize is now marked claimed in the service data, so a second start on the same
			// prefs shows no popup and grants nothing more.
			Assert.True(service.Data().GetProperty("devicePrizes").GetProperty(device).GetProperty("claimed").GetBoolean());
			using (GameRun again = new GameRun(prefs, service.proxy))
			{
				Assert.Null(GameRun.Value(again.Show(), "infoMessage"));
				Assert.Equal(105, again.Coins());
			}
		}
	}

	[Fact]
	public void WithoutTheServiceTheGameStartsAndNothingIsGranted()
	{
		// Nothing answers on port 9 of the loopback address, yet the game starts with its 5 coins
		// and hides button_win.
		using (GameRun run = new GameRun(null, "http://127.0.0.1:9"))
		{
			string screen = run.Show();
			Assert.Equal("5", GameRun.Value(screen, "coinTotal"));
			Assert.Null(GameRun.Value(screen, "infoMessage"));
			Assert.DoesNotContain("button_win", GameRun.Tappable(screen));
		}
	}

	[Fact]
	public void PointsEarnedAreSentWhenALevelEndsAndWhenLeavingFromThePause()
	{
		using (ServiceRun service = new ServiceRun())
		{
			// The seeded total of 7 is sent when level 1 ends; leaving the retried run from the
			// pause sends 10, which is 3 more.
			using (GameRun run = new GameRun(GameRun.Seeded("{\"totalEarnedCoinQty\":7}"), service.proxy))
			{
				run.Do(LevelTests.Enter(1));
				run.Do(LevelTests.DriveToTheStop);
				run.Do("wait 2");
				Assert.Equal(7, service.Data().GetProperty("points").GetProperty(device).GetInt32());

				run.Do("tap btnRetry", "wait 5", "tap btnPause", "wait 1", "tap btnMainMenu", "wait 2");
				Assert.Equal(10, service.Data().GetProperty("points").GetProperty(device).GetInt32());
			}
		}
	}

	[Fact]
	public void TheWinButtonShowsWhenRedeemIsOnAndOpensTheSignedSubscriptionPage()
	{
		using (ServiceRun service = new ServiceRun())
		using (GameRun run = new GameRun(null, service.proxy))
		{
			string screen = run.Do("tap button_win");
			// The expected link carries the app id, the escaped device id, name and model, and the
			// version, plus c, the MD5 of these values joined with the service key in this exact
			// order.
			string query = "appid=bus.driver&dID=" + WWW.EscapeURL(device) + "&dName=" + WWW.EscapeURL(SystemInfo.deviceName)
				+ "&appV=1.0&dModel=" + WWW.EscapeURL(SystemInfo.deviceModel)
				+ "&c=" + SecurityHelper.Md5Sum("bus.driverYOUR_SERVICE_SECRET_KEY" + SystemInfo.deviceName + SystemInfo.deviceModel + "1.0" + device);
			Assert.Contains("open url: http://appservice.example/AppSettings/subscription_v1.php?" + query, screen);
		}
	}
}

/*
 * Scripts the main-menu shop: browsing buses with the arrows, buying buses and tuning parts with
 * coins, and the buy-coins dialog that hands purchases to the device. Store replies are injected
 * with run.Store, and coins are checked both in the saved settings and on the coinTotal label.
 */
using Xunit;

public class ShopTests
{
	[Fact]
	public void ArrowsBrowseTheBusesAndABusIsBoughtWithCoinsOnceTheCoinPackArrives()
	{
		using (GameRun run = new GameRun())
		{
			// One step right from the blue bus shows the red one at 50 coins, more than the 5 a
			// fresh start has.
			string screen = run.Do("tap btn_busArrow_right", "wait 1.5", "show");
			Assert.Equal("[bus red]", GameRun.Value(screen, "Bus_BT_Red(Clone)"));
			Assert.Equal("50", GameRun.Value(screen, "busPrice"));
			Assert.Equal("[bar] 0.135x0.225", GameRun.Value(screen, "topSpeedLine"));
			Assert.Contains("btn_BusBuy", GameRun.Tappable(screen));

			// Short of coins, the buy starts the bus.ticket1 coin pack instead, leaving the coins
			// and boughtItems untouched.
			run.Do("tap btn_BusBuy", "wait 1");
			Assert.Contains("device: BuyItem(bus.ticket1)", run.Log);
			Assert.Equal(5, run.Coins());
			Assert.DoesNotContain("BT_Red", run.Settings().GetProperty("boughtItems").ToString());

			// When the pack arrives the waiting red bus is bought and selected in slot 0: 5 plus
			// the 400-coin pack minus 50 gives 355.
			run.Store("PurchasedNotifiction", "bus.ticket1");
			screen = run.Do("wait 2", "show");
			Assert.Equal(355, run.Coins());
			Assert.Equal("355", GameRun.Value(screen, "coinTotal"));
			Assert.Equal("[[\"BT_Red\"],[]]", run.Settings().GetProperty("selectedItems").ToString());
			Assert.DoesNotContain("btn_BusBuy", GameRun.Tappable(screen));

			// Left from red comes blue, then yellow.
			Assert.Equal("[bus blue]", GameRun.Value(run.Do("tap btn_busArrow_left", "wait 1.5", "show"), "Bus_BT_Blue(Clone)"));
			Assert.Equal("[bus yellow]", GameRun.Value(run.Do("tap btn_busArrow_left", "wait 1.5", "show"), "Bus_BT_Yellow(Clone)"));
		}
	}

	[Fact]
	public void ATuningPartIsBoughtWhenCurrentThenSelectedOnTheBusAndUnselected()
	{
		using (GameRun run = new GameRun(GameRun.Seeded("{\"coinQty\":100}")))
		{
			// The first tap only makes the lamp current and shows its price of 40; tapping another
			// part afterwards changes nothing.
			string screen = run.Do("tap SI_lamp", "wait 2", "show");
			Assert.Equal("40", GameRun.Value(screen, "thingPrice"));
			Assert.Equal("[buy]", GameRun.Value(screen, "thingBuy"));

			run.Do("tap SI_flasher", "wait 1");
			Assert.Equal(100, run.Coins());

			// Tapping the current lamp again buys it (100 to 60) but leaves it off the bus; the
			// next tap selects it, and the one after unselects it without charging.
			screen = run.Do("tap SI_lamp", "wait 1", "show");
			Assert.Equal(60, run.Coins());
			Assert.Equal("60", GameRun.Value(screen, "coinTotal"));
			Assert.Null(GameRun.Value(screen, "thingBuy"));
			Assert.Null(GameRun.Value(screen, "SI_lamp"));

			screen = run.Do("tap SI_lamp", "wait 1", "show");
			Assert.Equal("[lamp]", GameRun.Value(screen, "SI_lamp"));
			Assert.Equal("[selected]", GameRun.Value(screen, "thingSelected"));
			Assert.Contains("SI_lamp", run.Settings().GetProperty("selectedItems").ToString());

			screen = run.Do("tap SI_lamp", "wait 1", "show");
			Assert.Null(GameRun.Value(screen, "SI_lamp"));
			Assert.Equal(60, run.Coins());
		}
	}

	[Fact]
	public void ATuningPartShortOfCoinsStartsTheCoinPackPurchase()
	{
		using (GameRun run = new GameRun())
		{
			// The second tap on the 40-coin lamp, with only 5 coins, starts the coin pack
			// purchase.
			run.Do("tap SI_lamp", "wait 2", "tap SI_lamp", "wait 1");
			Assert.Contains("device: BuyItem(bus.ticket1)", run.Log);
			Assert.Equal(5, run.Coins());
			Assert.DoesNotContain("SI_lamp", run.Settings().GetProperty("boughtItems").ToString());
		}
	}

	[Fact]
	public void TheSelectedSoftWheelShowsInTheGame()
	{
		// The soft wheel is seeded as bought and selected in slot 0.
		string settings = "{\"boughtItems\":[{\"Key\":\"SI_rotation_soft\",\"Value\":1}],\"selectedItems\":[[\"SI_rotation_soft\"],[]]}";
		using (GameRun run = new GameRun(GameRun.Seeded(settings)))
		{
			Assert.Equal("[rotation soft]", GameRun.Value(run.Do("tap button_start", "wait 2", "tap level1", "wait 2", "show"), "wheel"));
		}
	}

	[Fact]
	public void TheBuyCoinsDialogGoesToTheStoreAndTheStoreNotificationsAddCoins()
	{
		using (GameRun run = new GameRun())
		{
			string screen = run.Do("tap btnBuyMore", "wait 1", "show");
			Assert.Equal("5", GameRun.Value(screen, "buyCoinsTotal"));

			// Each dialog button only logs a device call; the coins don't change until a
			// notification arrives.
			run.Do("tap btn_ticket2", "tap btn_restore", "tap btn_freecoins", "wait 1");
			Assert.Contains("device: BuyItem(bus.ticket2)", run.Log);
			Assert.Contains("device: RestorePurchase()", run.Log);
			Assert.Contains("device: TapJoyShowMarketplace()", run.Log);
			Assert.Equal(5, run.Coins());

			// The bus.ticket1 pack adds 400 (5 to 405) and closes the dialog; the TapJoy
			// notification of 25 is counted at once, with no wait, reaching 430.
			run.Store("PurchasedNotifiction", "bus.ticket1");
			screen = run.Do("wait 1", "show");
			Assert.Equal(405, run.Coins());
			Assert.Equal("405", GameRun.Value(screen, "coinTotal"));
			Assert.Null(GameRun.Value(screen, "buyCoinsTotal"));

			run.Store("TapJoyPointNotification", "25");
			Assert.Equal(430, run.Coins());
			screen = run.Do("tap btnBuyMore", "wait 1", "show");
			Assert.Equal("430", GameRun.Value(screen, "buyCoinsTotal"));
			Assert.Null(GameRun.Value(run.Do("tap btn_back", "wait 1", "show"), "buyCoinsTotal"));
		}
	}
}

/*
 * Plays road situations on entered levels and checks crash fines, the cop, the cars and the
 * traffic light, oil skids, passengers on coin levels and the map zoom. Each test enters a level
 * with LevelTests.Enter, then runs one of the steering scripts or its own press and wait steps,
 * reading the screen text and live component fields through GameRun.Read. Levels1To5 seeds the
 * first five indexes as opened, so levels 3, 4 and 5 can be entered directly.
 */
using System.Linq;
using Xunit;

public class RoadTests
{
	const string Levels1To5 = "\"openedLevels\":[0,1,2,3,4]";

	/// <summary>
	/// Past the Ready overlay, gas and the wheel turned left: the bus runs over the cone into the
	/// top border, and the gas is let go.
	/// </summary>
	static readonly string[] SteerLeftIntoTheBorder = { "wait 2", "press btnGas", "wait 1", "press wheel", "move wheel -40 0", "release wheel", "wait 2", "release btnGas" };

	/// <summary>
	/// Past the Ready overlay, gas and the wheel turned a little left: the bus runs into the car.
	/// </summary>
	static readonly string[] SteerIntoTheCar = { "wait 2", "press btnGas", "wait 1.5", "press wheel", "move wheel -12 0", "release wheel", "wait 3", "release btnGas" };

	/// <summary>
	/// Reads the bus Transform's eulerAngles through reflection and returns its z field in degrees;
	/// values near 0 and values near 360 both mean almost straight ahead.
	/// </summary>
	static float Heading(GameRun run)
	{
		object angles = run.Read("bus", "Transform", "eulerAngles");
		return (float)angles.GetType().GetField("z").GetValue(angles);
	}

	[Fact]
	public void ACrashCallsTheCopWhoHoldsTheBusAndTakesTheFine()
	{
		// With ten coins on level 4, the crash brings the cop, who holds the bus kinematic; a few
		// seconds later he is gone, the fine has taken one coin (10 to 9), and the level goes on.
		using (GameRun run = new GameRun(GameRun.Seeded("{\"coinQty\":10," + Levels1To5 + "}")))
		{
			run.Do(LevelTests.Enter(4));
			run.Do(SteerLeftIntoTheBorder);
			string screen = run.Do("wait 1.5", "show");
			Assert.Equal("[cop]", GameRun.Value(screen, "Cop(Clone)"));
			Assert.True((bool)run.Read("bus", "Rigidbody", "isKinematic"));

			screen = run.Do("wait 3", "show");
			Assert.Equal("9", GameRun.Value(screen, "coins"));
			Assert.Null(GameRun.Value(screen, "Cop(Clone)"));
			Assert.False((bool)run.Read("bus", "Rigidbody", "isKinematic"));
			Assert.Null(GameRun.Value(screen, "menuTitle"));
		}
	}

	[Fact]
	public void TheFirstLevelsChargeNothingForACrash()
	{
		// Level 3 gets the same crash, but no cop comes and all ten coins stay.
		using (GameRun run = new GameRun(GameRun.Seeded("{\"coinQty\":10," + Levels1To5 + "}")))
		{
			run.Do(LevelTests.Enter(3));
			run.Do(SteerLeftIntoTheBorder);
			string screen = run.Do("wait 5", "show");
			Assert.Null(GameRun.Value(screen, "Cop(Clone)"));
			Assert.Equal(10, run.Coins());
		}
	}

	[Fact]
	public void AFineLargerThanTheCoinsFailsTheLevel()
	{
		// On level 5 with zero coins the crash fine can't be paid, so the level fails.
		using (GameRun run = new GameRun(GameRun.Seeded("{\"coinQty\":0," + Levels1To5 + "}")))
		{
			run.Do(LevelTests.Enter(5));
			run.Do(SteerLeftIntoTheBorder);
			Assert.Equal("Level failed", GameRun.Value(run.Do("wait 4", "show"), "menuTitle"));
		}
	}

	[Fact]
	public void ACrashedCarIsFinedOnceThoughTheBusHitsItAgain()
	{
		using (GameRun run = new GameRun(GameRun.Seeded("{\"coinQty\":10," + Levels1To5 + "}")))
		{
			// Running into the car costs 2 coins (10 to 8); backing off with the brake and driving
			// into it again leaves the coins at 8.
			run.Do(LevelTests.Enter(4));
			run.Do(SteerIntoTheCar);
			Assert.Equal("8", GameRun.Value(run.Do("wait 5", "show"), "coins"));

			run.Do("press btnBrake", "wait 1.5", "release btnBrake", "press btnGas", "wait 3", "release btnGas");
			Assert.Equal("8", GameRun.Value(run.Do("wait 5", "show"), "coins"));
		}
	}

	[Fact]
	public void AnUpAndDownDragLeavesTheWheelStraight()
	{
		using (GameRun run = new GameRun())
		{
			run.Do(LevelTests.Enter(1));
			// A purely vertical drag of -40 doesn't turn the wheel, so the heading stays within
			// one degree of straight on either side of the 0/360 wrap.
			run.Do("wait 2", "press btnGas", "wait 0.5", "press wheel", "move wheel 0 -40", "release wheel", "wait 1");
			float heading = Heading(run);
			Assert.True(heading < 1 || heading > 359);
		}
	}

	[Fact]
	public void OilMakesTheBusSkidOffItsHeading()
	{
		using (GameRun run = new GameRun())
		{
			run.Do(LevelTests.Enter(1));
			// Turning with a drag of 25 first leaves the heading just below 360; three quarters of
			// a second later it has swung round into 20 to 90 degrees.
			run.Do("wait 2", "press btnGas", "wait 0.5", "press wheel", "move wheel 25 0", "release wheel", "wait 1.25");
			Assert.InRange(Heading(run), 340, 360);
			run.Do("wait 0.75");
			Assert.InRange(Heading(run), 20, 90);
		}
	}

	[Fact]
	public void TheCarInTheTrafficLightWaitsForGreenAndGoesOn()
	{
		using (GameRun run = new GameRun())
		{
			run.Do(LevelTests.Enter(1));
			run.Do("wait 2");
			// lightCar holds a curTraficLight reference while it waits at the light; once the
			// light has changed, the car drops the reference, which shows it has driven on.
			Assert.NotNull(run.Read("lightCar", "Car", "curTraficLight"));
			run.Do("wait 10");
			Assert.False((bool)run.Read("trafficLight", "TraficLight", "isGreenAlongX"));
			run.Do("wait 3");
			Assert.Null(run.Read("lightCar", "Car", "curTraficLight"));
		}
	}

	[Fact]
	public void PassengersBoardAtOneStopAndPayByMoodAtTheirOwnWhichCompletesTheCoinLevel()
	{
		// Index 15 is seeded as open so that level16 can be entered.
		using (GameRun run = new GameRun(GameRun.Seeded("{\"coinQty\":10,\"openedLevels\":[0,15]}")))
		{
			run.Do(LevelTests.Enter(16));
			string screen = run.Do("wait 6", "show");
			// coinsLeft counts the coins the level still needs; level 16 starts at 1.
			Assert.Equal("1", GameRun.Value(screen, "coinsLeft"));

			// The first stop boards a rider bound for stop 2, shown with the portrait1 face.
			screen = run.Do("press btnGas", "wait 6.5", "release btnGas", "wait 8", "show");
			Assert.Contains("BusPassenger", screen);
			Assert.Equal("2", GameRun.Value(screen, "toStop"));
			Assert.Equal("[boy portrait1]", GameRun.Value(screen, "man"));

			// The shorter 4.8-second drive reaches that rider's stop.
			screen = run.Do("press btnGas", "wait 4.8", "release btnGas", "wait 6", "show");
			// 2 from the happy passenger, then 3 for the stars
			Assert.Equal(15, run.Coins());
			// Paying 2 against the 1 still needed leaves coinsLeft at 0, not -1, and completes the
			// level.
			Assert.Equal("0", GameRun.Value(screen, "coinsLeft"));
			Assert.Equal("Level complete", GameRun.Value(screen, "menuTitle"));
		}
	}

	[Theory]
	[InlineData(18, 30)]
	[InlineData(19, 50)]
	public void ACoinLevelsGoalStartsAfreshOnRetry(int level, int goal)
	{
		// Opens the tested level by its zero-based index, level - 1.
		using (GameRun run = new GameRun(GameRun.Seeded("{\"coinQty\":10,\"openedLevels\":[0," + (level - 1) + "]}")))
		{
			run.Do(LevelTests.Enter(level));
			run.Do(SteerIntoTheCar);
			// Hitting the car adds 2 to the coin goal (30 becomes 32 on level 18); retry sets it
			// back to the plain goal.
			Assert.Equal((goal + 2).ToString(), GameRun.Value(run.Do("wait 5", "show"), "coinsLeft"));

			string screen = run.Do("tap btnPause", "wait 1", "tap btnRetry", "wait 2", "show");
			Assert.Equal(goal.ToString(), GameRun.Value(screen, "coinsLeft"));
		}
	}

	/// <summary>
	/// Counts the riders on board by their toStop lines in the show text, one line per rider.
	/// </summary>
	static int Riders(string screen)
	{
		return screen.Split('\n').Count(l => l.StartsWith("toStop: "));
	}

	[Fact]
	public void RidersMoodsSinkWithTimeAndSadderRidersPayLess()
	{
		using (GameRun run = new GameRun(GameRun.Seeded("{\"coinQty\":10,\"openedLevels\":[0,16]}")))
		{
			run.Do(LevelTests.Enter(17));
			run.Do("wait 4", "press btnGas", "wait 6.5", "release btnGas", "wait 8");
			// After 100 seconds aboard, the portrait has changed from portrait1 to the plain
			// portrait.
			string screen = run.Do("wait 100", "show");
			Assert.Equal("[boy portrait]", GameRun.Value(screen, "man"));
			int riders = Riders(screen);

			screen = run.Do("press btnGas", "wait 4.8", "release btnGas", "wait 6", "press btnGas", "wait 1", "release btnGas", "wait 1", "show");
			// Delivered riders are the ones whose toStop lines have vanished; the pay lies between
			// 1 and one less than 2 per rider, so at least one rider paid less, and the level's
			// goal of 15 drops by exactly what was paid.
			int delivered = riders - Riders(screen);
			int paid = int.Parse(GameRun.Value(screen, "coins")) - 10;
			Assert.True(delivered > 0);
			Assert.InRange(paid, 1, 2 * delivered - 1);
			Assert.Equal((15 - paid).ToString(), GameRun.Value(screen, "coinsLeft"));
		}
	}

	[Fact]
	public void TheMapZoomsOutWithoutTheGameButtonsAndZoomsBackIn()
	{
		using (GameRun run = new GameRun())
		{
			run.Do(LevelTests.Enter(1));
			// The map view uses an orthographic size of 300 and hides the driving buttons; zooming
			// back in restores 100 and the buttons, and by then the timer has moved on.
			string screen = run.Do("wait 2", "tap btnMap", "wait 2", "show");
			Assert.Contains("buttonZoomOut", GameRun.Tappable(screen));
			Assert.DoesNotContain("btnGas", GameRun.Tappable(screen));
			Assert.Equal(300f, (float)run.Read("Main Camera", "Camera", "orthographicSize"));
			string timer = GameRun.Value(screen, "timer");

			screen = run.Do("tap buttonZoomOut", "wait 3", "show");
			Assert.Contains("btnGas", GameRun.Tappable(screen));
			Assert.DoesNotContain("buttonZoomOut", GameRun.Tappable(screen));
			Assert.Equal(100f, (float)run.Read("Main Camera", "Camera", "orthographicSize"));
			Assert.NotEqual(timer, GameRun.Value(screen, "timer"));
		}
	}
}

/*
 * Tests the car-select menu by loading the scene, advancing simulated time, tapping named objects
 * and reading back the shared GameManager.me state and on-screen texts. Each test starts from a
 * fresh scene with 1000 cash on page 0.
 */
using UnityEngine;
using Xunit;

public class MenuTests {
	/// <summary>
	/// Runs 0.6 seconds so start-up has drawn the cash and bars before any assertion.
	/// </summary>
	static GameManager Menu() {
		Scenes.CarSelect();
		Program.Run(0.6f);
		return GameManager.me;
	}

	[Fact]
	public void StartShowsTheCurrentCarsUpgradesAndCash() {
		var game = Menu();
		Assert.Equal(new[] { 1, 0, 2, 0 }, System.Array.ConvertAll(game.stuff, s => s.level));
		Assert.Equal("1000", Program.Text("cash"));
		Assert.Equal("III", Program.Text("info0"));
		Assert.Equal("IIII", Program.Text("info2"));
	}

	[Fact]
	public void UpgradeTapPaysRaisesTheLevelAndRedrawsTheBars() {
		var game = Menu();
		// Upgrading slot 0 costs 200 here: cash goes 1000 to 800 and the bar grows from III to
		// IIII.
		Program.Tap("0");
		Assert.Equal(800, game.money);
		Assert.Equal("IIII", Program.Text("info0"));
		Assert.Equal("800$", Program.Text("cash"));
		Assert.Equal(2, game.car[0].atk);
	}

	[Fact]
	public void UpgradeIsRefusedWithoutMoneyAndAtLevelEightButCashIsRewritten() {
		var game = Menu();
		game.money = 50;
		Program.Tap("1");
		Assert.Equal(0, game.stuff[1].level);
		Assert.Equal("50$", Program.Text("cash"));
		game.money = 10000;
		// With level 8 and ample cash, the tap changes neither money nor bars.
		game.stuff[2].level = 8;
		Program.Tap("2");
		Assert.Equal(10000, game.money);
		Assert.Equal("IIII", Program.Text("info2"));
		Assert.Equal(8, game.car[0].level);
	}

	[Fact]
	public void PageTapSpinsTheMenuAndRefusesTapsUntilTheSpinEnds() {
		var game = Menu();
		var menu = GameObject.Find("Menu").GetComponent<menuboost>();
		Program.Tap("droite");
		// This tap comes during the spin, so money stays 1000.
		Program.Tap("0");
		Assert.Equal(1, menu.page);
		Assert.Equal(1000, game.money);
		// At 0.75 seconds the menu is mid-turn, facing about -0.38 on x.
		Program.Run(0.75f);
		Assert.Equal(-0.38f, GameObject.Find("select_menu").transform.forward.x, 0.05f);
		Program.Run(0.8f);
		Assert.Equal(0, GameObject.Find("select_menu").transform.forward.x, 3);
		Program.Tap("gauche");
		Assert.Equal(0, menu.page);
	}

	[Fact]
	public void BuyInCarSelectOwnsTheCarOfThePage() {
		var game = Menu();
		Program.Tap("droite");
		// Waits past the spin so the buy is accepted, costing 400.
		Program.Run(1.6f);
		Program.Tap("buy");
		Assert.True(game.car[1].igot);
		Assert.Equal(600, game.money);
	}

	[Fact]
	public void BuyElsewherePaysTheLevelPriceAndOwnsNoCar() {
		var game = Menu();
		GameObject.Find("Menu").GetComponent<menuboost>().page = 1;
		Application.LoadLevel("Levels");
		// Outside car select, buying on page 1 costs 250 and owns no car.
		Program.Tap("buy");
		Assert.False(game.car[1].igot);
		Assert.Equal(750, game.money);
	}

	[Fact]
	public void ReadyTapShowsLoadingAndLoadsTheLevel() {
		Menu();
		Program.Tap("readybt");
		Assert.Equal("Loading", Program.Text("txt"));
		Assert.Equal("Level", Application.loadedLevelName);
	}
}

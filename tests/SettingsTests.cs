using System.IO;
using UnityEngine;
using Xunit;

public class SettingsTests
{
	static Settings Fresh()
	{
		PlayerPrefs.filePath = Path.Combine(Directory.CreateTempSubdirectory("prefs").FullName, "game.prefs.json");
		Settings._curSettings = null;
		return Settings.GetInstance();
	}

	[Fact]
	public void SavedSettingsComeBackWithCoinsPurchasesSelectionsAndLevels()
	{
		Settings saved = Fresh();
		saved.AddCoin(37);
		saved.SetShopItem("SI_lamp", 1);
		saved.SelectItem(0, "SI_lamp");
		saved.SelectItem(1, "BT_Red");
		saved.OpenLevel(0, true);
		saved.OpenLevel(1);
		saved.PassLevel(0);
		saved.isMusicOn = false;
		saved.Save();

		PlayerPrefs.filePath = PlayerPrefs.filePath;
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
}

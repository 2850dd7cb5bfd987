using UnityEngine;

/// <summary>
/// Level select screen: shows each level's title and lock, starts an open level, buys a locked level
/// whose previous level is open, and goes back to the main menu. Taps on the list come from the
/// Scroller as OnItemTap.
/// </summary>
public class LevelSelectController : MonoBehaviour
{
	public GameObject[] levelItems;
	public exSpriteFont[] levelTitles;
	public GameObject[] levelLocks;
	public Scroller curScroller;

	void Start()
	{
		GlobalNavigationController.getInstance().SceneLoaded(GlobalNavigationController.NAV_TYPE.NT_LEVELSELECT);
		UpdateLevels();
		curScroller.UpdateObjects();
	}

	void Update()
	{
		GameObject tarObj;
		switch (TouchController.hitTestGameObjectNameTap(out tarObj))
		{
			case "btn_menu":
				TouchController.getInstance().ProcessUsefulTap();
				SoundController.getInstance().clickSounds.Play();
				GlobalNavigationController.getInstance().LoadScene(GlobalNavigationController.NAV_TYPE.NT_MAINMENU);
				break;
		}
	}

	void UpdateLevels()
	{
		LevelBase[] levels = LevelController.GetLevelList();
		for (int i = 0; i < levels.Length; i++)
		{
			levelTitles[i].text = levels[i].GetLevelDescr(LevelBase.LVL_DESCRIPTION_TYPES.LDT_TITLE);
			levelLocks[i].SetActiveRecursively(!Settings.GetInstance().isLevelOpen(levels[i].levelID));
		}
	}

	/// <summary>
	/// A locked level is bought for its levelOpenPrice only when the one before it is open; short of
	/// coins, BuyItem shows the buy-more dialog.
	/// </summary>
	void OnItemTap(Vector2 tarPosition)
	{
		GameObject hittedItem = null;
		TouchController.hitTestGameObjectName(tarPosition, out hittedItem);
		int levelIndex = System.Array.IndexOf(levelItems, hittedItem);
		if (levelIndex < 0) return;

		SoundController.getInstance().clickSounds.Play();
		LevelBase tarLevel = LevelController.GetLevelList()[levelIndex];
		Settings curSettings = Settings.GetInstance();
		if (curSettings.isLevelOpen(tarLevel.levelID))
		{
			GlobalNavigationController.getInstance().LoadScene(GlobalNavigationController.NAV_TYPE.NT_GAME, tarLevel.levelSceneName);
		}
		else if (curSettings.isLevelOpen(tarLevel.levelID - 1) && curSettings.BuyItem(tarLevel.levelSceneName, tarLevel.levelOpenPrice, false))
		{
			curSettings.OpenLevel(tarLevel.levelID);
			curSettings.Save();
			UpdateLevels();
		}
	}
}

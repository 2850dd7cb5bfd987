using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The bus: its type and shop name, the showroom model, the tuning parts it shows and its door
/// sounds.
/// </summary>
public class HeroBus : HeroBase
{
	public enum BUS_TYPE
	{
		BT_Blue,
		BT_Red,
		BT_Green,
		BT_Yellow
	};

	/// <summary>
	/// Every bus type with its shop and save name, the member's own name, as STORE_ITEMSToString
	/// gives for tuning items.
	/// </summary>
	public static Dictionary<BUS_TYPE, string> BUS_TYPEStr = new Dictionary<BUS_TYPE, string>()
	{
		{ BUS_TYPE.BT_Blue, "BT_Blue" },
		{ BUS_TYPE.BT_Red, "BT_Red" },
		{ BUS_TYPE.BT_Green, "BT_Green" },
		{ BUS_TYPE.BT_Yellow, "BT_Yellow" }
	};

	public BUS_TYPE curBUS_TYPE = BUS_TYPE.BT_Blue;
	public AudioClip openDoorAudio;
	public AudioClip closeDoorAudio;

	private bool isDoorOpen = false;

	public static string BUS_TYPEToString(BUS_TYPE tarBUS_TYPE)
	{
		return BUS_TYPEStr[tarBUS_TYPE];
	}

	// The showroom arrows wrap round at both ends.
	public static BUS_TYPE nextBUS_TYPE(BUS_TYPE tarBUS_TYPE)
	{
		return (BUS_TYPE)(((int)tarBUS_TYPE + 1) % BUS_TYPEStr.Count);
	}

	public static BUS_TYPE prevBUS_TYPE(BUS_TYPE tarBUS_TYPE)
	{
		return (BUS_TYPE)(((int)tarBUS_TYPE + BUS_TYPEStr.Count - 1) % BUS_TYPEStr.Count);
	}

	void Awake()
	{
		curHeroBusConfig = HeroBusConfig.getConfig(curBUS_TYPE);
	}

	void Start()
	{
		UpdateDecorItems();
	}

	/// <summary>
	/// Makes this copy a showroom model that never drives; a flag, because activating a cached
	/// object enables its behaviours again.
	/// </summary>
	public void MakeStatic()
	{
		isStatic = true;
	}

	/// <summary>
	/// Shows each tuning part (a child named by its item) that is owned and selected in slot 0.
	/// </summary>
	public void UpdateDecorItems()
	{
		foreach (StoreSectionController.STORE_ITEMS item in System.Enum.GetValues(typeof(StoreSectionController.STORE_ITEMS)))
		{
			string itemName = StoreSectionController.STORE_ITEMSToString(item);
			Transform decorItem = transform.FindChild(itemName);
			if (decorItem != null)
			{
				decorItem.gameObject.SetActiveRecursively(Settings.GetInstance().GetShopItem(itemName) != 0 && Settings.GetInstance().isItemSelected(0, itemName));
			}
		}
	}

	// Called on every step inside a stop, so each plays only when the doors change.
	public void OpenDoorSound()
	{
		if (isDoorOpen) return;
		isDoorOpen = true;
		SoundController.Play(openDoorAudio);
	}

	public void CloseDoorSound()
	{
		if (!isDoorOpen) return;
		isDoorOpen = false;
		SoundController.Play(closeDoorAudio);
	}
}

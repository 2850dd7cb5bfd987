/*
 * Runs the main-menu bus picker. Start caches one static copy of each bus prefab under busAnim and
 * picks the first bus type marked selected in Settings, falling back to blue. Switching is a timed
 * chain: ShowBus plays the hide clip and schedules SetBusType after it, SetBusType swaps the
 * visible cached bus and schedules UpdateButtons after the show clip, and UpdateButtons reopens
 * isBusChanged. Buying goes through Settings, with one retry when a purchase notification arrives.
 */
using UnityEngine;

public class BusHolderController : MonoBehaviour {
	
	public GameObject busAnim;
	public GameObject[] busPrefab;
	GameObject curHeroBus;
	public HeroBus.BUS_TYPE curBUS_TYPE = HeroBus.BUS_TYPE.BT_Blue;
	
	public GameObject busBuyBtn;

	/// <summary>
	/// Gate for ShowBus: it is false from the start of a switch until UpdateButtons runs, so arrow
	/// taps during the animations are ignored.
	/// </summary>
	public bool isBusChanged = true;

	public BusFeaturesController busFeaturesHolder;
	public exSpriteFont busPrice;
	// Use this for initialization

	void Start () {
		foreach(GameObject bus in busPrefab)
		{
			ObjectsCache.getInstance().AddToCache(bus, bus.name, 1, busAnim.transform, CacheInfo.CACHE_GROUP.CG_SCENE);
			GameObject holder = ObjectsCache.getInstance().GetObject(bus.name);
			HeroBus curBus = holder.GetComponent<HeroBus>(); 
			curBus.MakeStatic();
			curBus.transform.localPosition = Vector3.zero;
			curBus.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			curBus.transform.localRotation = Quaternion.identity;
		}
		
		// choose current bus
		curBUS_TYPE = HeroBus.BUS_TYPE.BT_Blue;
		// Stops at the first selected type in the key order of BUS_TYPEStr; if none is selected,
		// the blue default stays.
		foreach(HeroBus.BUS_TYPE item in HeroBus.BUS_TYPEStr.Keys)
		{
			string itemName = HeroBus.BUS_TYPEToString(item);
			if(Settings.GetInstance().isItemSelected(0, itemName))
			{
				curBUS_TYPE = item;
				break;
			}
		}
		
		SetBusType();
		busAnim.animation.Play("MM_BusAnim_Show");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void BuyBus()
	{
		HeroBusConfigItem config = HeroBusConfig.getConfig(curBUS_TYPE);
		string itemName = HeroBus.BUS_TYPEToString(curBUS_TYPE);
		// Only an unowned bus (shop count 0) can be bought; a failed purchase sets isNeedToBuy so
		// that OnPurchasedNotifictionSecond retries it.
		if(Settings.GetInstance().GetShopItem(itemName) == 0)
		{
			if(Settings.GetInstance().BuyItem(itemName, config.price, true))
			{
				busBuyBtn.animation.Play("MM_BusBuyButton_Hide");
				SetBusType();
				MainMenu.getInstance().CointTotalUpdate();
			}
			else
			{
				isNeedToBuy = true;
			}
			
		}
	}
	
	
	bool isNeedToBuy = false;
	private void OnPurchasedNotifictionSecond(string prodID)
    {
		if(isNeedToBuy)
		{
			HeroBusConfigItem config = HeroBusConfig.getConfig(curBUS_TYPE);
			string itemName = HeroBus.BUS_TYPEToString(curBUS_TYPE);
			
			
			if(Settings.GetInstance().BuyItem(itemName, config.price, false))
			{
				busBuyBtn.animation.Play("MM_BusBuyButton_Hide");
				SetBusType();
				MainMenu.getInstance().CointTotalUpdate();
			}
		}
		
		// Cleared on every notification, so at most one retry follows a failed BuyBus.
		isNeedToBuy = false;
		
    }
	
	public void NextBus()
	{
		ShowBus(HeroBus.nextBUS_TYPE(curBUS_TYPE));
	}
	
	public void PrevBus()
	{
		ShowBus(HeroBus.prevBUS_TYPE(curBUS_TYPE));
	}
	
	public void ShowBus(HeroBus.BUS_TYPE tarBUS_TYPE)
	{
		if(!isBusChanged)
			return;
		
		isBusChanged = false;		
		
		// hide animation 
		busAnim.animation.Play("MM_BusAnim_Hide");
		
		string curItemName = HeroBus.BUS_TYPEToString(curBUS_TYPE);
		
		// The buy button is showing only for an unowned bus, so it is hidden only in that case.
		if(Settings.GetInstance().GetShopItem(curItemName) == 0)
		{
			busBuyBtn.animation.Play("MM_BusBuyButton_Hide");
		}
		curBUS_TYPE = tarBUS_TYPE;
		
		// curBUS_TYPE already holds the target here, so the delayed SetBusType loads the new bus
		// once the hide clip's length has passed.
		Invoke("SetBusType", busAnim.animation["MM_BusAnim_Hide"].length);
		
		busFeaturesHolder.HideFeatures();
		
	}
	
	public void SetBusType()
	{
		GameObject curBusPrefab = null;
		foreach(GameObject bus in busPrefab)
		{
			// Matches by the HeroBus component's type rather than by array index; if no prefab
			// matches, the current bus stays but the show animation still plays.
			if(bus.GetComponent<HeroBus>().curBUS_TYPE == curBUS_TYPE)
			{
				curBusPrefab = bus;
				break;
			}
		}
		if(curBusPrefab != null)
		{
			// cache cur bus
			if(curHeroBus != null)
			{
				ObjectsCache.DeactivateObject(curHeroBus);
			}
			
			
			// create new bus
			GameObject holder = ObjectsCache.getInstance().GetObject(curBusPrefab.name);
			ObjectsCache.ActivateObject(holder, Vector3.zero);
			holder.transform.localPosition = Vector3.zero;
			curHeroBus = holder;
			
			OnItemUpdate();
			string curItemName = HeroBus.BUS_TYPEToString(curBUS_TYPE);
			// Only an owned bus becomes the saved selection; every listed type is unselected first
			// so only this one stays selected, then the choice is saved.
			if(Settings.GetInstance().GetShopItem(curItemName) != 0)
			{
				foreach(HeroBus.BUS_TYPE item in HeroBus.BUS_TYPEStr.Keys)
				{
					Settings.GetInstance().UnSelectItem(0, HeroBus.BUS_TYPEStr[item]);
				}
				Settings.GetInstance().SelectItem(0, curItemName);
				Settings.GetInstance().Save();
			}
		}
		
		busAnim.animation.Play("MM_BusAnim_Show");
		
		Invoke("UpdateButtons", busAnim.animation["MM_BusAnim_Show"].length);
	}
	
	void UpdateButtons()
	{
		string curItemName = HeroBus.BUS_TYPEToString(curBUS_TYPE);
		busPrice.text = HeroBusConfig.getConfig(curBUS_TYPE).price.ToString();
		if(Settings.GetInstance().GetShopItem(curItemName) == 0)
		{
			busBuyBtn.animation.Play("MM_BusBuyButton_Show");
		}
		
		busFeaturesHolder.ShowFeatures(curBUS_TYPE);
		
		isBusChanged = true;
	}
	
	public void OnItemUpdate()
	{
		HeroBus heroBus = curHeroBus.GetComponent<HeroBus>();
		heroBus.UpdateDecorItems();
	}
}

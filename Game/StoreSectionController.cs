/*
 * Holds the store's item list and turns each item into and back from its text name, which is the
 * key the other store code passes to Settings. Bus browsing and item updates are forwarded to
 * busHolder, and Awake resets Settings to its defaults before this component's Start runs.
 */
using System.Xml.Serialization;
using UnityEngine;

public class StoreSectionController : MonoBehaviour{
	public enum STORE_ITEMS{
		SI_none,
		SI_flasher,
		SI_lamp,
		SI_rotation_soft,
		SI_speakers,
		SI_spoiler,
		SI_twirl,
        SI_aerography
	};
	
	public BusHolderController busHolder;
	
	public TuningThingsController curTuningThingsController;
	
	/// <summary>
	/// Returns the member's own name, so SI_lamp gives "SI_lamp"; SI_none and any unlisted value
	/// fall through to an empty string.
	/// </summary>
	public static string STORE_ITEMSToString(STORE_ITEMS tarSTORE_ITEMS){
		switch(tarSTORE_ITEMS){
			case STORE_ITEMS.SI_flasher: return "SI_flasher";
			case STORE_ITEMS.SI_lamp: return "SI_lamp";
			case STORE_ITEMS.SI_rotation_soft: return "SI_rotation_soft";
			case STORE_ITEMS.SI_speakers: return "SI_speakers";
			case STORE_ITEMS.SI_spoiler: return "SI_spoiler";
			case STORE_ITEMS.SI_twirl: return "SI_twirl";
            case STORE_ITEMS.SI_aerography: return "SI_aerography";
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Undoes STORE_ITEMSToString. The match is exact and case-sensitive, so "si_lamp" or any
	/// unknown text yields SI_none.
	/// </summary>
	public static STORE_ITEMS StringToSTORE_ITEMS(string tarString){
		switch (tarString){
			case "SI_flasher": return STORE_ITEMS.SI_flasher;
			case "SI_lamp": return STORE_ITEMS.SI_lamp;
			case "SI_rotation_soft": return STORE_ITEMS.SI_rotation_soft;
			case "SI_speakers": return STORE_ITEMS.SI_speakers;
			case "SI_spoiler": return STORE_ITEMS.SI_spoiler;
            case "SI_twirl": return STORE_ITEMS.SI_twirl;
            case "SI_aerography": return STORE_ITEMS.SI_aerography;
        }
        return STORE_ITEMS.SI_none;
    }
    public void BuyBus()
    {
        busHolder.BuyBus();
    
    }
    public void NextBus()
    {
        busHolder.NextBus();    
    }
    public void PrevBus(){
		busHolder.PrevBus();
	}

	void Awake () {
		Settings.SetDefaults();
	}
	
	void Start () {
	
	}
	
	void Update () {
	    
	}
	
	public void OnItemUpdate(){
		busHolder.OnItemUpdate();
	}
}

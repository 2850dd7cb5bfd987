/*
 * Drives the panel that shows buy or select controls for the last chosen store item. ProcessItem
 * records the item, fills the panel from Settings and plays the show animation, while Hide plays
 * the hide animation. isHidden keeps the two animations alternating, so a repeated call in the
 * same state does nothing.
 */
using UnityEngine;

public class ThingsControls : MonoBehaviour
{
    public GameObject buyButton;
    public GameObject selectSign;
    public GameObject selectBG;
    public exSpriteFont itemPrice;
    StoreSectionController.STORE_ITEMS lastSelectedItem;
    bool isHidden = true;


    void Start()
    {

    }

    void Update()
    {

    }

    public void Hide()
    {
        if (isHidden) return;

        isHidden = true;
        animation.Play("MM_ThingsControlHide");
    }

    public void ProcessItem(StoreSectionController.STORE_ITEMS tarItem)
    {
        Debug.Log("Start Controls ProcessItem");

        if (!isHidden) return;

        Debug.Log("Controls ProcessItem");

        lastSelectedItem = tarItem;

        UpdateControls();

        animation.Play("MM_ThingsControlShow");

        isHidden = false;
    }

    /// <summary>
    /// When GetShopItem is above zero, the buy button is hidden and the selection background is
    /// shown, with selectSign following isItemSelected. Otherwise the configured price is shown
    /// next to the buy button, for example 40 for SI_lamp.
    /// </summary>
    public void UpdateControls()
    {

        string curName = StoreSectionController.STORE_ITEMSToString(lastSelectedItem);

        Debug.Log("Selected: " + curName + "; " + Settings.GetInstance().GetShopItem(curName));
        if (Settings.GetInstance().GetShopItem(curName) > 0)
        {
            buyButton.SetActiveRecursively(false);
            selectBG.SetActiveRecursively(true);

            if (!Settings.GetInstance().isItemSelected(0, curName))
            {
                selectSign.SetActiveRecursively(false);
            }
            else
            {
                selectSign.SetActiveRecursively(true);
            }

        }
        else
        {
            ThingConfigItem curConfig = ThingConfig.getConfig(lastSelectedItem);
            itemPrice.text = curConfig.price.ToString();
            buyButton.SetActiveRecursively(true);
            selectSign.SetActiveRecursively(false);
            selectBG.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Goes through ProcessItem, which returns at once while the panel is shown, so this only
    /// refreshes the panel when it is hidden.
    /// </summary>
    public void OnItemUpdate()
    {
        ProcessItem(lastSelectedItem);
    }
}

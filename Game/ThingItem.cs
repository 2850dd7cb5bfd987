/*
 * Handles a tap on one store item. If Settings reports the item as not owned, it is bought at its
 * configured price; if it is owned, its selection is toggled. Every successful change is saved at
 * once. When the first purchase attempt fails, a flag is kept so that a later purchase
 * notification retries BuyItem with the other mode and then refreshes the parent's controls.
 */
using UnityEngine;

public class ThingItem : MonoBehaviour
{
    public StoreSectionController.STORE_ITEMS curSTORE_ITEM;

    private bool isNeedToBuy = false;

    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Returns true when it bought, selected or unselected the item, and false only when the
    /// purchase attempt failed.
    /// </summary>
    public bool TapItem()
    {
        Debug.Log("curSTORE_ITEM: " + curSTORE_ITEM);

        string curName = StoreSectionController.STORE_ITEMSToString(curSTORE_ITEM);

        SoundController.getInstance().clickSounds.Play();

        if (Settings.GetInstance().GetShopItem(curName) == 0)
        {
            ThingConfigItem curConfig = ThingConfig.getConfig(curSTORE_ITEM);

            if (Settings.GetInstance().BuyItem(curName, curConfig.price, true))
            {
                MainMenu.getInstance().CointTotalUpdate();

                Settings.GetInstance().Save();
                return true;

               
            }
            // Marks the failed purchase so that OnPurchasedNotifictionSecond will retry it.
            isNeedToBuy = true;
        }
        else
        {
            if (!Settings.GetInstance().isItemSelected(0, curName))
            {
                Settings.GetInstance().SelectItem(0, curName);

                Settings.GetInstance().Save();
                return true;
            }
            else
            {
                Settings.GetInstance().UnSelectItem(0, curName);

                Settings.GetInstance().Save();
                return true;
            }
        }
        return false;
    }

    void OnPurchasedNotifictionSecond(string prodID)
    {
        if (isNeedToBuy)
        {
            string curName = StoreSectionController.STORE_ITEMSToString(curSTORE_ITEM);
            ThingConfigItem curConfig = ThingConfig.getConfig(curSTORE_ITEM);

            if (Settings.GetInstance().BuyItem(curName, curConfig.price, false))
            {
                MainMenu.getInstance().CointTotalUpdate();

                Settings.GetInstance().Save();
                GameObjectHelper.CallParentMethod(transform, "OnUpdateControls");

            }
        }
        // Cleared in every case, so a single notification uses up the pending retry.
        isNeedToBuy = false;
    }
}

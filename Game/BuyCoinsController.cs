/*
 * Drives the coin shop dialog. Each frame it polls for a tapped object name, consumes the tap and
 * plays the click. It then closes, restores purchases, opens the free-coins marketplace or buys
 * one of four ticket products. Opening plays the show animation and refreshes the coin label;
 * closing plays the hide animation and returns the object to the cache once the animation ends.
 * Point and purchase notifications refresh the label, and a purchase also closes the dialog.
 */
using UnityEngine;

public class BuyCoinsController : MonoBehaviour
{
    public GameObject curAnimation = null;
    public exSpriteFont coinTotal = null;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        GameObject tarObject;
        string curHitTest = TouchController.hitTestGameObjectNameTap(out tarObject);
        switch (curHitTest)
        {
            case "btn_back":
                // Consuming the tap keeps a finger that stays down from firing the same button
                // again on the following frames.
                TouchController.getInstance().ProcessUsefulTap();
                SoundController.getInstance().clickSounds.Play();
                RemoveDialog();
                break;
            case "btn_restore":
                TouchController.getInstance().ProcessUsefulTap();
                SoundController.getInstance().clickSounds.Play();
                ExternalFunctions.RestorePurchase();
                break;
            case "btn_freecoins":
                TouchController.getInstance().ProcessUsefulTap();
                SoundController.getInstance().clickSounds.Play();
                ExternalFunctions.TapJoyShowMarketplace();
                break;
            case "btn_ticket1":
                TouchController.getInstance().ProcessUsefulTap();
                SoundController.getInstance().clickSounds.Play();
                ExternalFunctions.BuyItem("ticket1");
                break;
            case "btn_ticket2":
                TouchController.getInstance().ProcessUsefulTap();
                SoundController.getInstance().clickSounds.Play();
                ExternalFunctions.BuyItem("ticket2");
                break;
            case "btn_ticket3":
                TouchController.getInstance().ProcessUsefulTap();
                SoundController.getInstance().clickSounds.Play();
                ExternalFunctions.BuyItem("ticket3");
                break;
            case "btn_ticket4":
                TouchController.getInstance().ProcessUsefulTap();
                SoundController.getInstance().clickSounds.Play();
                ExternalFunctions.BuyItem("ticket4");
                break;
        }
    }

    public void RemoveDialog()
    {
        curAnimation.animation.Play("BuyCoins_hide");
        // Deactivation waits for the hide clip's length so the animation can finish first.
        Invoke("SelfRemove", curAnimation.animation["BuyCoins_hide"].length);
    }

    void SelfRemove()
    {
        ObjectsCache.DeactivateObject(gameObject);
    }

    void OnReactivate()
    {
        curAnimation.animation.Play("BuyCoins_show");
        CointTotalUpdate();
    }

    public void CointTotalUpdate()
    {
        // Uses GetCoinQty, so in testing mode the label shows 10000.
        coinTotal.text = Settings.GetInstance().GetCoinQty().ToString();
    }


    void OnUpdatePointNotifiction(string pointQty)
    {
        CointTotalUpdate();
    }

    void OnPurchasedNotifiction(string prodID)
    {
        CointTotalUpdate();
        RemoveDialog();
    }

}

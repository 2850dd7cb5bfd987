/*
 * Runs a subscription dialog with four exclusive panels: form, processing, error and thank-you. On
 * reactivation it shows the form prefilled with the user's name and email, plays the show
 * animation, and enables the text fields only once that animation ends. Submitting hides the
 * fields, shows the processing panel and starts the web request coroutine. OnSubscribe then
 * receives a status code and switches panels. Every close goes through RemoveDialog, which hides
 * the fields, animates out, deactivates the object and notifies the parent.
 */
using UnityEngine;

public class SubscriptionController : MonoBehaviour
{

    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    private static SubscriptionController _curSubscriptionController = null;

    public Font curGuiFont = null;
    public Font curGuiFont_Small = null;
    public GameObject curAnimation = null;
    public GameObject curErrorContainer = null;
    public GameObject curFormContainer = null;
    public GameObject curProcessingContainer = null;
    public GameObject curThankYouContainer = null;

    public exSpriteFont curErrorMessage = null;

    private string userName = string.Empty;
    private string email = string.Empty;
    /// <summary>
    /// Gates OnGUI: the text fields are drawn only while this is true.
    /// </summary>
    private bool isEnableField = false;

    public static SubscriptionController getInstance()
    {
        return _curSubscriptionController;
    }

    // init...
    void Awake()
    {
        if (_curSubscriptionController == null) _curSubscriptionController = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        GameObject tarObject = null;
        switch (TouchController.hitTestGameObjectNameTap(out tarObject))
        {
            // All four close buttons share one path.
            case "btnCancel":
            case "btnOk":
            case "btnCancelError":
            case "btnCancelProcessing":
                TouchController.getInstance().ProcessUsefulTap();
                SoundController.getInstance().clickSounds.Play();
                RemoveDialog();
                break;
            case "btnRetry":
                TouchController.getInstance().ProcessUsefulTap();
                SoundController.getInstance().clickSounds.Play();
                // Retry returns to the form with the fields enabled immediately.
                isEnableField = true;
                curErrorContainer.SetActiveRecursively(false);
                curFormContainer.SetActiveRecursively(true);
                curProcessingContainer.SetActiveRecursively(false);
                curThankYouContainer.SetActiveRecursively(false);
                break;
            case "btnSubmit":
                TouchController.getInstance().ProcessUsefulTap();
                SoundController.getInstance().clickSounds.Play();
                isEnableField = false;
                // Cancelling the pending ShowComplete keeps the fields from reappearing over the
                // processing panel if Submit is tapped before the show animation ends.
                CancelInvoke("ShowComplete");
                curErrorContainer.SetActiveRecursively(false);
                curFormContainer.SetActiveRecursively(false);
                curProcessingContainer.SetActiveRecursively(true);
                curThankYouContainer.SetActiveRecursively(false);
                StartCoroutine(ZenlaRiaWebService.Subscribe(userName, email));
                break;
        }
    }

    void OnGUI()
    {
        if (isEnableField)
        {
            // Layout targets an 800-pixel-high screen and scales by height. At 480 pixels the
            // factor is 0.6, fields are 270 wide and the large font stays; below 0.6, for example
            // at 400 pixels, the small font is used.
            float heightFactor = Screen.height / 800f;

            GUIStyle curStyle = new GUIStyle();
            curStyle.font = (heightFactor < 0.6f) ? curGuiFont_Small : curGuiFont;
            curStyle.normal.textColor = Color.white;
            curStyle.border = new RectOffset(0, 0, 0, 0);


            float inputWidth = 450f * heightFactor;
            float inputOffsetNameX = 153f * heightFactor;
            float inputOffsetNameY = 115f * heightFactor;
            float inputOffsetEmailX = 153f * heightFactor;
            float inputOffsetEmailY = 16f * heightFactor;

            // Both areas are placed relative to the screen centre with scaled offsets, while their
            // 50-pixel height is not scaled.
            GUILayout.BeginArea(new Rect(
                Screen.width / 2 - inputOffsetNameX, Screen.height / 2 - inputOffsetNameY, inputWidth, 50
                ));
            userName = GUILayout.TextField(userName, curStyle, GUILayout.Width(inputWidth));
            GUILayout.EndArea();

            GUILayout.BeginArea(new Rect(
                Screen.width / 2 - inputOffsetEmailX, Screen.height / 2 - inputOffsetEmailY, inputWidth, 50
                ));
            email = GUILayout.TextField(email, curStyle, GUILayout.Width(inputWidth));
            GUILayout.EndArea();
        }
    }

    void OnReactivate()
    {
        curErrorContainer.SetActiveRecursively(false);
        curFormContainer.SetActiveRecursively(true);
        curProcessingContainer.SetActiveRecursively(false);
        curThankYouContainer.SetActiveRecursively(false);

        userName = ExternalFunctions.GetUserName();
        email = ExternalFunctions.GetEmail();

        curAnimation.animation.Play("LS_Description_Show");
        Invoke("ShowComplete", curAnimation.animation["LS_Description_Show"].length);
    }

    void ShowComplete()
    {
        isEnableField = true;
    }

    public void RemoveDialog()
    {
        isEnableField = false;
        // Without this cancel, a ShowComplete still queued from opening could re-enable the fields
        // during the hide animation.
        CancelInvoke("ShowComplete");
        curAnimation.animation.Play("LS_Description_Hide");
        Invoke("SelfRemove", curAnimation.animation["LS_Description_Hide"].length);
    }

    void SelfRemove()
    {
        ObjectsCache.DeactivateObject(gameObject);
        // The parent is told only after deactivation, once the hide animation has played.
        GameObjectHelper.CallParentMethod(transform, "OnDialogClose");
    }

    void OnSubscribe(string statusCode)
    {
        curErrorContainer.SetActiveRecursively(false);
        curFormContainer.SetActiveRecursively(false);
        curProcessingContainer.SetActiveRecursively(false);
        curThankYouContainer.SetActiveRecursively(false);

        // Any status other than the four listed leaves all panels hidden.
        switch (statusCode)
        {
            case "UNKNOWN_ERROR":
            case "CONNECTION_ERROR":
                curErrorContainer.SetActiveRecursively(true);
                curErrorMessage.text = "Error! Connection failed. \nPlease, wait a moment and try again.";
                break;
            case "DUPLICATE":
                curErrorContainer.SetActiveRecursively(true);
                curErrorMessage.text = "You is already registered in the system on that device \nand you're a participant of the lottery & waiting \nfor the results.";
                break;
            case "OK":
                curThankYouContainer.SetActiveRecursively(true);
                break;
        }

        Debug.Log("StatusCode: " + statusCode);
    }
}

/*
 * Runs the code-redeem dialog as four panels: form, processing, error and thank-you. OnReactivate
 * shows the form and plays the show animation. The text field in OnGUI is enabled only after the
 * show animation or on retry. Submit switches to processing and starts the web request with the
 * typed code. OnRedeem then shows either the error or the thank-you panel. The typed code is kept
 * between openings, since nothing resets it.
 */
using UnityEngine;


public class RedeemController : MonoBehaviour {
	private string code = string.Empty;
	/// <summary>
	/// Gates the OnGUI text field; false while animating, processing or closing.
	/// </summary>
	private bool isEnableField;
	
	static RedeemController _curRedeemController = null;
	public static RedeemController getInstance() {
		return _curRedeemController;
	}
	
	// Use this for initialization
	void Awake () {
		if(_curRedeemController == null) {
			_curRedeemController = this;
		}
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		GameObject curGameObject = null;
		string hitTestObjName =TouchController.hitTestGameObjectNameTap(out curGameObject);
		
		switch (hitTestObjName) {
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
				// Retry re-enables the field at once, without replaying the show animation.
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
				curErrorContainer.SetActiveRecursively(false);
				curFormContainer.SetActiveRecursively(false);
				curProcessingContainer.SetActiveRecursively(true);
				curThankYouContainer.SetActiveRecursively(false);
			
				// The reply comes back through OnRedeem, handled below.
				StartCoroutine(ZenlaRiaWebService.Redeem(code));
				break;
				
		}
	}
	
	
	public Font curGuiFont;
	public Font curGuiFont_Small;
	void OnGUI() {
		
		if(isEnableField == true) {
		
			// Scales against an 800-pixel-high screen: at 400 px the factor is 0.5, below 0.6, so
			// the small font is used. The field is 225 wide, placed 76.5 left of centre and 25
			// above it.
			float scaleFactor = (float)Screen.height / 800;
		
			GUIStyle iconStyle = new GUIStyle();
			iconStyle.font =  (scaleFactor < 0.6f) ? curGuiFont_Small : curGuiFont;
			iconStyle.normal.textColor = Color.white;
			iconStyle.border =  new RectOffset(0, 0, 0, 0);
		
			float maxWidth		 = 450 * scaleFactor;
			float widthOffset	 = 153 * scaleFactor;
			float heightOffset   =  50 * scaleFactor;
		
			// The area height stays 50 pixels, unscaled.
			GUILayout.BeginArea (new Rect(Screen.width / 2 - widthOffset, Screen.height / 2 - heightOffset, maxWidth, 50));
			code = GUILayout.TextField(code, iconStyle, GUILayout.Width(maxWidth));
			GUILayout.EndArea();
		}
	}
	
	public GameObject curAnimation;
	public GameObject curErrorContainer;
	public GameObject curFormContainer;
	public GameObject curProcessingContainer;
	public GameObject curThankYouContainer;
	
	public exSpriteFont curErrorMessage;
	public exSpriteFont thanksMessage;

	
	void OnReactivate() {

		curErrorContainer.SetActiveRecursively(false);
		// Every opening starts on the form panel, whatever panel was showing when it closed.
		curFormContainer.SetActiveRecursively(true);
		curProcessingContainer.SetActiveRecursively(false);
		curThankYouContainer.SetActiveRecursively(false);

		curAnimation.animation.Play("LS_Description_Show");
		Invoke("ShowComplete", curAnimation.animation["LS_Description_Show"].length);

	}
	
	void ShowComplete() {
		
		isEnableField = true;
		
	}
	
	public void RemoveDialog() {
		
		// Turned off first so the IMGUI field vanishes during the hide animation.
		isEnableField = false;
		
		curAnimation.animation.Play("LS_Description_Hide");
		Invoke("SelfRemove", curAnimation.animation["LS_Description_Hide"].length);
		
	}

	void SelfRemove() {
		ObjectsCache.DeactivateObject(gameObject);
		GameObjectHelper.CallParentMethod(transform, "OnDialogClose");
	}
	
	void OnRedeem(RedeemRespondModel respond) {
		// The answer is broadcast to every object; only the dialog on screen takes it, or the
		// hidden cached copy would add the prize a second time.
		if(!enabled) return;
		
		// All panels are hidden first; a status not listed below leaves the dialog showing none of
		// them.
		curErrorContainer.SetActiveRecursively(false);
		curFormContainer.SetActiveRecursively(false);
		curProcessingContainer.SetActiveRecursively(false);
		curThankYouContainer.SetActiveRecursively(false);
		
		switch (respond.statusCode) {
			case "ERROR":
			case "UNKNOWN_ERROR":
			case "CONNECTION_ERROR":
				curErrorContainer.SetActiveRecursively(true);
				curErrorMessage.text = "Error! Connection failed. \nPlease, wait a moment and try again.";
				break;
			case "PROMOCODE_ERROR":
				curErrorContainer.SetActiveRecursively(true);
				curErrorMessage.text = "Oops! There is no such code or it has already been used. \nPlease, try with another one.";
				break;
			case "OK":
				
				curThankYouContainer.SetActiveRecursively(true);
				
				// A prize type other than "1" shows the thank-you panel without setting its
				// message or adding coins.
				switch (respond.prizeType)
                {
					case "1":
						
						Settings.GetInstance().AddCoin(respond.qty);
						GameObjectHelper.SendGlobalNotification("OnUpdateCoins", null);

						thanksMessage.text = "Thanks for using the code, " + respond.qty.ToString() + " coins \nhave been added to your game account.";

						break;
				}
				break;
		}
		Debug.Log("StatusCode: " + respond.statusCode);
	}
}

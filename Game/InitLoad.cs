using UnityEngine;

/// <summary>
/// Start of the InitLoad scene, on the cross-scene object: sets up the device bridge, asks the web
/// service for the settings and opens the main menu.
/// </summary>
public class InitLoad : MonoBehaviour
{
	void Start()
	{
		ExternalFunctions.InitConfig();
		StartCoroutine(ZenlaRiaWebService.GetSettings());
		GlobalNavigationController.getInstance().LoadScene(GlobalNavigationController.NAV_TYPE.NT_MAINMENU);
	}
}

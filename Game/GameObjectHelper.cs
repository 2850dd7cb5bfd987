/*
 * Static helpers for scene objects. One builds the relative name path that animation curves use to
 * address a descendant. Others send a SendMessage up the parent chain, to direct children, or to
 * every GameObject found. The last two hide or show an object by changing its local z. All
 * messages use DontRequireReceiver, so objects without the method are skipped silently.
 */
using UnityEngine;

public class GameObjectHelper{
	
	public static string GetGONamePathForAnim(GameObject sourceObject,GameObject curObj)
	{	
		// The comparison is by name, so a descendant that shares the root's name also gets an
		// empty path.
		if (sourceObject.name == curObj.name) return string.Empty;
		string goPath = sourceObject.name; 
		
		// Walks upward, prepending each ancestor's name and leaving out curObj itself. Example:
		// Sprite under Panel under Root, with curObj set to Root, gives "Panel/Sprite". If curObj
		// is not an ancestor, the walk stops at the scene root and includes every ancestor.
		while(sourceObject != curObj && sourceObject.transform.parent != null)
		{
            sourceObject = sourceObject.transform.parent.gameObject;
            if (sourceObject != curObj)
            {
                goPath = sourceObject.name + "/" + goPath;
            }
		}
		return goPath;
	}	
    	
	
	/// <summary>
	/// вызвать рекурсивно методы у родительских gameObject, от указанного в sourceObject и до корня проекта
	/// </summary>
	
	public static void CallParentMethod(Transform sourceObject, string methodName)
	{
		CallParentMethod(sourceObject, methodName, null);
	}
	
	
	public static void CallParentMethod(Transform sourceObject, string methodName, object methValue)
	{
		Transform tmpObject = sourceObject;
		while (tmpObject != null)
		{
			// A null value sends the message with no argument, so null can never be passed as an
			// argument.
			if (methValue != null)
				tmpObject.gameObject.SendMessage(methodName, methValue, SendMessageOptions.DontRequireReceiver);
			else
				tmpObject.gameObject.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
			
			// The chain starts with sourceObject itself and ends at the scene root.
			tmpObject = tmpObject.parent;
		}
	}	
	
	public static void CallChildsMethod(Transform sourceObject,string methodName)
	{
		CallChildsMethod(sourceObject, methodName, null);
	}
	
	public static void CallChildsMethod(Transform sourceObject,string methodName, object methValue)
	{
		// Only direct children are reached, not deeper descendants.
		for (int i = 0; i < sourceObject.GetChildCount(); i++) 
		{
			if (methValue != null)
				sourceObject.GetChild(i).gameObject.SendMessage(methodName,methValue, SendMessageOptions.DontRequireReceiver);
			else
				sourceObject.GetChild(i).gameObject.SendMessage(methodName,SendMessageOptions.DontRequireReceiver);
		}
	}	
	
	public static void SendGlobalNotification(string methodName, object Values)
	{
		// Every call searches the whole scene, so its cost grows with the number of objects.
		Object[] allGameObjects = GameObject.FindObjectsOfType(typeof(GameObject));
		
		foreach(GameObject tmpObj in allGameObjects){
			
			if (tmpObj != null)
			{
				tmpObj.SendMessage(methodName,Values, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

    public static void HideObj(GameObject tarObj)
    {
        // The old z is not stored, so ShowObj must be given the z to restore.
        tarObj.transform.localPosition = new Vector3(tarObj.transform.localPosition.x, tarObj.transform.localPosition.y, -1000);
    }

    public static void ShowObj(GameObject tarObj, float tarZPos)
    {
        tarObj.transform.localPosition = new Vector3(tarObj.transform.localPosition.x, tarObj.transform.localPosition.y, tarZPos);
    }	
}

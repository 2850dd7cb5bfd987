/*
 * Client for a remote app service. Each coroutine builds an MD5 from the app ID in
 * GlobalSettingObject, the constant sID and the request fields, posts a form with WWW, reads an
 * XML reply and reports through GameObjectHelper.SendGlobalNotification. The methods yield, so
 * callers run them with StartCoroutine. GetSubscribeUrl builds the same kind of hashed request as
 * a query string instead. Redeem replies come as "hash|xml" and are parsed only when the hash
 * recomputed with sID matches, and GetSettings copies flags into Settings and saves them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Payload of OnRedeem and of the OnUpdatePoints errors. Failures set statusCode to
/// CONNECTION_ERROR or UNKNOWN_ERROR with prizeType "0", and qty stays 0 when the reply has no
/// pointQty.
/// </summary>
public class RedeemRespondModel
{
    public string statusCode;
    public string prizeType;
    public int qty;
}

public class ZenlaRiaWebService
{
    const string serviceURL = "http://appservice.example/AppSettings/";
    /// <summary>
    /// Never sent as a field; it only enters the hashes, so the server has to mix in the same value
    /// at the same position.
    /// </summary>
    const string sID = "YOUR_SERVICE_SECRET_KEY";

    public static string GetSubscribeUrl()
    {
        string appID = GlobalSettingObject.GetGlobalSettingObject().ZenlaRiaServiceID;
        string appVersion = GlobalSettingObject.GetGlobalSettingObject().ZenlaRiaServiceVersion;
        string deviceID = SystemInfo.deviceUniqueIdentifier;
        string deviceName = SystemInfo.deviceName;
        string deviceModel = SystemInfo.deviceModel;
        // The concatenation order is appID, sID, deviceName, deviceModel, appVersion, deviceID,
        // which differs from the query order, so the server must rebuild the string in exactly
        // this order.
        string sHash = SecurityHelper.Md5Sum(appID + sID + deviceName + deviceModel + appVersion + deviceID);

        // Every value is URL-escaped, and the hash goes in c.
        string sURL = "http://appservice.example/AppSettings/subscription_v1.php?appid=" + WWW.EscapeURL(appID) + "&dID=" + WWW.EscapeURL(deviceID) + "&dName=" + WWW.EscapeURL(deviceName) + "&appV=" + WWW.EscapeURL(appVersion) + "&dModel=" + WWW.EscapeURL(deviceModel) + "&c=" + sHash;
        return sURL;
    }

    public static IEnumerator Subscribe(string name, string email)
    {
        string appID = GlobalSettingObject.GetGlobalSettingObject().ZenlaRiaServiceID;
        string deviceID = SystemInfo.deviceUniqueIdentifier;
        string sURL = "https://appservice.example/AppSettings/subscription.php";
        // Hashed from the raw name and email before any form encoding.
        string sHash = SecurityHelper.Md5Sum(appID + sID + name + email + deviceID);

        // Defers the request to the end of the current frame.
        yield return new WaitForEndOfFrame();

        WWWForm form = new WWWForm();
        form.AddField("appid", appID);
        form.AddField("deviceid", deviceID);
        form.AddField("name", name);
        form.AddField("email", email);
        form.AddField("c", sHash);

        WWW w = new WWW(sURL, form);
        // Suspends the coroutine until the request finishes.
        yield return w;
        Debug.Log("Done");
        try
        {

            if (w.error == null)
            {
                Debug.Log(w.text);

                XmlDocument document = new XmlDocument();
                // With no resolver, LoadXml does not fetch external DTDs or entities.
                document.XmlResolver = null;
                document.LoadXml(w.text);
                XmlNode tarNode = document.SelectSingleNode("subscription/result/Status");
                // A reply without subscription/result/Status sends no notification at all.
                if (tarNode != null)
                {
                    GameObjectHelper.SendGlobalNotification("OnSubscribe", tarNode.InnerText);
                }
            }
            else
            {
                Debug.Log("Error: " + w.error);
                // Listeners get a status string: the server's text, CONNECTION_ERROR here, or
                // UNKNOWN_ERROR when parsing throws.
                GameObjectHelper.SendGlobalNotification("OnSubscribe", "CONNECTION_ERROR");
            }

        }
        catch (Exception)
        {
            GameObjectHelper.SendGlobalNotification("OnSubscribe", "UNKNOWN_ERROR");
        }
    }

    /// <summary>
    /// Posts a redeem code and sends OnRedeem with a RedeemRespondModel. The payload holds the
    /// parsed result, CONNECTION_ERROR for a transport or hash failure, or UNKNOWN_ERROR on
    /// exceptions. Nothing is sent when a matching reply lacks redeem/result.
    /// </summary>
    public static IEnumerator Redeem(string code)
    {
        string appID = GlobalSettingObject.GetGlobalSettingObject().ZenlaRiaServiceID;
        string deviceID = SystemInfo.deviceUniqueIdentifier;
        string sURL = "http://appservice.example/AppSettings/redeem.php";
        // The hash covers appID, sID and the code.
        string sHash = SecurityHelper.Md5Sum(appID + sID + code);

        yield return new WaitForEndOfFrame();

        WWWForm form = new WWWForm();
        form.AddField("appid", appID);
        form.AddField("code", code);
        form.AddField("c", sHash);

        WWW w = new WWW(sURL, form);
        yield return w;
        Debug.Log("Done");
        try
        {

            if (w.error == null)
            {
                Debug.Log(w.text);

                // The reply format is hash|xml. Length >= 2 guards the index, and response[0] must
                // equal MD5(sID + xml + sID), so any change to the XML text makes the comparison
                // fail.
                string[] response = w.text.Split(new char[] { '|' });
                if (response.Length >= 2 && SecurityHelper.Md5Sum(sID + response[1] + sID) == response[0])
                {
                    XmlDocument document = new XmlDocument();
                    document.XmlResolver = null;
                    document.LoadXml(response[1]);
                    Debug.Log("Source: " + response[1] + "; Actual: " + document.OuterXml);
                    XmlNode tarNode = document.SelectSingleNode("redeem/result");
                    if (tarNode != null)
                    {
                        RedeemRespondModel tmpRedeemRespondModel = new RedeemRespondModel();

                        XmlNode statusNode = tarNode.SelectSingleNode("Status");
                        if (statusNode != null)
                        {
                            tmpRedeemRespondModel.statusCode = statusNode.InnerText;
                        }

                        XmlNode qtyNode = tarNode.SelectSingleNode("pointQty");
                        if (qtyNode != null)
                        {
                            // A non-numeric pointQty throws FormatException, which the catch turns
                            // into UNKNOWN_ERROR.
                            tmpRedeemRespondModel.qty = Convert.ToInt32(qtyNode.InnerText);
                        }
                        XmlNode typeNode = tarNode.SelectSingleNode("prizeType");
                        if (typeNode != null)
                        {
                            tmpRedeemRespondModel.prizeType = typeNode.InnerText;
                        }

                        // Sent only when redeem/result exists.
                        GameObjectHelper.SendGlobalNotification("OnRedeem", tmpRedeemRespondModel);
                    }
                }
                else
                {
                    Debug.Log("MD5 error");
                    // A hash mismatch is reported the same way as a transport error.
                    GameObjectHelper.SendGlobalNotification("OnRedeem", new RedeemRespondModel() { statusCode = "CONNECTION_ERROR", prizeType = "0" });
                }
            }
            else
            {
                Debug.Log("Error: " + w.error);
                GameObjectHelper.SendGlobalNotification("OnRedeem", new RedeemRespondModel() { statusCode = "CONNECTION_ERROR", prizeType = "0" });
            }

        }
        catch (Exception ex)
        {
            Debug.Log("Ex: " + ex.Message);
            GameObjectHelper.SendGlobalNotification("OnRedeem", new RedeemRespondModel() { statusCode = "UNKNOWN_ERROR", prizeType = "0" });
        }
    }

    /// <summary>
    /// Same flow as Redeem, but keyed by device ID instead of a code. A hash mismatch or transport
    /// error is only logged, so OnRedeem fires only for a parsed result or an exception.
    /// </summary>
    public static IEnumerator RedeemV1()
    {
        string appID = GlobalSettingObject.GetGlobalSettingObject().ZenlaRiaServiceID;
        string deviceID = SystemInfo.deviceUniqueIdentifier;
        string sURL = "http://appservice.example/AppSettings/redeem_v1.php";
        string sHash = SecurityHelper.Md5Sum(appID + sID + deviceID);

        yield return new WaitForEndOfFrame();

        WWWForm form = new WWWForm();
        form.AddField("appid", appID);
        form.AddField("dID", deviceID);
        form.AddField("c", sHash);

        WWW w = new WWW(sURL, form);
        yield return w;
        Debug.Log("Done");
        try
        {
            if (w.error == null)
            {
                Debug.Log(w.text);


                string[] response = w.text.Split(new char[] { '|' });
                if (response.Length >= 2 && SecurityHelper.Md5Sum(sID + response[1] + sID) == response[0])
                {
                    XmlDocument document = new XmlDocument();
                    document.XmlResolver = null;
                    document.LoadXml(response[1]);
                    Debug.Log("Source: " + response[1] + "; Actual: " + document.OuterXml);
                    XmlNode tarNode = document.SelectSingleNode("redeem/result");
                    if (tarNode != null)
                    {
                        RedeemRespondModel tmpRedeemRespondModel = new RedeemRespondModel();

                        XmlNode statusNode = tarNode.SelectSingleNode("Status");
                        if (statusNode != null)
                        {
                            tmpRedeemRespondModel.statusCode = statusNode.InnerText;
                        }

                        XmlNode qtyNode = tarNode.SelectSingleNode("pointQty");
                        if (qtyNode != null)
                        {
                            tmpRedeemRespondModel.qty = Convert.ToInt32(qtyNode.InnerText);
                        }
                        XmlNode typeNode = tarNode.SelectSingleNode("prizeType");
                        if (typeNode != null)
                        {
                            tmpRedeemRespondModel.prizeType = typeNode.InnerText;
                        }

                        GameObjectHelper.SendGlobalNotification("OnRedeem", tmpRedeemRespondModel);
                    }
                }
                else
                {
                    Debug.Log("MD5 error");
                }
            }
            else
            {
                Debug.Log("Error: " + w.error);
            }

        }
        catch (Exception ex)
        {
            Debug.Log("Ex: " + ex.Message);
            GameObjectHelper.SendGlobalNotification("OnRedeem", new RedeemRespondModel() { statusCode = "UNKNOWN_ERROR", prizeType = "0" });
        }

    }


    public static IEnumerator UpdatePoints(int points)
    {
        Debug.Log("UpdatePoints; " + points);
        string appID = GlobalSettingObject.GetGlobalSettingObject().ZenlaRiaServiceID;
        string deviceID = SystemInfo.deviceUniqueIdentifier;
        string sURL = "http://appservice.example/AppSettings/updatepoints.php";
        // The points are appended as text before the device ID, so 250 becomes "250", and the form
        // sends the same number.
        string sHash = SecurityHelper.Md5Sum(appID + sID + points.ToString() + deviceID);

        yield return new WaitForEndOfFrame();

        WWWForm form = new WWWForm();
        form.AddField("appid", appID);
        form.AddField("deviceid", deviceID);
        form.AddField("pointsQty", points);
        form.AddField("c", sHash);

        WWW w = new WWW(sURL, form);
        yield return w;
        Debug.Log("Done");
        try
        {
            if (w.error == null)
            {
                Debug.Log(w.text);

                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.LoadXml(w.text);
                XmlNode tarNode = document.SelectSingleNode("updatepoints/result/Status");
                if (tarNode != null)
                {
                    // Success passes the Status text as a string, while the error paths pass a
                    // RedeemRespondModel, so OnUpdatePoints handlers receive either type.
                    GameObjectHelper.SendGlobalNotification("OnUpdatePoints", tarNode.InnerText);
                }
            }
			else
            {
                Debug.Log("Error. " + w.error);
            	GameObjectHelper.SendGlobalNotification("OnUpdatePoints", new RedeemRespondModel() { statusCode = "CONNECTION_ERROR", prizeType = "0" });
            }
        }
        catch (Exception)
        {
        	GameObjectHelper.SendGlobalNotification("OnUpdatePoints", new RedeemRespondModel() { statusCode = "UNKNOWN_ERROR", prizeType = "0" });
 		}
    }

    /// <summary>
    /// Fetches the remote switches for ads and redeem, and the ad frequencies that ShowAds and
    /// other callers read from Settings.
    /// </summary>
    public static IEnumerator GetSettings()
    {
        string appID = GlobalSettingObject.GetGlobalSettingObject().ZenlaRiaServiceID;

        Debug.Log("GetSettings; " + appID);

        string sURL = "http://appservice.example/AppSettings/index_v1.php";
        // The hash covers only appID and sID.
        string sHash = SecurityHelper.Md5Sum(appID + sID);

        yield return new WaitForEndOfFrame();

        WWWForm form = new WWWForm();
        form.AddField("appid", appID);
        form.AddField("c", sHash);

        WWW w = new WWW(sURL, form);
        yield return w;
        Debug.Log("Done");
        try
        {
            if (w.error == null)
            {
                Debug.Log(w.text);

                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.LoadXml(w.text);
                XmlNode tarNode = document.SelectSingleNode("appInfo/main");
                if (tarNode != null)
                {
                    // Each setting is optional. A present flag is true only for exactly "Y", so
                    // "y" or "yes" turns it off.
                    XmlNode tmpNode = tarNode.SelectSingleNode("isChartBoost");
                    if (tmpNode != null)
                    {
                        Settings.GetInstance().isChartBoost = (tmpNode.InnerText == "Y");
                    }

                    tmpNode = tarNode.SelectSingleNode("isBanner");
                    if (tmpNode != null)
                    {
                        Settings.GetInstance().isBanner = (tmpNode.InnerText == "Y");
                    }

                    tmpNode = tarNode.SelectSingleNode("isOtherGame");
                    if (tmpNode != null)
                    {
                        Settings.GetInstance().isOtherGame = (tmpNode.InnerText == "Y");
                    }

                    tmpNode = tarNode.SelectSingleNode("LevelFullAdvFreq");
                    if (tmpNode != null)
                    {
                        // Convert.ToInt32 throws on non-numeric text. The empty catch then skips
                        // the remaining fields and Save, while fields already assigned stay
                        // changed in memory.
                        Settings.GetInstance().LevelFullAdvFreq = Convert.ToInt32(tmpNode.InnerText);
                    }

                    tmpNode = tarNode.SelectSingleNode("FullAdvFreq");
                    if (tmpNode != null)
                    {
                        Settings.GetInstance().FullAdvFreq = Convert.ToInt32(tmpNode.InnerText);
                    }

                    tmpNode = tarNode.SelectSingleNode("BannerFreq");
                    if (tmpNode != null)
                    {
                        Settings.GetInstance().BannerFreq = Convert.ToInt32(tmpNode.InnerText);
                    }

                    tmpNode = tarNode.SelectSingleNode("isEnableRedeemV1");
                    if (tmpNode != null)
                    {
                        Settings.GetInstance().isEnableRedeem = (tmpNode.InnerText == "Y");
                    }
                    // Persists only when appInfo/main exists and every present field parsed.
                    Settings.GetInstance().Save();
                }
            }
            else
            {
                // Failures here are only logged and no listener is notified, so Settings keeps its
                // earlier values.
                Debug.Log("Error. " + w.error);
            }
        }
        catch (Exception)
        {
        }
    }
}

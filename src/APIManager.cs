/*
 * Sends encoded form posts to one web endpoint and routes each decoded JSON reply back into the
 * game. Each public request method builds a Hashtable whose values pass through
 * Common.Api.EncodeXor, then calls Send, which posts the form and starts WaitForReceiveInfo tagged
 * with a Request value. That coroutine polls the download for about ten seconds and parses the
 * reply with ParseJson. It decodes the fields it needs with Common.Api.DecodeXor and, depending on
 * the tag, hands them to GameManager, LanguageController or ES2. Common.Api must exist before any
 * request is built or answered, because both directions use its key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
using SimpleJSON;
using UnityEngine.UI;

public class APIManager : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake; if several instances exist, the one whose Awake runs last is the
    /// one kept.
    /// </summary>
    public static APIManager Api;
    /// <summary>
    /// Serialized public field, so a value set in the inspector replaces this default. Every
    /// request in this class posts here; only the encoded Action and the other fields differ.
    /// </summary>
    public string ApiUrl = "http://api.service.example/api/index.php";
    private string urlUpdate;
    private string description;

    void Awake()
    {
        Api = this;
    }

    /// <summary>
    /// Posts infos as a form to ApiUrl and leaves the reply to WaitForReceiveInfo, so the caller
    /// gets nothing back directly. Every key and value must be non-null, since ToString is called
    /// on each.
    /// </summary>
    void  Send(Request whatRequest, Hashtable infos)
    {
        WWWForm form = new WWWForm();
        // Field order in the form follows Hashtable enumeration, not the order the entries are
        // written in the request methods.
        foreach (DictionaryEntry parameter in infos)
        {
            form.AddField(parameter.Key.ToString(), parameter.Value.ToString());
        }
        Dictionary<string, string> headers = form.headers;
        // Dictionary.Add throws on an existing key, so the header the form supplied is removed
        // before the version with a charset is added.
        headers.Remove("Content-Type");
        headers.Add("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
        // Passing body data makes WWW send a POST rather than a GET.
        WWW www = new WWW(ApiUrl,form.data,headers);
        // The coroutine runs on this component, so disabling or destroying it stops the wait for
        // the reply.
        StartCoroutine(WaitForReceiveInfo(whatRequest,www));
    }

    /// <summary>
    /// Waits for the download, then dispatches on whatRequest. Every outcome hides
    /// GameManager.Instance.MenuWaiting; a timeout or transport error shows popup code 0 instead of
    /// parsing anything.
    /// </summary>
    private IEnumerator WaitForReceiveInfo(Request whatRequest, WWW www)
    {
        float time = 0f;
        bool isTimeout = false;
        // The limit is tested before this frame's time is added and before isDone, so once ten
        // seconds have been summed a finished download is no longer looked at. time sums
        // Time.deltaTime, so it counts scaled game time, not wall-clock time.
        while (!isTimeout)
        {
            if (time >= 10)
            {
                isTimeout = true;
                break;
            }
            time += Time.deltaTime;

            if (www.isDone)
            {
                isTimeout = false;
                break;
            }
            yield return null;
        }
        // A reply is used only if it arrived within the limit and WWW reported no error; the body
        // itself is not checked before parsing.
        if (!isTimeout && string.IsNullOrEmpty(www.error))
        {
            GameManager.Instance.MenuWaiting.SetActive (false);
            switch (whatRequest)
            {
                case Request.ActivationCode:
                    // A null result from ParseJson skips the whole case without any callback or
                    // popup; the waiting menu was already hidden above.
                    JSONNode js_code = ParseJson(www.text);

                    if (js_code != null)
                    {
                        string validate_success = js_code["Success"].Value;
                        // Success must decode to text Convert.ToBoolean accepts, True or False in
                        // any case, and Error must decode to an integer; otherwise these calls
                        // throw and the coroutine stops at this point.
                        bool success = Convert.ToBoolean(Common.Api.DecodeXor(validate_success));
                        string code_1 = js_code["Error"].Value;
                        int error = int.Parse(Common.Api.DecodeXor(code_1));
                        string product_actived = js_code["ApplicationIDActivatedProducts"].Value;
                        string activeProduct = Common.Api.DecodeXor(product_actived);
                        GameManager.Instance.OnEventActiveCompleted(success, error, activeProduct);
                    }

                    break;
                // Reads the same three fields as activation, decoded the same way, but reports
                // them through the subscription callback.
                case Request.CheckSubscription:
                    js_code = ParseJson(www.text);
                    if (js_code != null)
                    {
                        bool success = Convert.ToBoolean(Common.Api.DecodeXor(js_code["Success"].Value));

                        int error = int.Parse((Common.Api.DecodeXor(js_code["Error"].Value)));
                        string activeProduct = Common.Api.DecodeXor(js_code["ApplicationIDActivatedProducts"].Value);
                        GameManager.Instance.OnEventCheckSubscriptionCompleted(success, error, activeProduct);
                    }
                    break;
                case Request.CardInformation:
                    js_code = ParseJson(www.text);
                    if (js_code != null)
                    {
                        string validate_success = js_code["Success"].Value;
                        bool success = Convert.ToBoolean(Common.Api.DecodeXor(validate_success));

                        string code_1 = js_code["Error"].Value;
                        int error = int.Parse(Common.Api.DecodeXor(code_1));

                        string product_actived = js_code["ApplicationIDActivatedProducts"].Value;
                        string activeProduct = Common.Api.DecodeXor(product_actived);
                        Debug.Log("success " + success + " error " + error + " activeProduct " + activeProduct);
                        // Card replies reuse the activation callback, so GameManager receives both
                        // results through the same method.
                        GameManager.Instance.OnEventActiveCompleted(success, error, activeProduct);
                    }
                    break;
                // The reply is parsed but none of its fields are read and no callback runs.
                case Request.InAppPurchase:
                    js_code = ParseJson(www.text);
                    break;
                case Request.Notification:
                    js_code = ParseJson(www.text);
                    if (js_code != null)
                    {
                        // Each entry of the SystemMessage array is decoded on its own. Only
                        // entries whose Action decodes to exactly message reach GameManager, once
                        // per matching entry.
                        var arrayNode = js_code["SystemMessage"].AsArray;
                        for (int i = 0; i < arrayNode.Count; i++)
                        {
                            var SystemMessage = arrayNode[i];
                            string action = Common.Api.DecodeXor(SystemMessage["Action"].Value);
                            if (action == "message")
                            {
                                string message = Common.Api.DecodeXor(SystemMessage["Message"].Value);
                                string Link = Common.Api.DecodeXor(SystemMessage["ExternalLink"].Value);
                                string ClearCache = Common.Api.DecodeXor(SystemMessage["ClearCache"].Value);
                              
                                    // The first argument is the literal true; the decoded link and
                                    // message text are passed on unchanged.
                                    GameManager.Instance.OnEventCheckVersionComplete(true, Link, message);
                                
                            }
                        }
                    }
                    break;
                case Request.DetectLocation :
                    js_code = ParseJson(www.text);

                    if (js_code != null)
                    {
                        string location_code = Common.Api.DecodeXor(js_code["Location"].Value);
                        string IP_code = Common.Api.DecodeXor(js_code["IP"].Value);

                        // Exact, case-sensitive match: a decoded Location of VN stores true under
                        // the VietNamese key, and any other value stores false.
                        if (location_code == "VN" )
                        {
                            ES2.Save<bool>(true, "VietNamese");
                        }
                        else
                        {
                            ES2.Save<bool>(false, "VietNamese");
                        }
                        // Runs only when the reply parsed, and only after the save above has
                        // completed.
                        LanguageController.Instance.SetupLanguage();
                    }
                 break;
            }
        }
        else
        {
            // Timeouts and transport errors share popup code 0. No GameManager callback runs on
            // this path.
            GameManager.Instance.MenuWaiting.SetActive(false);
            Common.Api.OnServerPopup(0);
        }
        // Reached on every path that gets to the end, including timeouts, where the download may
        // still be unfinished when it is released.
        www.Dispose();
    }

    /// <summary>
    /// Activation request; productsActived is sent under the Lesson key. The reply arrives later
    /// through GameManager.Instance.OnEventActiveCompleted.
    /// </summary>
    public void ActivationCode(string deviceId, string deviceType, string publisher,string appVersion,
           string phoneNumber, string activationCode, string productsActived)
    {
        Debug.Log("API Active");
        Hashtable infos = new Hashtable() { 
            { "AppId", Common.Api.EncodeXor("APP_ID_PLACEHOLDER") },
            { "Action",Common.Api.EncodeXor("ValidateActivationCodeV3") }, 
            { "ApplicationID",Common.Api.EncodeXor(deviceId) }, 
            { "ApplicationType", Common.Api.EncodeXor(deviceType)},
            { "PublisherID", Common.Api.EncodeXor(publisher) }, 
            { "ApplicationVersion", Common.Api.EncodeXor(appVersion) }, 
            { "Phone", Common.Api.EncodeXor(phoneNumber)}, 
            { "Lesson", Common.Api.EncodeXor(productsActived) }, 
            { "ActivationCode", Common.Api.EncodeXor(activationCode) }
        };
        // Logs the encoded forms of the values, so the output shows what travels in the form
        // rather than the plain input.
        Debug.Log(" active AppId " + Common.Api.EncodeXor("APP_ID_PLACEHOLDER") + " / Action " + Common.Api.EncodeXor("ValidateActivationCode")
                  + " / PhoneNumber" + Common.Api.EncodeXor(phoneNumber) + " / DeviceID "
                  + Common.Api.EncodeXor(deviceId) + " / DeviceType " + Common.Api.EncodeXor(deviceType));
        Send(Request.ActivationCode, infos);
    }

    /// <summary>
    /// Sends the card serial number and secret code along with the device fields; the reply goes
    /// through the CardInformation case to the activation callback.
    /// </summary>
    public void CardPurchase(string productId, string network, string phoneNumber,string serial, string code,string appVersion,string deviceId, string deviceType,string Publisher)
    {
        Hashtable infos = new Hashtable(){ 
            { "AppId",  Common.Api.EncodeXor("APP_ID_PLACEHOLDER")},
            { "Action",  Common.Api.EncodeXor("ValidateCardInformation")}, 
            { "ApplicationType", Common.Api.EncodeXor(deviceType)}, 
            { "ApplicationID",  Common.Api.EncodeXor(deviceId)}, 
            { "ApplicationVersion",  Common.Api.EncodeXor(appVersion)}, 
            { "PublisherID", Common.Api.EncodeXor(Publisher)}, 
            { "ProductID",  Common.Api.EncodeXor(productId)}, 
            { "Phone",  Common.Api.EncodeXor(phoneNumber)}, 
            { "MobileOperator",  Common.Api.EncodeXor(network)}, 
            { "CardSerialNumber", Common.Api.EncodeXor(serial)},  
            { "CardSecretCode", Common.Api.EncodeXor(code)}
        
        };
        Send(Request.CardInformation, infos);
    }

    /// <summary>
    /// Sends only identity fields, with no phone number. The reply goes to
    /// OnEventCheckSubscriptionCompleted.
    /// </summary>
    public void CheckSubsciption(string deviceId, string deviceType, string appVersion, string publisher)
    {
        Hashtable infos = new Hashtable(){ 
            { "AppId", Common.Api.EncodeXor("APP_ID_PLACEHOLDER") },
            { "Action", Common.Api.EncodeXor("CheckSubscription")}, 
            { "ApplicationID", Common.Api.EncodeXor(deviceId)}, 
            { "ApplicationType", Common.Api.EncodeXor(deviceType)}, 
            { "ApplicationVersion", Common.Api.EncodeXor(appVersion)}, 
            { "PublisherID", Common.Api.EncodeXor(publisher)},  
        
        };
        Send(Request.CheckSubscription, infos);
    }
    /// <summary>
    /// Tagged Notification, so the reply is read as a SystemMessage array rather than as a Success
    /// and Error pair.
    /// </summary>
    public void CheckSystemUpdate(string version, string deviceType, string deviceId, string publisher, string phone)
    {
        Hashtable infos = new Hashtable(){ 
            { "AppId",  Common.Api.EncodeXor("APP_ID_PLACEHOLDER")},
            { "Action", Common.Api.EncodeXor("CheckSystemUpdates")}, 
            { "ApplicationID", Common.Api.EncodeXor(deviceId)}, 
            { "ApplicationType", Common.Api.EncodeXor(deviceType)},  
            { "PublisherID", Common.Api.EncodeXor(publisher)}, 
            { "Phone", Common.Api.EncodeXor(phone)},  
            { "ApplicationVersion", Common.Api.EncodeXor(version)} 
        };
        Send(Request.Notification, infos);
    }

    /// <summary>
    /// The reply drives the VietNamese save and the language setup in the DetectLocation case.
    /// </summary>
    public void GetLocation( string publisher, string deviceId,string deviceType,string version)
    {
        Hashtable infos = new Hashtable() { 
            { "AppId",  Common.Api.EncodeXor("APP_ID_PLACEHOLDER")},
            { "Action", Common.Api.EncodeXor("DetectLocation")}, 
            { "ApplicationID", Common.Api.EncodeXor(deviceId)}, 
            { "ApplicationType", Common.Api.EncodeXor(deviceType)}, 
            { "PublisherID", Common.Api.EncodeXor(publisher)}, 
            { "ApplicationVersion", Common.Api.EncodeXor(version)} 
        };
        Send(Request.DetectLocation, infos);
    }
    /// <summary>
    /// ProductID travels under the Lesson key, as in activation. The reply is parsed but no
    /// callback runs.
    /// </summary>
    public void InAppPurchase(string deviceType, string deviceId, string version, string ProductID, string publisher)
    {
        Hashtable infos = new Hashtable() { 
            { "AppId",  Common.Api.EncodeXor("APP_ID_PLACEHOLDER")},
            { "Action", Common.Api.EncodeXor("InAppPurchaseUpdate")}, 
            { "ApplicationID", Common.Api.EncodeXor(deviceId)}, 
            { "ApplicationType", Common.Api.EncodeXor(deviceType)}, 
            { "ApplicationVersion", Common.Api.EncodeXor(version)}, 
            { "PublisherID", Common.Api.EncodeXor(publisher)}, 
            { "Lesson", Common.Api.EncodeXor(ProductID)}, 
            { "InAppPurchaseTransID", Common.Api.EncodeXor(string.Empty)} 
        };
        Send(Request.InAppPurchase, infos);
    }
    /// <summary>
    /// Returns null for null input or when JSON.Parse throws, so callers check for null instead of
    /// catching exceptions.
    /// </summary>
    public JSONNode ParseJson(string data)
    {
        if (data != null)
        {
            // Exceptions are dropped without logging, so malformed text looks the same to callers
            // as a null reply.
            try
            {
                JSONNode js_code = JSON.Parse(data);
                return js_code;
            }
            catch (Exception)
            {
            }
        }
        return null;
    }

    /// <summary>
    /// Tag carried from Send to the coroutine to choose how the reply is read. It is nested and
    /// private, so only this class can use it.
    /// </summary>
    enum Request { CheckSubscription, ActivationCode, CardInformation, InAppPurchase, Notification, ActivePaymentMethod, DetectLocation };
}

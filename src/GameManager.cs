/*
 * Main-menu controller that works out which lessons are unlocked and handles the ways to unlock
 * them: in-app purchases, server subscription checks, activation codes entered with a phone
 * number, and phone cards. Unlock state lives in PlayerPrefs as the string "true" under "Lock-Day"
 * plus the lesson number. The unlock paths write those keys and then call SetLock, and most of
 * them also call SetupInAppPurchaseMenu, to refresh the lock overlays and purchase buttons. Server
 * requests go through APIManager, and the OnEvent...Completed methods take the replies. Keys use
 * 1-based lesson numbers while lockDay, imageDay, btnPurchase and productIDs are 0-based, so index
 * i stands for lesson i+1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Linq;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance that wakes; later instances keep the existing reference.
    /// </summary>
    public static GameManager Instance;
    [HideInInspector]
    public string phoneNumber = string.Empty;
    [HideInInspector]
    public string activeCode = string.Empty;

    public GameObject txtPhoneNumber;
    public GameObject txtActiveCode;
    public GameObject cardSDT;
    public GameObject cardSerial;
    public GameObject cardCode;
    public GameObject cardNetwork;
    public GameObject txtSetScreen;
    public GameObject updateDescription;
    public GameObject[] lockDay;
    public GameObject[] imageDay;
    public GameObject[] btnPurchase;
    /// <summary>
    /// productIDs[i] is the store product for lesson i+1. It is matched against store ownership and
    /// purchase results and pairs with btnPurchase[i].
    /// </summary>
    public string[] productIDs;
    public GameObject btnRestore;
    [HideInInspector]
    public string urlUpdate;
    public PurchaseController purController;
    public GameObject BankInformationPfs;
    public GameObject txtQuestionParentQ;
    public GameObject AnswerParentQ;
    private bool isFullScreen;
    public AC.Interaction ActivePanel;
    public AC.Interaction menuParentQuestionOn;
    public AC.Interaction menuParentQuestionOff;
    private int parentQuestionNUmber1;
    private int parentQuestionNUmber2;
    public AC.Interaction panelUpdateOn;
    public AC.Interaction panelUpdateOff;
    public GameObject btnSuggestPurchase;
    public GameObject btnSuggestActive;
	public AC.Interaction AutoOpenActiveMenu;
	/// <summary>
	/// Set back to true in Start; CheckLocation may replace it with the saved "VietNamese" value.
	/// </summary>
	public bool is_VietNamese = true;
	public GameObject MenuWaiting;
	public GameObject ratingButton1;
	public GameObject ratingButton2;
    public Image[] lessonExams;
    void Awake()
    {
        // Create Instance
        if (Instance == null)
        {
            Instance = this;
        }
        // Keeps the device screen from dimming while the app runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // The handler is subscribed before Init, so the connection result reaches it whenever Init
        // reports it.
        UM_InAppPurchaseManager.OnBillingConnectFinishedAction += OnEventBillingConnectFinishedAction;

        SA_Singleton<UM_InAppPurchaseManager>.instance.Init();
        btnRestore.SetActive(false);

        GoogleAnalytics.StartTracking();
		ratingButton1.SetActive (false);
		ratingButton2.SetActive (false);
    }

    void Start()
    {
		MenuWaiting.SetActive (false);
        if (Screen.fullScreen)
        {
           txtSetScreen.GetComponent<Text>().text = "THU NHỎ MÀN HÌNH";
        }
        else
        {
            txtSetScreen.GetComponent<Text>().text = "TOÀN MÀN HÌNH";
        }
        // These calls only send requests; the lock state drawn by SetLock below comes from what
        // PlayerPrefs already holds.
        APIManager.Api.CheckSubsciption(Common.Api.GetDeviceID(), Common.Api.GetDeviceType(), Common.Api.GetAppVersion(), Common.Api.GetPublisher());
        OnCheckSystemUpdate();
        InventoryController.Api.GetInventoryItem();
        SetLock();
        SetupInAppPurchaseMenu();
		APIManager.Api.GetLocation (Common.Api.GetPublisher (),Common.Api.GetDeviceID(),Common.Api.GetDeviceType(),Common.Api.GetAppVersion());
		is_VietNamese = true;
		purController.SetupMainMenu ();
        // Shows a lesson's exam image only when ExamManager has saved its "exam" plus index flag
        // after a full-score pass; the index here is the same 0-based lesson index ExamManager
        // uses.
        for (int i = 0; i < lessonExams.Length; i++)
        {
            if (ES2.Exists("exam" + i.ToString()))
            {
                lessonExams[i].gameObject.SetActive(true);
            }
            else
            {
                lessonExams[i].gameObject.SetActive(false);
            }
        }
    }

	public void Rate(){
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.survivalskill");
	}

	public void SetupSuggestMenu(){
		// Both branches show the purchase button; the activation button is shown only when
		// is_VietNamese is true.
		if (is_VietNamese) {
			btnSuggestPurchase.SetActive(true);
			btnSuggestActive.SetActive(true);
		} else {
			btnSuggestPurchase.SetActive(true);
			btnSuggestActive.SetActive(false);
		}
	}

	public void OpenFacebookPage(){
		Application.OpenURL ("https://www.facebook.com/example-skills-page/?fref=ts");
	}

	public void OpenWebSite(){
		Application.OpenURL ("http://kids-skills.example/");
	}

	public void CheckLocation(){
		// Uses the saved language flag when one exists and otherwise keeps the current value, then
		// rebuilds the main menu through purController.
		if (ES2.Exists ("VietNamese")) {
			is_VietNamese = ES2.Load<bool>("VietNamese");
		}
		purController.SetupMainMenu ();
	}
    void Update()
    {
        // Escape only leaves full screen and never enters it. The label written here is
        // mixed-case, while Start and SetScreen write upper-case captions.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Screen.fullScreen)
            {
                Screen.fullScreen = !Screen.fullScreen;
                txtSetScreen.GetComponent<Text>().text = "Toàn màn hình";
            }
        }
    }


    public IEnumerator SetInputFieldCaret(InputField inputField)
    {
        // wait for Rebuild of InputField
        yield return null;

        // Fall back to the InputField on this object
        if (inputField == null)
        {
            inputField = GetComponent<InputField>();
        }

        // Set new Material only if InputField found
        if (inputField != null)
        {
            // get InputField Caret
            Transform tr = inputField.transform.FindChild(inputField.transform.name + " Input Caret");
            tr.GetComponent<CanvasRenderer>().SetMaterial(Graphic.defaultGraphicMaterial, Texture2D.whiteTexture);
        }
    }

    /// <summary>
    /// Does the same thing as CheckParentQuestion: it only triggers ActivePanel.
    /// </summary>
    public void GetParentQuestion()
    {
        ActivePanel.Interact();
    }


    public void CheckParentQuestion()
    {
        ActivePanel.Interact();
    }


    public static Toggle GetActive(ToggleGroup aGroup)
    {
        // Returns the first toggle that is on, or null when no toggle in the group is on.
        return aGroup.ActiveToggles().FirstOrDefault();
    }
    public void QuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Both branches flip full screen, set the matching label and reload the MainMenu scene.
    /// </summary>
    public void SetScreen()
    {
        if (Screen.fullScreen)
        {
            Screen.fullScreen = !Screen.fullScreen;
            txtSetScreen.GetComponent<Text>().text = "TOÀN MÀN HÌNH";
            Application.LoadLevel("MainMenu");
		}
        else
        {
            Screen.fullScreen = true;
            txtSetScreen.GetComponent<Text>().text = "THU NHỎ MÀN HÌNH";
            Application.LoadLevel("MainMenu");
        }
    }

    public void LoadUI()
    {
        txtPhoneNumber.GetComponent<InputField>().text = string.Empty;
        txtActiveCode.GetComponent<InputField>().text = string.Empty;
    }


    // Setup InAppPurchase menu
    void SetupInAppPurchaseMenu()
    {
        // For each lesson slot, a product the store reports as owned is saved as unlocked and
        // reported to the server. After that, btnPurchase[i] is shown only when lesson i+1 is
        // saved as "true", and hidden when the key is missing or false.
        for (int idDay = 0; idDay < lockDay.Length; idDay++)
        {
            if (SA_Singleton<UM_InAppPurchaseManager>.instance.IsProductPurchased(productIDs[idDay]))
            {
                SaveLockLesson((idDay + 1), "true");
                OnSendProductPurchase((idDay + 1).ToString());
            }

            if (GetLockLesson(idDay + 1) != string.Empty)
            {
                // Convert.ToBoolean accepts "true" or "false" in any letter case, and the saved
                // values are always written as "true".
                if (Convert.ToBoolean(GetLockLesson(idDay + 1)))
                {
					btnPurchase[idDay].SetActive(true);
                }
                else
                {
                    btnPurchase[idDay].SetActive(false);
                }
            }
            else
            {
                btnPurchase[idDay].SetActive(false);
            }
        }
        // Redraws the lock overlays after any unlocks saved in the loop.
        SetLock();
    }

    public void SetLock()
    {
        // The loop starts at index 1, so lockDay[0] (lesson 1) is never changed here. For lesson
        // i+1 saved as "true", the overlay hides, the day image is untinted, and Common is told
        // the lesson is open; a missing or false key keeps the overlay.
        for (int i = 1; i < lockDay.Length; i++)
        {
            if (GetLockLesson(i + 1) != string.Empty)
            {
                if (Convert.ToBoolean(GetLockLesson(i + 1)))
                {
                    lockDay[i].SetActive(false);
                    imageDay[i].GetComponent<Image>().color = new Color(255,255,255,255);
                    Common.Api.SetVariableLesson(i + 1, true);
                }
                else
                {
                    lockDay[i].SetActive(true);
                }
            }
            else
            {
                lockDay[i].SetActive(true);
            }
        }
    }

    public void OnUpdateClick()
    {
        Application.OpenURL(urlUpdate);
    }

    /// <summary>
    /// Maps product number 1 to 4 to its fixed name; any other number falls back to "A5", so the
    /// result is never empty.
    /// </summary>
    private string ProductName(int productId)
    {
        string ProductName = "A5" ;
        switch (productId)
        {
            case 1:
                ProductName = "A5";
                break;
            case 2:
                ProductName = "B5";
                break;
            case 3:
                ProductName = "C5";
                break;
            case 4:
                ProductName = "D5";
                break;
        }
        return ProductName;
    } 

    private void OnEventBillingConnectFinishedAction(UM_BillingConnectionResult result)
    {
        // Unsubscribes itself, so it runs once for the connection started in Awake. On success it
        // starts listening for purchase results; on failure the menu is rebuilt from saved state.
        UM_InAppPurchaseManager.OnBillingConnectFinishedAction -= OnEventBillingConnectFinishedAction;

        if (result.isSuccess)
        {
            UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnEventPurchaseFinished;
        }
        else
        {
            SetupInAppPurchaseMenu();
        }
    }

    public void OnPurchaseProduct(string productId)
    {
        // When billing is not initialised yet, this call only starts Init and requests no
        // purchase.
        if (SA_Singleton<UM_InAppPurchaseManager>.Instance.IsInited)
        {
            SA_Singleton<UM_InAppPurchaseManager>.instance.Purchase(productId);
            Debug.Log("purchase: " + productId);
        }
        else
        {
            SA_Singleton<UM_InAppPurchaseManager>.Instance.Init();
        }
    }


    void OnEventPurchaseFinished(UM_PurchaseResult e)
    {
        UM_PurchaseResult _PurchaseResult = e;
        // Handles one result and then unsubscribes; only OnEventBillingConnectFinishedAction
        // subscribes it in this class.
        UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction -= OnEventPurchaseFinished;
        if (_PurchaseResult.isSuccess)
        {
			Debug.Log ("Product " + _PurchaseResult.product.id + " purchase Success");
            // Finds the 0-based slot of the bought product; lesson i+1 is reported to the server,
            // saved as unlocked, and the menu is refreshed.
            for (int i = 0; i < productIDs.Length; i++)
            {
                if (_PurchaseResult.product.id == productIDs[i])
                {
                    OnSendProductPurchase((i + 1).ToString());
                    SaveLockLesson(i + 1, "true");
                    SetLock();
                    SetupInAppPurchaseMenu();
                }
            }
        }
        else
        {
            SetupInAppPurchaseMenu();
        }
    }

    public void RestorePurchase()
    {
        // SetupInAppPurchaseMenu and SetLock run right after RestorePurchases returns, so they use
        // whatever ownership the purchase manager reports at that moment.
        SA_Singleton<UM_InAppPurchaseManager>.instance.RestorePurchases();
        SetupInAppPurchaseMenu();
        SetLock();
    }


    public void OnEventCheckSubscriptionCompleted(bool success, int error, string activeProduct)
    {
        // activeProduct is a comma-separated list of lesson numbers. For "2,5", a comma is
        // appended, then each number up to the next comma is parsed and cut off until the string
        // is empty, giving [2,5,0,...]. All 16 slots are then saved, so the unused zeros write
        // "Lock-Day0", which the lookups here never read because they start at 1.
        int[] activeProductArray = new int[16];
        int count = 0;
        if (success == true)
        {
            activeProduct = activeProduct + ",";
            while (activeProduct != string.Empty)
            {
                string temp = activeProduct.Substring(0, activeProduct.IndexOf(","));
                activeProductArray.SetValue(int.Parse(temp), count);
                activeProduct = activeProduct.Substring(activeProduct.IndexOf(",") + 1);
                count++;
            }
            for (int i = 0; i < 16; i++)
            {
                SaveLockLesson(activeProductArray[i], "true");
            }
            SetLock();
            SetupInAppPurchaseMenu();
            Debug.Log("Check subscription complete");
        }
    }

    public void OnEventActiveCompleted(bool success, int error, string activeProduct)
    {
        // Parses like OnEventCheckSubscriptionCompleted. On success it also clears the code field
        // and stores the phone number and code. The server popup is shown for every result, and
        // error picks the message.
        int[] activeProductArray = new int[16];
        int count = 0;
        if (success == true)
        {
            activeProduct = activeProduct + ",";
            while (activeProduct != string.Empty)
            {
                string temp = activeProduct.Substring(0, activeProduct.IndexOf(","));
                activeProductArray.SetValue(int.Parse(temp), count);
                activeProduct = activeProduct.Substring(activeProduct.IndexOf(",") + 1);
                count++;
            }
            for (int i = 0; i < 16; i++)
            {
                SaveLockLesson(activeProductArray[i], "true");
            }
            txtActiveCode.GetComponent<InputField>().text = string.Empty;
            SaveUser();
            SetLock();
            SetupInAppPurchaseMenu();
        }
        Common.Api.OnServerPopup(error);
    }


    public void OnEventCheckVersionComplete(bool isUpdate, string urlUpdateRespone, string descriptionCode)
    {
        // When an update is available, the URL and description are stored for OnUpdateClick and
        // the update panel is opened; otherwise the closing interaction runs.
        if (isUpdate)
        {
            urlUpdate = urlUpdateRespone;
            updateDescription.GetComponent<Text>().text = descriptionCode;
            panelUpdateOn.Interact();
        }
        else
        {
            panelUpdateOff.Interact();
        }
    }

    public void OnSendProductPurchase(string productId)
    {
        APIManager.Api.InAppPurchase(Common.Api.GetDeviceType(), Common.Api.GetDeviceID(), Common.Api.GetAppVersion(), productId, Common.Api.GetPublisher());
    }

    public void OnCardPurchase()
    {
        // The card's product comes from purController.productIdCard, and the telco is the name of
        // the toggle that is on in cardNetwork.
        string productName = ProductName(purController.productIdCard);
        string Telco = GetActive(cardNetwork.GetComponent<ToggleGroup>()).name;
        string SDT = cardSDT.GetComponent<InputField>().text;
        string Serial = cardSerial.GetComponent<InputField>().text;
        string Code = cardCode.GetComponent<InputField>().text;
        // The request is sent only when phone, serial and code are all filled, with the waiting
        // menu shown; otherwise popup 3 is shown.
        if (productName != string.Empty && SDT != string.Empty && Serial != string.Empty && Code != string.Empty)
        {
			MenuWaiting.SetActive(true);
            APIManager.Api.CardPurchase(productName, Telco, SDT, Serial, Code, Common.Api.GetAppVersion(), Common.Api.GetDeviceID(), Common.Api.GetDeviceType(), Common.Api.GetPublisher());
        }

        else
        {
            Common.Api.OnServerPopup(3);
        }
    }

    public void OnInputFieldActiveCode()
    {
        // Each call checks the current length, which includes dashes already inserted: "ABCD"
        // becomes "ABCD-" (5), then three more characters reach 8 and get a second dash, as in
        // "ABCD-EFG-".
        switch (txtActiveCode.GetComponent<InputField>().text.Length)
        {
            case 4:
                txtActiveCode.GetComponent<InputField>().text = txtActiveCode.GetComponent<InputField>().text + "-";
                break;
            case 8:
                txtActiveCode.GetComponent<InputField>().text = txtActiveCode.GetComponent<InputField>().text + "-";
                break;
        }
    }

    public void OnActive()
    {
        phoneNumber = txtPhoneNumber.GetComponent<InputField>().text;
       
        string temp = txtActiveCode.GetComponent<InputField>().text;
        // Spaces are removed, but dashes stay and count toward the lengths checked below.
        temp = temp.Replace(" ", string.Empty);

        // A code sent to the server must be at least 12 characters long; shorter text leaves
        // activeCode empty, which leads to error 3 below.
        if ((temp.Length >= 12))
        {
            activeCode = temp;
        }
        else
        {
            activeCode = string.Empty;
        }

        // A code of 2 to 9 characters is checked locally against a number built from the current
        // hour, day, month and year. A match unlocks lessons 1 to 12 with no server call, shows
        // popup 1 and returns. This range does not overlap the 12-character minimum, so a code is
        // checked either here or by the server, never both.
        if (temp.Length > 1 && temp.Length < 10)
        {
            int hour = System.DateTime.Now.Hour;
            int day = 0;
            int month = 0;
            int year = 0;
            hour = System.DateTime.Now.Hour;
            day = System.DateTime.Now.Date.Day;
            month = System.DateTime.Now.Month;
            year = System.DateTime.Now.Year;
            int final = hour * hour * hour + hour * day * day * day + hour*year*year + day*year - hour*month*month*month*month;
            final = Mathf.Abs(final);
            int enteredCode;
            if (int.TryParse(temp, out enteredCode) && enteredCode == final)
            {
                for (int i = 0; i < 12; i++)
                {
                    SaveLockLesson(i + 1, "true");
                }
                SetLock();
                Common.Api.OnServerPopup(1);
                Debug.Log(System.DateTime.Now.Hour);
                Debug.Log(System.DateTime.Now.Date.Day);
                Debug.Log(System.DateTime.Now.Month);
                Debug.Log(System.DateTime.Now.Year);
				return;
            }
        }
        if (phoneNumber != string.Empty && activeCode != string.Empty)
        {
            if (Common.Api.IsValidMobile(phoneNumber))
            {
                // Builds a list of lessons already unlocked on this device, so lessons 2 and 5
                // give "2,5"; the trailing comma is dropped when the list is not empty.
                string lessonUnlock = string.Empty;
                for (int idDay = 0; idDay < lockDay.Length; idDay++)
                {
                    if (GetLockLesson(idDay + 1) != string.Empty)
                    {
                        if (Convert.ToBoolean(GetLockLesson(idDay + 1)))
                        {
                            lessonUnlock = lessonUnlock + (idDay + 1) + ",";
                        }
                    }
                }
                if (lessonUnlock.Length >= 2)
                {
                    lessonUnlock = lessonUnlock.Substring(0, lessonUnlock.Length - 1);
                }
				MenuWaiting.SetActive(true);
                APIManager.Api.ActivationCode(Common.Api.GetDeviceID(), Common.Api.GetDeviceType(), Common.Api.GetPublisher(), Common.Api.GetAppVersion(), phoneNumber, activeCode, lessonUnlock);
            }
            else
            {
                {
                    // An invalid phone number goes to the same completion handler as error 99;
                    // with success false, the handler only shows the popup.
                    var isSuccess = false;
                    var error = 99;
                    var activeProduct = "0";
                    OnEventActiveCompleted(isSuccess, error, activeProduct);
                }
            }
        }
        else
        {
            // A missing phone number or activation code is reported as error 3.
            var isSuccess = false;
            var error = 3;
            var activeProduct = "0";
            OnEventActiveCompleted(isSuccess, error, activeProduct);
        }
    }

    public void OnCheckSystemUpdate()
    {
        // Sends the saved phone number, which is empty if none was stored.
        APIManager.Api.CheckSystemUpdate(Common.Api.GetAppVersion(), Common.Api.GetDeviceType(), Common.Api.GetDeviceID(), Common.Api.GetPublisher(), GetPhoneNumber());
    }

    public void SaveUser()
    {
        // OnEventActiveCompleted calls this after a successful activation.
        SavePhoneNumber(phoneNumber);
        SaveActivationCode(activeCode);
    }

    public static string GetLockLesson(int lesson)
    {
        // Returns an empty string when the lesson was never saved, and callers treat that the same
        // as locked.
        return PlayerPrefs.GetString("Lock-Day" + lesson, string.Empty);
    }

    public static void SaveLockLesson(int lesson, string status)
    {
        PlayerPrefs.SetString("Lock-Day" + lesson, status);
    }

    public static void SaveActivation(int active)
    {
        PlayerPrefs.SetInt("Activation", active);

    }

    public static int GetActivation()
    {
        return PlayerPrefs.GetInt("Activation", 0);

    }
    public static void SavePhoneNumber(string phoneNumber)
    {
        PlayerPrefs.SetString("PhoneNumber", phoneNumber);

    }

    public static string GetPhoneNumber()
    {
        return PlayerPrefs.GetString("PhoneNumber", string.Empty);

    }

    public static void SaveActivationCode(string ActivationCode)
    {
        PlayerPrefs.SetString("ActivationCode", ActivationCode);
    }

    public static string GetActivationCode()
    {
        return PlayerPrefs.GetString("ActivationCode", string.Empty);
    }

    public static void SaveCountryCode(string CountryCode)
    {
        PlayerPrefs.SetString("CountryCode", CountryCode);
    }

    public static string GetCountryCode()
    {
        return PlayerPrefs.GetString("CountryCode", string.Empty);
    }
}

/*
 * Drives a purchase menu with four boards (IAP, card, activation code, others) and four matching
 * tab buttons. Each OnPanel method first hides every board through OffAllPanel and then shows its
 * own. It makes its own tab button non-interactable and re-enables the other three, so the
 * selected tab cannot be clicked again. OnPurchaseMenu and OnActiveMenu choose which tab buttons
 * are visible, then open the IAP or activation board. Product choices are kept in public int
 * fields, and the IAP carousel position is kept in step with an Animator integer named State.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PurchaseController : MonoBehaviour
{
	public GameObject boardCard;
	public GameObject CardListProducts;
	public GameObject CardInfor;
	public GameObject CardScrollView;
	public GameObject boardIAP;
	public GameObject boardActive;
	public GameObject boardOthers;
	public GameObject btnIAP;
	public GameObject btnActiveCode;
	public GameObject btnOthers;
	public GameObject btnCards;
	public Button b_btnIAP;
	public Button b_btnActiveCode;
	public Button b_btnOthers;
	public Button b_btnCards;
	public AC.Interaction offBtnActive;
	public AC.Interaction onBtnActive;
	public AC.Interaction OffBtnPurchase;
	public AC.Interaction OnBtnPurchase;
	[HideInInspector]
	public Animator iapProduct;
	public int limitProduct;
	public int limitIAPProduct;
	public int productIAP;
	public int productIdCard = 1;
	public int productIdOnlinePayment = 1;
	public int productIdBanking = 1;
	
	[HideInInspector]
	public string stsIAP = "onIAP";
	[HideInInspector]
	public string stsCard = "onCard";
	[HideInInspector]
	public string stsActivation = "onActivation";
	[HideInInspector]
	public string stsOther = "onOther";
	[HideInInspector]
	public string stsBanking  = "onBanking";
	[HideInInspector]
	public string stsNganluong  = "onNganluong";
	[HideInInspector]
	public string stsGift  = "onGift";
	void Awake ()
	{		
		
	}

	public void OnPurchaseMenu()
	{	
		// Every board is activated and then deactivated before the IAP board opens, so each
		// board's GameObject goes through an active state once, but only the IAP board ends up
		// visible.
		OnAllPanel();
		OffAllPanel();		
		SetUpPurChaseMenu();
		SetupPanelPurchaseON();
	}
	
	public void OnActiveMenu()
	{
		OffAllPanel();
		SetUpActiveMenu();
		OnPanelActive();
	}
		
	void SetupPanelPurchaseON()
	{		
		OnPanelIAP();
	}
	
	public void SaveDefaultStatePurchaseMenu() 
	{
		
	}

	public void SaveStatePurchaseMenu() 
	{
	
	}
	
	public void SetupMainMenu()
	{
		onBtnActive.Interact();
		OnBtnPurchase.Interact();
	}
	
	/// <summary>
	/// Only the activation-code tab is shown in this mode; SetUpPurChaseMenu below shows exactly
	/// the other three.
	/// </summary>
	void SetUpActiveMenu()
	{		
		btnActiveCode.SetActive(true);
		btnIAP.SetActive(false);
		btnCards.SetActive(false);
		btnOthers.SetActive(false);
	}
	
	void SetUpPurChaseMenu()
	{		
		btnActiveCode.SetActive(false);
		btnIAP.SetActive(true);
		btnCards.SetActive(true);
		btnOthers.SetActive(true);
	}
	
	public void OnPanelCard()
	{		
		OffAllPanel();
		boardCard.SetActive(true);
		CardInfor.SetActive(false);
		CardListProducts.SetActive(true);
		b_btnCards.interactable = false;
		b_btnIAP.interactable = true;
		b_btnOthers.interactable = true;
		b_btnActiveCode.interactable = true;		
	}
	
	/// <summary>
	/// Swaps the product list for the info form and records the chosen id unchanged. It then starts
	/// the GameManager caret coroutine on the cardCode, cardSDT and cardSerial input fields.
	/// </summary>
	public void CardProductChossed(int productId)
	{				
		CardListProducts.SetActive(false);
		SetProductIDCardPayment(productId);		
		CardInfor.SetActive(true);
		StartCoroutine(GameManager.Instance.SetInputFieldCaret(GameManager.Instance.cardCode.GetComponent<InputField>()));
		StartCoroutine(GameManager.Instance.SetInputFieldCaret(GameManager.Instance.cardSDT.GetComponent<InputField>()));
		StartCoroutine(GameManager.Instance.SetInputFieldCaret(GameManager.Instance.cardSerial.GetComponent<InputField>()));
	}
	
	
	public void OnPanelIAP()
	{
		
		OffAllPanel();
		boardIAP.SetActive(true);
		b_btnCards.interactable = true;
		b_btnIAP.interactable = false;
		b_btnOthers.interactable = true;
		b_btnActiveCode.interactable = true;		
	}
	
	public void OffButtonPurchase()
	{
		btnActiveCode.SetActive(false);
		btnCards.SetActive(false);
		btnIAP.SetActive(false);
		btnOthers.SetActive(false);
	}
	public void OnButtonIAP()
	{		
		btnIAP.SetActive(true);		
	}
	
	public void OnButtonCard()
	{	
		btnCards.SetActive(true);
	}
	
	public void OnButtonOthers()
	{		
		btnOthers.SetActive(true);
	}
	
	public void OnButtonActive()
	{		
		btnActiveCode.SetActive(true);
	}
	
	public void OnPanelActive()
	{		
		OffAllPanel();
		boardActive.SetActive(true);
		StartCoroutine(GameManager.Instance.SetInputFieldCaret(GameManager.Instance.txtActiveCode.GetComponent<InputField>()));
		StartCoroutine(GameManager.Instance.SetInputFieldCaret(GameManager.Instance.txtPhoneNumber.GetComponent<InputField>()));
		// Prefills the phone field with whatever GameManager.GetPhoneNumber returns each time this
		// board opens.
		GameManager.Instance.txtPhoneNumber.GetComponent<InputField>().text = GameManager.GetPhoneNumber();
		b_btnCards.interactable = true;
		b_btnIAP.interactable = true;
		b_btnOthers.interactable = true;
		b_btnActiveCode.interactable = false;			
	}
	
	public void OnPanelOthers()
	{	
		OffAllPanel();
		boardOthers.SetActive(true);
		b_btnCards.interactable = true;
		b_btnIAP.interactable = true;
		b_btnOthers.interactable = false;
		b_btnActiveCode.interactable = true;
	}
	
	void OffAllPanel()
	{
		boardActive.SetActive(false);
		boardOthers.SetActive(false);
		boardIAP.SetActive(false);
		boardCard.SetActive(false);
	}
	void OnAllPanel()
	{
		boardActive.SetActive(true);
		boardOthers.SetActive(true);
		boardIAP.SetActive(true);
		boardCard.SetActive(true);
	}
		
	/// <summary>
	/// Stores the index shifted by one, so choice 0 becomes product id 1 and choice 2 becomes 3;
	/// SetProductIDCardPayment below stores its argument without this shift.
	/// </summary>
	public void SetProductIDOnlinePayment(int product)
	{
		productIdOnlinePayment = product+1;
	}
	
	public void SetProductIDBanking(int product)
	{
		productIdBanking = product+1;
	}
	public void SetProductIDCardPayment(int product)
	{
		productIdCard = product;
	}

    public void NextIAPProduct()
    {
        // Advances State by one and copies it back into productIAP. With limitIAPProduct 3 and
        // productIAP 2, one call moves to 3 and further calls do nothing. The guard tests
        // productIAP, not State, so the two must start in step for the bound to apply.
        if (productIAP < limitIAPProduct)
        {
            iapProduct.SetInteger("State", iapProduct.GetInteger("State") + 1);
            productIAP = iapProduct.GetInteger("State");
        }
    }

    public void BackIAPProduct()
    {
        // Floor of 1: from productIAP 2 a call moves to 1, and at 1 nothing changes.
        if (productIAP > 1)
        {
            iapProduct.SetInteger("State", iapProduct.GetInteger("State") - 1);
            productIAP = iapProduct.GetInteger("State");
        }
    }

    public void StartScroll(BaseEventData eventData)
    {
        // The hard cast throws an InvalidCastException if the event data is not pointer data;
        // otherwise the method only logs the horizontal drag delta.
        PointerEventData pointer_eventData = (PointerEventData)eventData;
        Debug.Log("start scroll " + pointer_eventData.delta.x);
    }

    public void EndScroll(BaseEventData eventData)
    {
        PointerEventData pointer_eventData = (PointerEventData)eventData;
        Debug.Log("End Scroll " + pointer_eventData.delta.x);
    }

    // Save player prefs
    public static void SaveStatusMenu(string MenuName, bool StatusMenu)
    {
        // bool.ToString gives "True" or "False", so GetStatusMenu returns one of those or an empty
        // string for a key never saved.
        PlayerPrefs.SetString(MenuName, StatusMenu.ToString());
    }

    public static string GetStatusMenu(string MenuName)
    {
        return PlayerPrefs.GetString(MenuName, string.Empty);
    }
}

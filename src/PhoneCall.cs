/*
 * Keypad that dials a number into a Text and checks it against an expected number. Onclick appends
 * digits up to 10 characters. Each call method compares the text and either runs CallAction with
 * the correct sprite or shows the wrong state for 2 seconds, after which the number is cleared.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using AC;

public class PhoneCall : MonoBehaviour {
	public Button[] number;
	public Button CallButton;
	public Button DeleteButton;
	public Interaction CallAction;
	public Text phoneNumber;
	public string phoneNumberCall;
	public Sprite normal;
	public Sprite wrong;
	public Sprite correct;
	public Image chimcanhcut;

	void Start()
	{
		phoneNumber.text = string.Empty;
	}

	void Update()
	{

	}

	public void Onclick(string id)
	{
		// ToCharArray().Length equals the text length, so input stops at 10 characters.
		if(phoneNumber.text.ToCharArray().Length < 10)
		{
			phoneNumber.text+= id;
		}
	}

	public void OnCallAllLesson()
	{
		if(phoneNumber.text == phoneNumberCall)
		{
			CallAction.Interact();
			chimcanhcut.sprite = correct;
		}
		else
		{
			StartCoroutine(CallWrongAction());
		}
	}

	public void OnDelete()
	{
		phoneNumber.text = string.Empty;
	}

	public void OnCall()
	{
		// Unlike the other call methods, this one compares against a fixed number rather than
		// phoneNumberCall.
		if(phoneNumber.text == "113")
		{
			CallAction.Interact();
			chimcanhcut.sprite = correct;
		}
		else
		{
			StartCoroutine(CallWrongAction());
		}
	}

	public void OnPhoneCall()
	{
		if (phoneNumber.text == phoneNumberCall)
		{			
			chimcanhcut.sprite = correct;
			// Here CallAction runs one second after the correct sprite shows, whereas
			// OnCallAllLesson runs it at once.
			StartCoroutine(CallRightAction());
		}
		else
		{
			StartCoroutine(CallWrongAction());
		}
	}

	IEnumerator CallRightAction()
	{
		yield return new WaitForSeconds(1);
		CallAction.Interact();
	}

	IEnumerator CallWrongAction()
	{
		phoneNumber.color = Color.red;
		chimcanhcut.sprite = wrong;
		yield return new WaitForSeconds(2);
		phoneNumber.text = string.Empty;
		phoneNumber.color = Color.black;
		chimcanhcut.sprite = normal;
	}
}

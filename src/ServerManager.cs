/*
 * Keeps itself alive across scene loads and logs into PlayFab with the device's unique identifier
 * as a custom id, creating the account on first use. Only after a successful login does it read
 * title data. Known keys fill the update texts, store links, rating flags and server version. If
 * the Android rating flag is set, the two rating buttons are shown, and when the server version
 * exceeds the built-in one an update popup opens.
 */
using System.Collections;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;

public class ServerManager : MonoBehaviour
{
	
	
	public GameObject updatePrefab;
	[HideInInspector]
	public string textVNUpdate;
	[HideInInspector]
	public string textENUpdate;
	[HideInInspector]
	public string androidLink;
	[HideInInspector]
	public string iosLink;
	[HideInInspector]
	public string windowLink;
	[HideInInspector]
	public string macOSLink;
	private bool isLoaded;
	private bool rateIOSEnable;
	private bool rateAndroidEnable;

	private int thisVersion = 3;
	private int serverVersion = 1;
	

	private void Awake()
	{
        DontDestroyOnLoad(gameObject);
	}
	// Use this for initialization
	void Start () {
		PlayFabSettings.TitleId = "YOUR_PLAYFAB_TITLE_ID";
		
		Login();
	}

	#region Login Methods

	public void Login()

	{



		var request = new LoginWithCustomIDRequest

		{

			CreateAccount = true,

			TitleId = PlayFabSettings.TitleId,

			CustomId = GetDeviceID()

		};



		PlayFabClientAPI.LoginWithCustomID(request, (result) =>

		{

			if (result.NewlyCreated)

			{

				

				Debug.Log("(new account)");

			}

			else

			{
				

				Debug.Log("(existing account)");

			}



			// Title data is requested only inside the success callback; on a login error nothing
			// is fetched and every field keeps its default.
			GetDataUpdate();



			Debug.Log("Login Playfab Success");

		}, (error) =>

		{

			Debug.Log("Error logging in player with Playfab");

		});



	}






	public void GetDataUpdate()
	{
		var request = new GetTitleDataRequest
		{

		};
		PlayFabClientAPI.GetTitleData(request, result =>
		{
			if (result.Data == null)
			{
				Debug.Log("No user data available");
			}
			else
			{
				foreach (var item in result.Data)
				{
					if(item.Key == "textVNUpdate")
					{
						textVNUpdate = item.Value;
					}
					if(item.Key == "textENUpdate")
					{
						textENUpdate = item.Value;
					}
					if(item.Key == "androidLink")
					{
						androidLink = item.Value;
					}
					if(item.Key == "iOSLink")
					{
						iosLink = item.Value;
					}
					if(item.Key == "windowLink")
					{
						windowLink = item.Value;
					}
					if(item.Key == "macOSLink")
					{
						macOSLink = item.Value;
					}
					if(item.Key == "rateIOSEnable")
					{
						Debug.Log(item.Value);
						// bool.Parse accepts only true or false in any letter case. Any other
						// value, like a non-numeric gameVersion for int.Parse below, throws inside
						// the loop, so the remaining keys, isLoaded and the version check are
						// skipped.
						rateIOSEnable = bool.Parse(item.Value);
					}
					if(item.Key == "rateAndroidEnable")
					{
						Debug.Log(item.Value);
						rateAndroidEnable = bool.Parse(item.Value);
					}

					if(item.Key == "gameVersion")
					{
						Debug.Log(item.Value);
						serverVersion = int.Parse(item.Value);
					}
				}

				isLoaded = true;

				if(rateAndroidEnable)
				{
					GameManager.Instance.ratingButton1.SetActive(true);
					GameManager.Instance.ratingButton2.SetActive(true);
				}

				// With thisVersion 3, a server gameVersion of 4 opens the popup while 3 or lower
				// does not; without the key serverVersion stays 1.
				if(thisVersion < serverVersion)
				{
					OnPopUpUpdate();
				}
				Debug.Log("Get player Statistic done");
			}

		}, error =>
		{
			Debug.Log("Got error retrieving user data:");
		});
	}


    #endregion

    
	#region Other Methods

	public string GetDeviceID()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}



	/// <summary>
	/// Waits for the WWW download to finish, then writes the downloaded image into the given
	/// texture.
	/// </summary>
	IEnumerator LoadImage(string avatarUrl, Texture2D textFb2)
	{

		WWW url = new WWW(avatarUrl);

		yield return url;

		url.LoadImageIntoTexture(textFb2);

	}


	public void OnPopUpUpdate()
	{

		// The popup appears only when rateAndroidEnable is true and title data has loaded, so a
		// version mismatch alone shows nothing.
		if(!rateAndroidEnable)
		{
			return;
		}

		if(isLoaded)
		{
			GameObject popup = Instantiate(updatePrefab);
			popup.SetActive(true);
			popup.transform.localScale = Vector3.zero;
			// Passing false keeps the popup's local transform, including the zero scale set above,
			// when it is parented under the object named Canvas.
			popup.transform.SetParent (GameObject.Find("Canvas").transform, false);
			popup.GetComponent<Ricimi.Popup>().Open();
			if(LanguageController.Instance.isVNlangugage)
			{
				popup.GetComponent<UpdatePopUp>().Load(textVNUpdate, androidLink, iosLink, windowLink, macOSLink);
			}
			else
			{
				popup.GetComponent<UpdatePopUp>().Load(textENUpdate, androidLink, iosLink, windowLink, macOSLink);
			}
		}

	}

    #endregion
	

}

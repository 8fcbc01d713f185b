using UnityEngine;
using UnityEngine.UI;

public class UpdatePopUp : MonoBehaviour
{
	public Text text;
	private string link;

	// Shows the text and keeps the link of the platform the game runs on; the desktop players
	// other than macOS take the Windows one.
	public void Load(string description, string androidLink, string iosLink, string windowLink, string macOSLink)
	{
		text.text = description;
		switch (Application.platform)
		{
			case RuntimePlatform.Android:
				link = androidLink;
				break;
			case RuntimePlatform.IPhonePlayer:
				link = iosLink;
				break;
			case RuntimePlatform.OSXPlayer:
				link = macOSLink;
				break;
			default:
				link = windowLink;
				break;
		}
	}

	public void OnUpdateClick()
	{
		Application.OpenURL(link);
	}
}

using UnityEngine;

public class LanguageController : MonoBehaviour
{
	public static LanguageController Instance;
	public bool isVNlangugage;

	void Awake()
	{
		Instance = this;
		SetupLanguage();
	}

	// Follows the "VietNamese" flag that APIManager saves from the detected location.
	public void SetupLanguage()
	{
		if (ES2.Exists("VietNamese"))
		{
			isVNlangugage = ES2.Load<bool>("VietNamese");
		}
	}
}

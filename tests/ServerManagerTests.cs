/*
 * Feeds PlayFab title data to the main menu and checks what ServerManager does with it: the rating
 * buttons, an update popup in the saved language, and the popup's link. Start writes key and value
 * pairs, then loads without wiping, so each test calls Play.Fresh first and saves any other values
 * before calling Start.
 */
using PlayFab;
using UnityEngine;
using Xunit;

// The update offer that ServerManager reads from PlayFab's title data.
public class ServerManagerTests
{
    static void Start(params string[] titleData)
    {
        // The arguments come in pairs, a key followed by its value.
        for (int i = 0; i < titleData.Length; i += 2)
            PlayFabClientAPI.titleData[titleData[i]] = titleData[i + 1];
        Play.Load("MainMenu", false);
    }

    [Theory]
    [InlineData(true, "Có bản mới")]
    [InlineData(false, "A new version")]
    public void ANewerGameVersionOpensTheUpdatePopupInTheLanguage(bool vietnamese, string text)
    {
        Play.Fresh();
        ES2.Save(vietnamese, "VietNamese");
        // With gameVersion 4 and rating enabled, the popup appears and both rating buttons show.
        Start("gameVersion", "4", "rateAndroidEnable", "true", "textVNUpdate", "Có bản mới", "textENUpdate", "A new version",
            "androidLink", "https://example.com/android", "windowLink", "https://example.com/windows");
        Assert.True(GameManager.Instance.ratingButton1.activeSelf && GameManager.Instance.ratingButton2.activeSelf);
        GameObject popup = Play.Find("UpdatePopup(Clone)");
        // The popup is a clone under Canvas at unit scale, and its text follows the saved
        // VietNamese flag.
        Assert.Same(Play.Find("Canvas").transform, popup.transform.parent);
        Assert.Equal(Vector3.one, popup.transform.localScale);
        Assert.Equal(text, popup.GetComponent<UpdatePopUp>().text.text);
        // In these tests the update button opens windowLink, not androidLink.
        popup.GetComponent<UpdatePopUp>().OnUpdateClick();
        Assert.Equal(1, Play.Count("Application.OpenURL(https://example.com/windows)"));
    }

    [Theory]
    [InlineData(null, "true")]
    [InlineData("3", "true")]
    [InlineData("4", "false")]
    public void NoPopupWithoutANewerVersionAndRating(string version, string rate)
    {
        Play.Fresh();
        // Covers a missing version, version 3, and version 4 with rating disabled. None of them
        // gives a popup, and the first rating button follows rateAndroidEnable.
        Start(version == null ? new[] { "rateAndroidEnable", rate } : new[] { "rateAndroidEnable", rate, "gameVersion", version });
        Assert.Null(Play.Find("UpdatePopup(Clone)"));
        Assert.Equal(rate == "true", GameManager.Instance.ratingButton1.activeSelf);
    }

    [Fact]
    public void AnUnreadableRatingFlagEndsTheCallbackBeforeThePopup()
    {
        Play.Fresh();
        // "yes" is not a readable boolean. The callback stops at that point, so neither the popup
        // nor the later statistics step happens.
        Start("gameVersion", "4", "rateAndroidEnable", "true", "rateIOSEnable", "yes");
        Assert.Null(Play.Find("UpdatePopup(Clone)"));
        Assert.Equal(0, Play.Count("Get player Statistic done"));
    }

    [Fact]
    public void TheFirstStartMakesTheAccountAndTheServerManagerOutlivesAReload()
    {
        // The first load creates an account. The second load keeps saved data and the same
        // ServerManager object, and logs an existing account.
        Play.Load("MainMenu");
        ServerManager first = Play.One<ServerManager>();
        Assert.Equal(1, Play.Count("(new account)"));
        Play.Load("MainMenu", false);
        Assert.True(first != null);
        Assert.Equal(1, Play.Count("(existing account)"));
    }
}

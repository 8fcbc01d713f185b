/*
 * Checks main menu jobs that go through the game's web API, answered here by the tests'
 * WebApiServer: activation codes, phone cards, the subscription check, update messages, location
 * and purchase reports. Input is typed as Play.Type lines, and sent requests are read back with
 * Play.Request. Answers arrive asynchronously, so Play.Until waits for the error text before
 * asserting. Result callbacks such as OnEventActiveCompleted are also called directly, to test how
 * results are handled without sending a request.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;

// The main menu's jobs that go through the game's web API.
public class WebApiTests
{
    [Fact]
    public void AnActivationCodeIsSentAndRefused()
    {
        Play.MainMenu();
        // Opening the activation menu, filling both fields and pressing OnActive sends
        // ValidateActivationCodeV3 with the phone and the code.
        Play.Type("PurchaseController OnActiveMenu", "txtPhoneNumber text 0912345678", "txtActiveCode text ABCD-EFGH-IJKL", "GameManager OnActive");
        Dictionary<string, string> request = Play.Request("ValidateActivationCodeV3");
        Play.Until(() => Play.Text("txtError") != "");
        Assert.Equal("0912345678", request["Phone"]);
        Assert.Equal("ABCD-EFGH-IJKL", request["ActivationCode"]);
        // The server's refusal shows its message, hides the waiting menu and saves no activation
        // code.
        Assert.Equal("Mã kích hoạt không tồn tại", Play.Text("txtError"));
        Assert.False(GameManager.Instance.MenuWaiting.activeSelf);
        Assert.Equal("", GameManager.GetActivationCode());
    }

    [Fact]
    public void TheActivationFieldsAreCheckedBeforeAnyRequest()
    {
        Play.MainMenu();
        // A missing phone is refused before any request, and so is a phone without its leading 0.
        // No "API Active" line is logged.
        Play.Type("PurchaseController OnActiveMenu", "txtActiveCode text ABCD-EFGH-IJKL", "GameManager OnActive");
        Assert.Equal("Bạn vui lòng nhập đầy đủ thông tin", Play.Text("txtError"));
        Play.Type("txtPhoneNumber text 912345678", "GameManager OnActive");
        Assert.Equal("Xin vui lòng nhập đúng số điện thoại", Play.Text("txtError"));
        Assert.Equal(0, Play.Count("API Active"));

        // A dash is added when the text is 4 or 8 characters long. ABCD and ABCD-EFG each gain
        // one, while ABCD-E does not.
        Play.Type("txtActiveCode text ABCD", "GameManager OnInputFieldActiveCode");
        Assert.Equal("ABCD-", Play.Text("txtActiveCode"));
        Play.Type("txtActiveCode text ABCD-EFG", "GameManager OnInputFieldActiveCode");
        Assert.Equal("ABCD-EFG-", Play.Text("txtActiveCode"));
        Play.Type("txtActiveCode text ABCD-E", "GameManager OnInputFieldActiveCode");
        Assert.Equal("ABCD-E", Play.Text("txtActiveCode"));
    }

    [Fact]
    public void ASuccessfulActivationUnlocksTheListedLessonsAndSavesTheUser()
    {
        Play.MainMenu();
        GameManager game = GameManager.Instance;
        game.phoneNumber = "0912345678";
        game.activeCode = "ABCD-EFGH-IJKL";
        // A success answer of "2,3" unlocks lessons 2 and 3 only, and saves the phone and the
        // code.
        game.OnEventActiveCompleted(true, 1, "2,3");
        Assert.False(Play.Locked(2));
        Assert.False(Play.Locked(3));
        Assert.True(Play.Locked(4));
        Assert.Equal("0912345678", GameManager.GetPhoneNumber());
        Assert.Equal("ABCD-EFGH-IJKL", GameManager.GetActivationCode());
        Assert.Equal("Kích hoạt thành công", Play.Text("txtError"));
    }

    [Fact]
    public void APhoneCardIsSentWithItsProductAndRefused()
    {
        Play.MainMenu();
        // Card product 2 is sent as ProductID B5, and the mobile operator comes from the toggle
        // that is switched on.
        Play.Type("PurchaseController OnPurchaseMenu", "PurchaseController OnPanelCard", "PurchaseController CardProductChossed 2",
            "MOBIFONE isOn true", "cardSDT text 0912345678", "cardSerial text 10000000001", "cardCode text 200000000002", "GameManager OnCardPurchase");
        Dictionary<string, string> request = Play.Request("ValidateCardInformation");
        Play.Until(() => Play.Text("txtError") != "");
        Assert.Equal("B5", request["ProductID"]);
        Assert.Equal("MOBIFONE", request["MobileOperator"]);
        Assert.Equal("10000000001", request["CardSerialNumber"]);
        Assert.Equal("200000000002", request["CardSecretCode"]);
        Assert.Equal("Thẻ cào điện thoại chưa được kích hoạt hoặc không tồn tại", Play.Text("txtError"));

        // With the card code emptied, the purchase is refused locally with the fill-in-all-fields
        // message.
        Play.Type("cardCode text", "GameManager OnCardPurchase");
        Assert.Equal("Bạn vui lòng nhập đầy đủ thông tin", Play.Text("txtError"));
    }

    [Fact]
    public void TheSubscriptionCheckAtStartLeavesTheLessonsLockedUntilOneSucceeds()
    {
        Play.MainMenu();
        // At start the menu sends CheckSubscription with the device id. Without a success answer,
        // lessons 2 to 12 stay locked.
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, Play.Request("CheckSubscription")["ApplicationID"]);
        for (int lesson = 2; lesson <= 12; lesson++)
            Assert.True(Play.Locked(lesson));
        // A success answer of "4,12" unlocks those two lessons, and lesson 5 stays locked.
        GameManager.Instance.OnEventCheckSubscriptionCompleted(true, 0, "4,12");
        Assert.False(Play.Locked(4));
        Assert.False(Play.Locked(12));
        Assert.True(Play.Locked(5));
    }

    [Fact]
    public void AnUpdateMessageIsShownAndItsLinkOpened()
    {
        Play.Fresh();
        // A queued server message becomes the update description, and OnUpdateClick opens its
        // link.
        Play.api.messages.Add(new[] { "Đã có bản mới", "https://example.com/update" });
        Play.MainMenu(false);
        Play.Until(() => Play.Text("updateDescription") != "");
        Assert.Equal("Đã có bản mới", Play.Text("updateDescription"));
        Assert.Equal(1, Play.Count("Interaction panelUpdateOn runs"));
        GameManager.Instance.OnUpdateClick();
        Assert.Equal(1, Play.Count("Application.OpenURL(https://example.com/update)"));
    }

    [Theory]
    [InlineData("VN", true)]
    [InlineData("US", false)]
    public void TheLocationSetsTheLanguage(string country, bool vietnamese)
    {
        Play.Fresh();
        // The country answered by the server sets the saved VietNamese flag and the language
        // controller's flag. CheckLocation then sets GameManager's flag the same way.
        Play.api.location = country;
        Play.MainMenu(false);
        Assert.Equal(vietnamese, ES2.Load<bool>("VietNamese"));
        Assert.Equal(vietnamese, LanguageController.Instance.isVNlangugage);
        GameManager.Instance.CheckLocation();
        Assert.Equal(vietnamese, GameManager.Instance.is_VietNamese);
    }

    [Fact]
    public void APurchaseIsReportedWithItsLesson()
    {
        Play.MainMenu();
        GameManager.Instance.OnSendProductPurchase("3");
        Assert.Equal("3", Play.Request("InAppPurchaseUpdate")["Lesson"]);
    }

    [Fact]
    public void AServerThatDoesNotAnswerIn10SecondsGivesPopupZero()
    {
        // Port 0 picks a free port. Nothing is ever written back to the game on this listener.
        TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        try
        {
            Play.Fresh();
            Scenes.apiUrl = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/";
            Play.Load("MainMenu", false);
            GameManager.Instance.MenuWaiting.SetActive(true);
            // There is no error at 9.5 s and there is code 0 by 10.5 s, so the request gives up at
            // 10 s and also hides the waiting menu.
            Play.Frames(9.5f);
            Assert.Equal("", Play.Text("txtError"));
            Play.Frames(1f);
            Assert.Equal("Đã xẩy ra lỗi trong quá trình xử lý \n Mã 0", Play.Text("txtError"));
            Assert.False(GameManager.Instance.MenuWaiting.activeSelf);
        }
        finally
        {
            silent.Stop();
        }
    }

    [Fact]
    public void CommonEncodesChecksPhonesAndNamesErrors()
    {
        Play.MainMenu();
        Common common = Common.Api;
        string text = "Kích hoạt 5.0 & a=b+c/d";
        // EncodeXor's output is not plain Base64 of the UTF-8 bytes, yet DecodeXor restores the
        // text, accents and URL-special characters included.
        Assert.NotEqual(Convert.ToBase64String(Encoding.UTF8.GetBytes(text)), common.EncodeXor(text));
        Assert.Equal(text, common.DecodeXor(common.EncodeXor(text)));

        // Numbers with a leading 0 pass at 10 digits and at 12 digits with surrounding spaces.
        // They fail at 9 or 13 digits, without the leading 0, with a letter, or when null or
        // empty.
        foreach (string phone in new[] { "0912345678", " 091234567890 " })
            Assert.True(common.IsValidMobile(phone));
        foreach (string phone in new[] { null, "", "912345678", "091234567", "0912345678901", "09123a5678" })
            Assert.False(common.IsValidMobile(phone));

        // Known codes show their own message. An unknown code such as 77 shows a generic text with
        // the code on a new line, and each call runs onMenuWarning.
        common.OnServerPopup(14);
        Assert.Equal("Thẻ cào điện thoại đã được Sử Dụng", Play.Text("txtError"));
        common.OnServerPopup(77);
        Assert.Equal("LỖI KHÔNG XÁC ĐỊNH \n77", Play.Text("txtError"));
        Assert.Equal(2, Play.Count("Interaction onMenuWarning runs"));
    }
}

/*
 * Checks main menu behaviour that runs locally: lesson locks and badges from saved data, the
 * in-app store, the purchase panel's boards and tabs, the IAP carousel, the screen mode, the link
 * buttons and the inventory restore. Most tests call Play.MainMenu, which starts a fresh player
 * and waits for the tests' local web API to answer. Passing false instead keeps saved data written
 * just before the call. The assertions read GameManager.Instance and its purController, so they
 * are only meaningful after the menu has loaded.
 */
using System.Linq;
using AC;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The main menu's jobs that need no server.
public class MainMenuTests
{
    [Fact]
    public void LocksAndBadgesFollowTheSavedState()
    {
        // Fresh runs before the saved values are written, and MainMenu(false) then loads without
        // wiping them.
        Play.Fresh();
        // The string "true" marks a lesson as unlocked. Lesson 3 opens with a white image, while
        // "false" leaves lesson 4 locked.
        PlayerPrefs.SetString("Lock-Day3", "true");
        PlayerPrefs.SetString("Lock-Day4", "false");
        ES2.Save(true, "exam1");
        // Global boolean 25 is cleared here and reads true after the load, so loading the menu
        // sets it.
        GlobalVariables.SetBooleanValue(25, false);
        Play.MainMenu(false);
        Assert.False(Play.Locked(3));
        Assert.Equal(new Color(255, 255, 255, 255), Play.Find("imageDay3").GetComponent<Image>().color);
        Assert.True(GlobalVariables.GetBooleanValue(25));
        Assert.True(Play.Locked(4));
        Assert.True(Play.Locked(2));
        Assert.True(GameManager.Instance.btnPurchase[2].activeSelf);
        Assert.False(GameManager.Instance.btnPurchase[3].activeSelf);
        Assert.True(GameManager.Instance.lessonExams[1].gameObject.activeSelf);
        Assert.False(GameManager.Instance.lessonExams[0].gameObject.activeSelf);
    }

    [Fact]
    public void InAppPurchasesAnswerUnpaidUnlessTheStoreSaysBought()
    {
        // The store singleton is fetched before the menu loads and keeps its purchased flags
        // between loads. That is why lesson5 is cleared in the finally block.
        UM_InAppPurchaseManager store = SA_Singleton<UM_InAppPurchaseManager>.instance;
        Play.MainMenu();
        Assert.True(store.IsInited);
        // Analytics tracking starts once for the menu load.
        Assert.Equal(1, Play.Count("GoogleAnalytics: tracking started"));
        // The purchase and the restore log one billing line. Because the store records no
        // purchase, the saved lock for lesson 2 reads empty and the lesson stays locked.
        GameManager.Instance.OnPurchaseProduct("survivalskill.lesson2");
        GameManager.Instance.RestorePurchase();
        Assert.Equal(1, Play.Count("Billing: purchase survivalskill.lesson2"));
        Assert.Equal("", GameManager.GetLockLesson(2));
        Assert.True(Play.Locked(2));

        // Once lesson5 is marked bought, a reload unlocks lesson 5 and reports it to the web API
        // as an InAppPurchaseUpdate with Lesson "5".
        store.SetPurchased("survivalskill.lesson5", true);
        try
        {
            Play.MainMenu();
            Assert.False(Play.Locked(5));
            Assert.Equal("5", Play.Request("InAppPurchaseUpdate")["Lesson"]);
        }
        finally
        {
            // This runs even when an assertion fails, so later tests still see lesson 5 as unpaid.
            store.SetPurchased("survivalskill.lesson5", false);
        }
    }

    /// <summary>
    /// Passes when the given board is the only active one of the four and every tab button except
    /// the given tab is interactable.
    /// </summary>
    static void Shown(PurchaseController purchase, GameObject board, Button tab)
    {
        GameObject[] boards = { purchase.boardIAP, purchase.boardCard, purchase.boardActive, purchase.boardOthers };
        Assert.Equal(new[] { board }, boards.Where(b => b.activeSelf));
        foreach (Button button in new[] { purchase.b_btnIAP, purchase.b_btnCards, purchase.b_btnActiveCode, purchase.b_btnOthers })
            Assert.Equal(button != tab, button.interactable);
    }

    [Fact]
    public void EachPanelLeavesOneBoardShownAndItsTabOff()
    {
        Play.MainMenu();
        PurchaseController purchase = GameManager.Instance.purController;
        // Loading the menu runs onBtnActive and OnBtnPurchase once each.
        Assert.Equal(1, Play.Count("Interaction onBtnActive runs"));
        Assert.Equal(1, Play.Count("Interaction OnBtnPurchase runs"));
        purchase.OnPurchaseMenu();
        Shown(purchase, purchase.boardIAP, purchase.b_btnIAP);
        // The IAP menu hides the activation code button and shows the cards and others buttons.
        Assert.False(purchase.btnActiveCode.activeSelf);
        Assert.True(purchase.btnCards.activeSelf && purchase.btnOthers.activeSelf);
        purchase.OnPanelCard();
        Shown(purchase, purchase.boardCard, purchase.b_btnCards);
        Assert.True(purchase.CardListProducts.activeSelf);
        Assert.False(purchase.CardInfor.activeSelf);
        purchase.OnPanelOthers();
        Shown(purchase, purchase.boardOthers, purchase.b_btnOthers);
        // The saved phone number shows in txtPhoneNumber once the activation menu opens, and that
        // menu hides btnIAP.
        GameManager.SavePhoneNumber("0987654321");
        purchase.OnActiveMenu();
        Shown(purchase, purchase.boardActive, purchase.b_btnActiveCode);
        Assert.False(purchase.btnIAP.activeSelf);
        Assert.Equal("0987654321", Play.Text("txtPhoneNumber"));

        // OffButtonPurchase hides btnActiveCode, and each OnButton call below shows its own button
        // again.
        purchase.OffButtonPurchase();
        Assert.False(purchase.btnActiveCode.activeSelf);
        purchase.OnButtonIAP();
        purchase.OnButtonCard();
        purchase.OnButtonOthers();
        purchase.OnButtonActive();
        Assert.True(purchase.btnIAP.activeSelf && purchase.btnCards.activeSelf && purchase.btnOthers.activeSelf && purchase.btnActiveCode.activeSelf);
    }

    [Fact]
    public void AChosenCardProductShowsTheFormWithItsCarets()
    {
        Play.MainMenu();
        PurchaseController purchase = GameManager.Instance.purController;
        purchase.OnPanelCard();
        // The card product index is stored as given, and the product list is swapped for the card
        // form.
        purchase.CardProductChossed(3);
        Assert.Equal(3, purchase.productIdCard);
        Assert.False(purchase.CardListProducts.activeSelf);
        Assert.True(purchase.CardInfor.activeSelf);
        // One frame lets the card code field build its caret child before the test reads the
        // caret's material. The caret uses the default UI material.
        Play.Frames(Host.Frame);
        CanvasRenderer caret = Play.Find("cardCode").transform.FindChild("cardCode Input Caret").GetComponent<CanvasRenderer>();
        Assert.Same(Graphic.defaultGraphicMaterial, caret.GetMaterial());
        // Unlike the card setter, these two store index plus one: 0 gives 1 and 2 gives 3.
        purchase.SetProductIDOnlinePayment(0);
        purchase.SetProductIDBanking(2);
        Assert.Equal(1, purchase.productIdOnlinePayment);
        Assert.Equal(3, purchase.productIdBanking);
    }

    [Fact]
    public void TheCarouselStepsWithinItsLimitsAndTheMenuStateIsKept()
    {
        Play.MainMenu();
        PurchaseController purchase = GameManager.Instance.purController;
        // Four Next calls stop at state 3, and four Back calls stop at product 1 with state 1, so
        // the carousel stays within 1 to 3 instead of wrapping.
        for (int i = 0; i < 4; i++)
            purchase.NextIAPProduct();
        Assert.Equal(3, purchase.iapProduct.GetInteger("State"));
        for (int i = 0; i < 4; i++)
            purchase.BackIAPProduct();
        Assert.Equal(1, purchase.productIAP);
        Assert.Equal(1, purchase.iapProduct.GetInteger("State"));

        // Both scroll handlers log the pointer's x delta, here 12 and -3.
        purchase.StartScroll(new PointerEventData { delta = new Vector2(12, 0) });
        purchase.EndScroll(new PointerEventData { delta = new Vector2(-3, 0) });
        Assert.Equal(1, Play.Count("start scroll 12"));
        Assert.Equal(1, Play.Count("End Scroll -3"));

        // A menu status that was never saved reads as empty, and saving true stores the string
        // "True".
        Assert.Equal("", PurchaseController.GetStatusMenu(purchase.stsIAP));
        PurchaseController.SaveStatusMenu(purchase.stsIAP, true);
        Assert.Equal("True", PurchaseController.GetStatusMenu(purchase.stsIAP));
    }

    [Fact]
    public void TheScreenModeReloadsTheMenuAndEscapeLeavesFullScreen()
    {
        // The test starts windowed. SetScreen switches to full screen and reloads the menu. After
        // one frame the old GameManager compares equal to null under Unity's destroyed-object
        // rule, and a new Instance has taken its place.
        Screen.fullScreen = false;
        Play.MainMenu();
        GameManager first = GameManager.Instance;
        first.SetScreen();
        Play.Frames(Host.Frame);
        Assert.True(Screen.fullScreen);
        Assert.True(first == null);
        Assert.True(GameManager.Instance != null);
        Assert.Equal("THU NHỎ MÀN HÌNH", Play.Text("txtSetScreen"));
        // Escape leaves full screen, and the screen button's label switches back to its windowed
        // text.
        Play.Type("key Escape");
        Assert.False(Screen.fullScreen);
        Assert.Equal("Toàn màn hình", Play.Text("txtSetScreen"));
    }

    [Fact]
    public void TheMenuButtonsOpenTheirLinksAndPanels()
    {
        Play.MainMenu();
        GameManager game = GameManager.Instance;
        // Each link button opens its own address once, and QuitGame calls Application.Quit. The
        // test host records all of these calls as log lines.
        game.Rate();
        game.OpenFacebookPage();
        game.OpenWebSite();
        game.QuitGame();
        Assert.Equal(1, Play.Count("Application.OpenURL(https://play.google.com/store/apps/details?id=com.example.survivalskill)"));
        Assert.Equal(1, Play.Count("Application.OpenURL(https://www.facebook.com/example-skills-page/?fref=ts)"));
        Assert.Equal(1, Play.Count("Application.OpenURL(http://kids-skills.example/)"));
        Assert.Equal(1, Play.Count("Application.Quit()"));

        game.txtPhoneNumber.GetComponent<InputField>().text = "0912345678";
        game.txtActiveCode.GetComponent<InputField>().text = "ABCD";
        // LoadUI empties both input fields.
        game.LoadUI();
        Assert.Equal("", game.txtPhoneNumber.GetComponent<InputField>().text + game.txtActiveCode.GetComponent<InputField>().text);
        // After these two calls ActivePanel has run twice.
        game.GetParentQuestion();
        game.CheckParentQuestion();
        Assert.Equal(2, Play.Count("Interaction ActivePanel runs"));

        // The purchase suggestion shows for either language. The activation suggestion shows only
        // while is_VietNamese is true.
        game.is_VietNamese = true;
        game.SetupSuggestMenu();
        Assert.True(game.btnSuggestPurchase.activeSelf && game.btnSuggestActive.activeSelf);
        game.is_VietNamese = false;
        game.SetupSuggestMenu();
        Assert.True(game.btnSuggestPurchase.activeSelf);
        Assert.False(game.btnSuggestActive.activeSelf);
    }

    [Fact]
    public void TheSavedInventoryIsAddedAtStartItemByItem()
    {
        Play.MainMenu();
        // SetInventory adds ids to a saved comma list. After the runtime items are cleared, a
        // reload that keeps saved data adds 10 and 11 back in that order.
        InventoryController.Api.SetInventory(10);
        InventoryController.Api.SetInventory(11);
        Assert.Equal("10,11", InventoryController.GetInventory());
        KickStarter.runtimeInventory.items.Clear();
        Play.MainMenu(false);
        Assert.Equal(new[] { 10, 11 }, KickStarter.runtimeInventory.items);
    }
}

// The scenes, built in code as Unity's scene files would hold them: each object under the name
// that the typed lines use, its fields wired before Awake. An AC interaction does what its action
// list would: where a script waits for a call back, the interaction makes it. Art is a blank
// placeholder: a named Sprite, a silent clip.
using System;
using System.Linq;
using AC;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    // The game's web API; a setting, pointed at the stand-in on this machine.
    public static string apiUrl;

    /// <summary>
    /// Each name here is what "load" and Application.LoadLevel accept, mapped to the method that
    /// builds that scene.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("MainMenu", MainMenu);
        Engine.RegisterScene("Exam", Exam);
        Engine.RegisterScene("CPR", Cpr);
        Engine.RegisterScene("BanhChung", BanhChung);
        Engine.RegisterScene("CatchFish", CatchFishScene);
        Engine.RegisterScene("Aquarium", Aquarium);
        Engine.RegisterScene("Skills", Skills);
    }

    /// <summary>
    /// The parent is set with worldPositionStays false, so the child keeps its own local transform.
    /// The active state is applied after parenting.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Every call makes a new object holding one component, so each component can be reached by its
    /// own name from typed lines.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        return Make(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// The interaction object sits at the scene root. Most calls pass no delegate, so actions stays
    /// null.
    /// </summary>
    static Interaction Act(string name, Action actions = null)
    {
        Interaction interaction = Add<Interaction>(name);
        interaction.actions = actions;
        return interaction;
    }

    /// <summary>
    /// The GameObject is returned rather than the InputField because the game's fields that hold
    /// these inputs are GameObjects.
    /// </summary>
    static GameObject Field(string name, GameObject parent)
    {
        return Add<InputField>(name, parent).gameObject;
    }

    static void MainMenu()
    {
        // UI objects are parented under Canvas. Boards under it start inactive until the game
        // turns them on.
        GameObject canvas = Make("Canvas");
        GameManager game = Add<GameManager>("GameManager");
        Common common = Add<Common>("Common");
        common.txtError = Add<Text>("txtError", canvas).gameObject;
        common.onMenuWarning = Act("onMenuWarning");
        // The URL is copied when the scene is built, so apiUrl must already be set at that point.
        Add<APIManager>("APIManager").ApiUrl = apiUrl;
        Add<InventoryController>("InventoryController");
        Add<LanguageController>("LanguageController");
        ServerManager server = Add<ServerManager>("ServerManager");
        // The update popup is created inactive under ServerManager, and its Popup, UpdatePopUp and
        // text are attached afterwards.
        server.updatePrefab = Make("UpdatePopup", server.gameObject, false);
        server.updatePrefab.AddComponent<Ricimi.Popup>();
        server.updatePrefab.AddComponent<UpdatePopUp>().text = Add<Text>("UpdateText", server.updatePrefab);

        PurchaseController purchase = Add<PurchaseController>("PurchaseController");
        game.purController = purchase;
        purchase.boardIAP = Make("boardIAP", canvas, false);
        purchase.iapProduct = Add<Animator>("IAPProducts", purchase.boardIAP);
        // The IAP animator starts with State 1 and product 1 of a limit of 3.
        purchase.iapProduct.SetInteger("State", 1);
        purchase.productIAP = 1;
        purchase.limitIAPProduct = 3;
        purchase.boardCard = Make("boardCard", canvas, false);
        purchase.CardListProducts = Make("CardListProducts", purchase.boardCard);
        purchase.CardInfor = Make("CardInfor", purchase.boardCard);
        purchase.CardScrollView = Make("CardScrollView", purchase.boardCard);
        game.cardSDT = Field("cardSDT", purchase.CardInfor);
        game.cardSerial = Field("cardSerial", purchase.CardInfor);
        game.cardCode = Field("cardCode", purchase.CardInfor);
        game.cardNetwork = Add<ToggleGroup>("cardNetwork", purchase.CardInfor).gameObject;
        // The three network toggles share one ToggleGroup, and only the first starts on. Each
        // toggle's object is named by its network, so typed lines can select it.
        foreach (string telco in new[] { "VIETTEL", "MOBIFONE", "VINAPHONE" })
        {
            Toggle toggle = Add<Toggle>(telco, game.cardNetwork);
            toggle.group = game.cardNetwork.GetComponent<ToggleGroup>();
            toggle.isOn = telco == "VIETTEL";
        }
        purchase.boardActive = Make("boardActive", canvas, false);
        game.txtPhoneNumber = Field("txtPhoneNumber", purchase.boardActive);
        game.txtActiveCode = Field("txtActiveCode", purchase.boardActive);
        purchase.boardOthers = Make("boardOthers", canvas, false);
        game.BankInformationPfs = Make("BankInformationPfs", purchase.boardOthers);
        purchase.b_btnIAP = Add<Button>("btnIAP", canvas);
        purchase.b_btnActiveCode = Add<Button>("btnActiveCode", canvas);
        purchase.b_btnOthers = Add<Button>("btnOthers", canvas);
        purchase.b_btnCards = Add<Button>("btnCards", canvas);
        purchase.btnIAP = purchase.b_btnIAP.gameObject;
        purchase.btnActiveCode = purchase.b_btnActiveCode.gameObject;
        purchase.btnOthers = purchase.b_btnOthers.gameObject;
        purchase.btnCards = purchase.b_btnCards.gameObject;
        purchase.offBtnActive = Act("offBtnActive");
        purchase.onBtnActive = Act("onBtnActive");
        purchase.OffBtnPurchase = Act("OffBtnPurchase");
        purchase.OnBtnPurchase = Act("OnBtnPurchase");

        game.txtSetScreen = Add<Text>("txtSetScreen", canvas).gameObject;
        game.updateDescription = Add<Text>("updateDescription", canvas).gameObject;
        // The twelve per-lesson arrays share one index: index 0 holds lesson 1, shown as
        // imageDay1.
        game.lockDay = new GameObject[12];
        game.imageDay = new GameObject[12];
        game.btnPurchase = new GameObject[12];
        game.productIDs = new string[12];
        game.lessonExams = new Image[12];
        for (int i = 0; i < 12; i++)
        {
            game.imageDay[i] = Add<Image>("imageDay" + (i + 1), canvas).gameObject;
            // The first lesson is always open: it has no lock to show.
            game.lockDay[i] = Make("lockDay" + (i + 1), game.imageDay[i], i > 0);
            game.btnPurchase[i] = Add<Button>("btnPurchase" + (i + 1), game.imageDay[i]).gameObject;
            // Product IDs are numbered from 1, so index 0 gets "survivalskill.lesson1".
            game.productIDs[i] = "survivalskill.lesson" + (i + 1);
            // Exam images use the zero-based index, so imageDay1 holds lessonExam0.
            game.lessonExams[i] = Add<Image>("lessonExam" + i, game.imageDay[i]);
        }
        game.btnRestore = Add<Button>("btnRestore", canvas).gameObject;
        game.txtQuestionParentQ = Add<Text>("txtQuestionParentQ", canvas).gameObject;
        game.AnswerParentQ = Field("AnswerParentQ", canvas);
        game.ActivePanel = Act("ActivePanel");
        game.menuParentQuestionOn = Act("menuParentQuestionOn");
        game.menuParentQuestionOff = Act("menuParentQuestionOff");
        game.panelUpdateOn = Act("panelUpdateOn");
        game.panelUpdateOff = Act("panelUpdateOff");
        game.AutoOpenActiveMenu = Act("AutoOpenActiveMenu");
        game.btnSuggestPurchase = Make("btnSuggestPurchase", canvas);
        game.btnSuggestActive = Make("btnSuggestActive", canvas);
        game.MenuWaiting = Make("MenuWaiting", canvas);
        game.ratingButton1 = Make("ratingButton1", canvas);
        game.ratingButton2 = Make("ratingButton2", canvas);
    }

    static void Exam()
    {
        ExamManager exam = Add<ExamManager>("ExamManager");
        exam.questionData = Resources.Load<TextAsset>("QuestionData");
        // The Home interaction's action loads MainMenu again, which rebuilds that scene from
        // scratch.
        exam.homeButton = Act("Home", () => Application.LoadLevel("MainMenu"));
        exam.questionDes = Add<Text>("Question");
        // There are four answer slots. Each button gets its own Image, plus shadow and text
        // children named with the same index.
        exam.anwserButton = new Button[4];
        exam.anwserShadow = new Image[4];
        exam.anwserDes = new Text[4];
        GameObject answers = Make("Answers");
        for (int i = 0; i < 4; i++)
        {
            exam.anwserButton[i] = Add<Button>("Answer" + i, answers);
            exam.anwserButton[i].gameObject.AddComponent<Image>();
            exam.anwserShadow[i] = Add<Image>("AnswerShadow" + i, exam.anwserButton[i].gameObject);
            exam.anwserDes[i] = Add<Text>("AnswerText" + i, exam.anwserButton[i].gameObject);
        }
        exam.lessonTitle = Add<Text>("LessonTitle");
        exam.pointText = Add<Text>("Point");
        exam.questionNo = Add<Text>("QuestionNo");
        exam.lessonAvatar = Add<Image>("LessonAvatar");
        // The lesson count is the number of '$'-separated sections. Text with two '$' gives three
        // lessons, so three Avatar and three WinAvatar sprites are made.
        int lessons = exam.questionData.text.Split('$').Length;
        exam.avatars = Enumerable.Range(0, lessons).Select(i => new Sprite("Avatar" + i)).ToArray();
        exam.winAvatars = Enumerable.Range(0, lessons).Select(i => new Sprite("WinAvatar" + i)).ToArray();
        // The info popup template is created inactive at the root.
        exam.infoPopupPrefab = Make("InfoPopup", null, false);
        exam.infoPopupPrefab.AddComponent<Ricimi.Popup>();
        exam.winPopup = Make("WinPopup");
        Add<Animator>("WinPopupAnimation", exam.winPopup);
        exam.winAvatar = Add<Image>("WinAvatar", exam.winPopup);
        GameObject sound = Make("Sound");
        sound.AddComponent<Sound>();
        // The Sound object is handed to SoundHandler as its prefab.
        Add<SoundHandler>("SoundHandler").soundPrefab = sound;
        // MusicOn plays "Theme" through SoundHandler.instance when OnStart's Start runs, so that
        // instance must already be set by then.
        Add<OnStart>("OnStart").cutscene = Act("MusicOn", () => SoundHandler.instance.PlayMusic("Theme", true, 0));
    }

    static void Cpr()
    {
        CPRManager cpr = Add<CPRManager>("CPRManager");
        cpr.itFinishGame = Act("itFinishGame");
        // The eight step interactions call back SetIsPlay, and the four AC interactions below call
        // CheckNext.
        cpr.itCheckBreath = Act("itCheckBreath", cpr.SetIsPlay);
        cpr.itCheckHeart = Act("itCheckHeart", cpr.SetIsPlay);
        cpr.itChestCompression = Act("itChestCompression", cpr.SetIsPlay);
        cpr.itRescueBreath = Act("itRescueBreath", cpr.SetIsPlay);
        cpr.itCheckBreath2 = Act("itCheckBreath2", cpr.SetIsPlay);
        cpr.itCheckHeart2 = Act("itCheckHeart2", cpr.SetIsPlay);
        cpr.itChestCompression2 = Act("itChestCompression2", cpr.SetIsPlay);
        cpr.itRescueBreath2 = Act("itRescueBreath2", cpr.SetIsPlay);
        cpr.itACCheckBreath = Act("itACCheckBreath", cpr.CheckNext);
        cpr.itACCheckHeart = Act("itACCheckHeart", cpr.CheckNext);
        cpr.itACChestCompression = Act("itACChestCompression", cpr.CheckNext);
        cpr.itACRescueBreath = Act("itACRescueBreath", cpr.CheckNext);
        // Choices 1 to 4 point at the CPRManager object, and each carries its own number as
        // Action.
        for (int i = 1; i <= 4; i++)
        {
            Lesson5_ChoiceController choice = Add<Lesson5_ChoiceController>("Choice" + i);
            choice.customScript = cpr.gameObject;
            choice.Action = i;
        }
    }

    static void BanhChung()
    {
        BanhChungManager game = Add<BanhChungManager>("BanhChungManager");
        // Each action list ends with AC's Send message: CheckNext.
        Action checkNext = () => game.SendMessage("CheckNext");
        game.itACLat = Act("itACLat", checkNext);
        game.itACLa = Act("itACLa", checkNext);
        game.itACGao = Act("itACGao", checkNext);
        game.itACDau = Act("itACDau", checkNext);
        game.itACThit = Act("itACThit", checkNext);
        game.itACDau2 = Act("itACDau2", checkNext);
        game.itACGao2 = Act("itACGao2", checkNext);
        // The finishing interaction has no actions.
        game.ittFinishGame = Act("ittFinishGame");
        // The five ingredient choices point at the BanhChungManager object, numbered 1 to 5.
        for (int i = 1; i <= 5; i++)
        {
            Lesson4_ChoiceController choice = Add<Lesson4_ChoiceController>("Ingredient" + i);
            choice.customScript = game.gameObject;
            choice.Action = i;
        }
    }

    static void CatchFishScene()
    {
        GameObject boat = Make("Boat");
        // The boat holds the catcher and its nets as children, so they move with it.
        boat.transform.position = new Vector3(0, 2);
        CatchFish catcher = Add<CatchFish>("Catcher", boat);
        catcher.parent = boat;
        catcher.speed = 4;
        catcher.offset = 1;
        catcher.fishes = new GameObject[3];
        catcher.colliders = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            catcher.fishes[i] = Make("Fish" + i);
            catcher.fishes[i].tag = "fish";
            // The fish are placed at x = -5, 0 and 5 (i = 0, 1, 2), all at y = -3, below the boat
            // at y = 2.
            catcher.fishes[i].transform.position = new Vector3(-5 + 5 * i, -3);
            catcher.fishes[i].AddComponent<Collider2D>().radius = 0.5f;
            catcher.colliders[i] = Make("Net" + i, catcher.gameObject);
            // Net colliders have radius 0.8 against 0.5 for the fish, and each net is parented to
            // the catcher.
            catcher.colliders[i].AddComponent<Collider2D>().radius = 0.8f;
        }
        catcher.checkFish = Act("checkFish");
        catcher.catchLeft = Act("catchLeft");
        catcher.catchRight = Act("catchRight");
        catcher.catchedLeft = Act("catchedLeft");
        catcher.catchedRight = Act("catchedRight");
    }

    static void Aquarium()
    {
        FishMovement fish = Add<FishMovement>("Fish");
        // Both fish move within -4 to 4 on x and y, with z up to 1.
        fish.xMin = fish.yMin = -4;
        fish.xMax = fish.yMax = 4;
        fish.zMax = 1;
        FishMovementLesson10 fish10 = Add<FishMovementLesson10>("Fish10");
        fish10.xMin = fish10.yMin = -4;
        fish10.xMax = fish10.yMax = 4;
        fish10.zMax = 1;
        Make("Fish10Body", fish10.gameObject).AddComponent<Collider2D>();
        LeafMovement leaf = Add<LeafMovement>("Leaf");
        // The leaf starts between y 8 and 10 and x -5 to 5, with timeStart 2.
        leaf.xMinStart = leaf.xMinEnd = -5;
        leaf.xMaxStart = leaf.xMaxEnd = 5;
        leaf.yMinStart = 8;
        leaf.yMaxStart = 10;
        leaf.zMax = 1;
        leaf.timeStart = 2;
        ShrimpMovement shrimp = Add<ShrimpMovement>("Shrimp");
        // The shrimp starts at (0, -4, 1) and ranges from x -6 to 6.
        shrimp.transform.position = new Vector3(0, -4, 1);
        shrimp.xMin = -6;
        shrimp.xMax = 6;
    }

    static void Skills()
    {
        PhoneCall phone = Add<PhoneCall>("Phone");
        // Button Number0 to Number9 sit at the index of their digit.
        phone.number = Enumerable.Range(0, 10).Select(i => Add<Button>("Number" + i)).ToArray();
        phone.CallButton = Add<Button>("CallButton");
        phone.DeleteButton = Add<Button>("DeleteButton");
        phone.CallAction = Act("CallAction");
        phone.phoneNumber = Add<Text>("PhoneNumber");
        // The number the dial must match is "115".
        phone.phoneNumberCall = "115";
        phone.normal = new Sprite("PenguinNormal");
        phone.wrong = new Sprite("PenguinWrong");
        phone.correct = new Sprite("PenguinCorrect");
        phone.chimcanhcut = Add<Image>("Penguin");
        // The penguin image starts on the normal sprite; wrong and correct are the other two.
        phone.chimcanhcut.sprite = phone.normal;

        Add<ElevatorController>("Elevator").actionSuccess = Act("ElevatorArrived");

        ConversationCover talk = Add<ConversationCover>("Conversation");
        talk.Option1 = new GameObject[3];
        talk.Option2 = new GameObject[3];
        talk.Option3 = new GameObject[3];
        talk.texts = new Text[3];
        talk.cover = new GameObject[3];
        // Each of the three questions gets three inactive options, plus an answer text with a
        // cover object as its child.
        for (int i = 0; i < 3; i++)
        {
            talk.Option1[i] = Make("Question" + i + "Option1", null, false);
            talk.Option2[i] = Make("Question" + i + "Option2", null, false);
            talk.Option3[i] = Make("Question" + i + "Option3", null, false);
            talk.texts[i] = Add<Text>("AnswerText" + i);
            talk.cover[i] = Make("AnswerCover" + i, talk.texts[i].gameObject);
        }

        // One Char is shared by both mini games, so a change made by one is seen by the other.
        AC.Char player = Add<AC.Char>("Player");
        player.walkAnimSprite = "Carot_Basic_Walk";
        MiniGame1 stealth = Add<MiniGame1>("MiniGame1");
        stealth.player = player;
        stealth.Fail = Act("Fail");
        stealth.Move = Act("Move");
        stealth.Stop = Act("Stop");
        ParkMiniGame park = Add<ParkMiniGame>("ParkMiniGame");
        park.player = player;
        park.Jump = Act("Jump", park.StopJump);
        // The Animator is added to the player object itself and handed to PlayerSetting.
        Add<PlayerSetting>("PlayerSetting").playerAnim = player.gameObject.AddComponent<Animator>();
        Add<RootMotionScript>("Runner").GetComponent<Animator>().SetFloat("Runspeed", 2);

        FadeSprite fade = Add<FadeSprite>("Fade");
        // Stars is the parent of two sprite renderers, and fading runs up to 1 over a duration of
        // 2.
        fade.obj = Make("Stars");
        Add<SpriteRenderer>("Star1", fade.obj);
        Add<SpriteRenderer>("Star2", fade.obj);
        fade.maximum = 1;
        fade.duration = 2;
        // FairyDust starts inactive.
        Add<FairyEffect>("Fairy").EffectAppear = Make("FairyDust", null, false);
        RewardItem reward = Add<RewardItem>("Reward");
        // RewardStar starts inactive and carries its own Animator.
        reward.item = Make("RewardStar", null, false);
        reward.item.AddComponent<Animator>();
        ChangeTag retag = Add<ChangeTag>("TagChanger");
        // Apple and Banana are the objects whose tag becomes "fruit".
        retag.obj = new[] { Make("Apple"), Make("Banana") };
        retag.newTag = "fruit";
        Add<CursorController>("Cursor");
        // The wheel's curve runs straight from (0, 0) to (1, 1).
        Add<Ricimi.SpinWheel>("Wheel").AnimationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        Ricimi.SpriteSwapper swapper = Add<Ricimi.SpriteSwapper>("MusicButton");
        // The Image is added to the same object, so the swapper has something to switch between
        // MusicOn and MusicOff.
        swapper.gameObject.AddComponent<Image>();
        swapper.enabledSprite = new Sprite("MusicOn");
        swapper.disabledSprite = new Sprite("MusicOff");
    }
}

// What a scene's AC "OnStart" cutscene does: runs its interaction when the scene starts.
public class OnStart : MonoBehaviour
{
    public Interaction cutscene;

    /// <summary>
    /// Start calls Interact on the cutscene, so it must be wired before the scene's first frame.
    /// </summary>
    void Start()
    {
        cutscene.Interact();
    }
}

/*
 * Drives the Skills lesson scene's small scripts: a phone dialler, an elevator, covered answers in
 * a conversation, two timed mini games, a sprite fade, effects and rewards, player speed, tags and
 * cursor, a spinning wheel and a sprite swapper. Each test loads the scene fresh and judges the
 * result by component state and by the interactions logged as run.
 */
using AC;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts of the Skills lesson scene.
public class SkillsTests
{
    /// <summary>
    /// OnDelete clears the number first, so every dial starts from an empty display.
    /// </summary>
    static void Dial(PhoneCall phone, string number)
    {
        phone.OnDelete();
        foreach (char digit in number)
            phone.Onclick(digit.ToString());
    }

    [Fact]
    public void APhoneCallGoesThroughOnlyToTheRightNumber()
    {
        Play.Load("Skills");
        PhoneCall phone = Play.One<PhoneCall>();
        // Twelve digits are typed, but only the first ten are kept.
        Dial(phone, "123456789012");
        Assert.Equal("1234567890", Play.Text("PhoneNumber"));
        // With 113, OnCall runs CallAction at once and shows the correct sprite.
        Dial(phone, "113");
        phone.OnCall();
        Assert.Equal(1, Play.Count("Interaction CallAction runs"));
        Assert.Same(phone.correct, phone.chimcanhcut.sprite);

        // With 115, OnPhoneCall runs CallAction after a delay: not right away, but within 1.05 s.
        Dial(phone, "115");
        phone.OnPhoneCall();
        Assert.Equal(1, Play.Count("Interaction CallAction runs"));
        Play.Frames(1.05f);
        Assert.Equal(2, Play.Count("Interaction CallAction runs"));

        // A wrong number in OnCallAllLesson turns the digits red and shows the wrong sprite. About
        // 2 s later the number is cleared, the colour is black again and the normal sprite is
        // back, after which 115 is accepted.
        Dial(phone, "114");
        phone.OnCallAllLesson();
        Assert.Equal(Color.red, phone.phoneNumber.color);
        Assert.Same(phone.wrong, phone.chimcanhcut.sprite);
        Play.Frames(2.05f);
        Assert.Equal("", Play.Text("PhoneNumber"));
        Assert.Equal(Color.black, phone.phoneNumber.color);
        Assert.Same(phone.normal, phone.chimcanhcut.sprite);
        Dial(phone, "115");
        phone.OnCallAllLesson();
        Assert.Equal(3, Play.Count("Interaction CallAction runs"));
    }

    [Fact]
    public void TheElevatorAnswersItsTargetButtonAlone()
    {
        Play.Load("Skills");
        // Only the button that matches the target raises ElevatorArrived, so button 2 does nothing
        // while the target is 3.
        Play.Type("Elevator SetTarget 3", "Elevator OnClick 2");
        Assert.Equal(0, Play.Count("Interaction ElevatorArrived runs"));
        Play.Type("Elevator OnClick 3");
        Assert.Equal(1, Play.Count("Interaction ElevatorArrived runs"));
    }

    [Fact]
    public void TheConversationCoversAllButTheChosenAnswer()
    {
        Play.Load("Skills");
        ConversationCover talk = Play.One<ConversationCover>();
        // CoverAnswer is 1-based. For example, CoverAnswer(2) uncovers cover[1], covers 0 and 2,
        // and turns texts[1] red while texts[0] stays black.
        talk.CoverAnswer(1);
        Assert.True(talk.cover[0].activeSelf);
        // OnCover(1) shows item 1 of all three option lists, while Option1[0] and Option3[2] stay
        // hidden.
        talk.OnCover(1);
        Assert.True(talk.Option1[1].activeSelf && talk.Option2[1].activeSelf && talk.Option3[1].activeSelf);
        Assert.False(talk.Option1[0].activeSelf || talk.Option3[2].activeSelf);
        talk.CoverAnswer(2);
        Assert.False(talk.cover[1].activeSelf);
        Assert.True(talk.cover[0].activeSelf && talk.cover[2].activeSelf);
        Assert.Equal(Color.red, talk.texts[1].color);
        Assert.Equal(Color.black, talk.texts[0].color);
        // CoverQuestion(2) switches Option2 from item 1 to item 2.
        talk.CoverQuestion(2);
        Assert.True(talk.Option2[2].activeSelf);
        Assert.False(talk.Option2[1].activeSelf);

        // After StopCover, CoverAnswer covers nothing and texts[1] is black again.
        talk.StopCover();
        talk.CoverAnswer(1);
        Assert.False(talk.cover[0].activeSelf || talk.cover[1].activeSelf || talk.cover[2].activeSelf);
        Assert.Equal(Color.black, talk.texts[1].color);
        // TextCover is 0-based, unlike CoverAnswer: TextCover(0) uncovers cover[0], covers
        // cover[1] and turns texts[0] red. OnAll then uncovers and resets the colour.
        talk.TextCover(0);
        Assert.False(talk.cover[0].activeSelf);
        Assert.True(talk.cover[1].activeSelf);
        Assert.Equal(Color.red, talk.texts[0].color);
        talk.OnAll();
        Assert.False(talk.cover[1].activeSelf);
        Assert.Equal(Color.black, talk.texts[0].color);
    }

    [Fact]
    public void TheStealthAndParkGamesAnswerOnlyWhileTheirWindowIsOpen()
    {
        Play.Load("Skills");
        MiniGame1 stealth = Play.One<MiniGame1>();
        ParkMiniGame park = Play.One<ParkMiniGame>();
        // The player is set to Move, but nothing fires before a window opens.
        Play.Type("Player charState Move");
        stealth.OnMove();
        park.OnJump();
        Assert.Equal(0, Play.Count("Interaction Move runs") + Play.Count("Interaction Jump runs") + Play.Count("Interaction Fail runs"));
        // StartCheck opens the check window, and a moving player fails within half a second.
        stealth.StartCheck();
        Play.Frames(0.5f);
        Assert.Equal(1, Play.Count("Interaction Fail runs"));
        stealth.EndCheck();
        // Between Start and Stop, each action runs once. The calls made after StopMove add
        // nothing.
        stealth.StartMove();
        park.StartMove();
        stealth.OnMove();
        stealth.OnStop();
        park.OnJump();
        stealth.StopMove();
        park.StopMove();
        stealth.OnMove();
        park.OnJump();
        Assert.Equal(1, Play.Count("Interaction Move runs"));
        Assert.Equal(1, Play.Count("Interaction Stop runs"));
        Assert.Equal(1, Play.Count("Interaction Jump runs"));
        // ChangeAnim and ResetAnim swap the player's walk animation name.
        stealth.ChangeAnim();
        Assert.Equal("Carot_Basic_Stealth", stealth.player.walkAnimSprite);
        stealth.ResetAnim();
        Assert.Equal("Carot_Basic_Walk", stealth.player.walkAnimSprite);
    }

    [Fact]
    public void SpritesFadeInBySmoothStepAndHideAtOnce()
    {
        Play.Load("Skills");
        FadeSprite fade = Play.One<FadeSprite>();
        SpriteRenderer star = fade.obj.GetComponentInChildren<SpriteRenderer>();
        Assert.Equal(0, star.color.a);
        // Alpha starts at 0 and follows smooth step, 3t²-2t³, over 2 s. At 1 s, t = 0.5 gives 0.5,
        // and by 2.5 s alpha holds at 1.
        fade.OnFade();
        Play.Frames(1f);
        Assert.Equal(0.5f, star.color.a, 2);
        Play.Frames(1.5f);
        Assert.Equal(1f, star.color.a);
        fade.OutFade();
        // OutFade sets the whole colour to transparent black at once, not just alpha.
        Assert.Equal(new Color(0, 0, 0, 0), star.color);
    }

    [Fact]
    public void EffectsAndRewardsShowAndHide()
    {
        Play.Load("Skills");
        FairyEffect fairy = Play.One<FairyEffect>();
        RewardItem reward = Play.One<RewardItem>();
        fairy.OnEffectAppear();
        reward.OnItem();
        Assert.True(fairy.EffectAppear.activeSelf && reward.item.activeSelf);
        // OnItem plays Award_Idle on RewardStar.
        Assert.Equal(1, Play.Count("Animator RewardStar plays Award_Idle"));
        fairy.OffEffectAppear();
        reward.OffItem();
        Assert.False(fairy.EffectAppear.activeSelf || reward.item.activeSelf);
    }

    [Fact]
    public void ThePlayerSpeedsUpAndTheRunnerMovesAlongZ()
    {
        Play.Load("Skills");
        PlayerSetting setting = Play.One<PlayerSetting>();
        setting.ChangeAnimSpeed();
        // ChangeAnimSpeed sets the animator speed to 2.5, and ResetSpeed puts it back to 1.
        Assert.Equal(2.5f, setting.playerAnim.speed);
        setting.ResetSpeed();
        Assert.Equal(1f, setting.playerAnim.speed);
        Transform runner = Play.One<RootMotionScript>().transform;
        float z = runner.position.z;
        Play.Frames(1f);
        // The runner moves 2 units of z per second.
        Assert.Equal(z + 2f, runner.position.z, 3);
    }

    [Fact]
    public void TagsAndTheCursorAreSetAtAwake()
    {
        // The cursor display is set to Always first, so the load itself has to turn it to Never.
        KickStarter.cursorManager.cursorDisplay = CursorDisplay.Always;
        Play.Load("Skills");
        Assert.Equal("fruit", Play.Find("Apple").tag);
        Assert.Equal("fruit", Play.Find("Banana").tag);
        Assert.Equal(CursorDisplay.Never, KickStarter.cursorManager.cursorDisplay);
    }

    [Fact]
    public void TheWheelSpinsOnceBy270DegreesAndTheSpriteSwaps()
    {
        Play.Load("Skills");
        Transform wheel = Play.One<Ricimi.SpinWheel>().transform;
        // Starting from 30°, the wheel is between 160° and 170° after 1.25 s. The Spin sent while
        // it is still turning is ignored, so it stops at 30 + 270 = 300°.
        wheel.eulerAngles = new Vector3(0, 0, 30);
        Play.Type("Wheel Spin");
        Play.Frames(1.25f);
        Assert.InRange(wheel.eulerAngles.z, 160f, 170f);
        Play.Type("Wheel Spin");
        Play.Frames(2f);
        Assert.Equal(300f, wheel.eulerAngles.z);

        Ricimi.SpriteSwapper swapper = Play.One<Ricimi.SpriteSwapper>();
        // Each SwapSprite toggles between the enabled and disabled sprites, starting from enabled.
        swapper.SwapSprite();
        Assert.Same(swapper.disabledSprite, swapper.GetComponent<Image>().sprite);
        swapper.SwapSprite();
        Assert.Same(swapper.enabledSprite, swapper.GetComponent<Image>().sprite);
    }
}

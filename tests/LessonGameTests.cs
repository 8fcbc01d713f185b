/*
 * Plays three lesson scenes by clicking their choice buttons and letting frames pass, then checks
 * each game's own state and the interactions logged as run. Choose is the shared input: it sends
 * Select to a named button, then waits three Host frames so the action lists that the click starts
 * can finish before the next assertion. Each test loads its scene with Play.Load's default fresh
 * start, which clears the log, so every interaction count starts at zero.
 */
using System.Linq;
using AC;
using UnityEngine;
using Xunit;

// The lesson games whose action lists call back into their scripts.
public class LessonGameTests
{
    // A click on a choice button, and the frames its action lists take.
    static void Choose(string button)
    {
        // SendMessage calls Select on each component of the found button that has such a method.
        Play.Find(button).SendMessage("Select");
        Play.Frames(3 * Host.Frame);
    }

    [Fact]
    public void CprStepsInOrderReachTheFinish()
    {
        Play.Load("CPR");
        CPRManager cpr = Play.One<CPRManager>();
        // The game is started first. Even then, Choice1 is not taken as the opening step, so no
        // itACCheckBreath runs.
        cpr.PlayCPRGame();
        Choose("Choice1");
        Assert.Equal(0, Play.Count("Interaction itACCheckBreath runs"));
        Choose("Choice2");
        Choose("Choice1");
        Choose("Choice2");
        // Choice2, Choice1, Choice2 bring CPRSteps to 2.
        Assert.Equal(2, cpr.CPRSteps);
        // This step counts presses. Sixteen Choice3 clicks leave CPRSteps at 2, and the
        // seventeenth moves it to 3.
        for (int i = 0; i < 16; i++)
            Choose("Choice3");
        Assert.Equal(2, cpr.CPRSteps);
        Choose("Choice3");
        Assert.Equal(3, cpr.CPRSteps);
        Choose("Choice1");
        Choose("Choice4");
        // One Choice4 is not enough to finish. The second one sets isFinish, and global float 37
        // reads 0 at that point.
        Assert.False(cpr.isFinish);
        Choose("Choice4");
        Assert.True(cpr.isFinish);
        Assert.Equal(0, GlobalVariables.GetFloatValue(37));
        // Once the game is finished, Choice1 runs itFinishGame exactly once.
        Choose("Choice1");
        Assert.Equal(1, Play.Count("Interaction itFinishGame runs"));
    }

    [Fact]
    public void BanhChungTakesItsIngredientsInOrder()
    {
        Play.Load("BanhChung");
        // This click comes before PlayGame and logs nothing, so the expected list below starts
        // with the click that follows.
        Choose("Ingredient1");
        Play.One<BanhChungManager>().PlayGame();
        Choose("Ingredient2");
        // These eight clicks, counting Ingredient2 above, map one to one onto the eight expected
        // interactions in order. The names follow the sequence, not the ingredient number:
        // Ingredient4 and Ingredient3 give different names the second time.
        foreach (int ingredient in new[] { 1, 2, 3, 4, 5, 4, 3 })
            Choose("Ingredient" + ingredient);
        string[] interactions = Debug.logged.Where(l => l.StartsWith("Interaction")).ToArray();
        Assert.Equal(new[] { "itACLat", "itACLa", "itACGao", "itACDau", "itACThit", "itACDau2", "itACGao2", "ittFinishGame" }.Select(n => "Interaction " + n + " runs"), interactions);
        // Calling PlayGame again puts the static stateBanhChung back to 0.
        Play.One<BanhChungManager>().PlayGame();
        Assert.Equal(0, BanhChungManager.stateBanhChung);
    }

    [Fact]
    public void TheBoatMovesToTheFishAndItsNetCatchesItOnce()
    {
        Play.Load("CatchFish");
        CatchFish catcher = Play.One<CatchFish>();
        // colliders[0] starts inactive, and CatchObject(0) switches it on.
        Assert.False(catcher.colliders[0].activeSelf);
        // With this local position the left-hand interactions run. The next test clears the parent
        // and gets the right-hand ones instead.
        catcher.transform.localPosition = new Vector3(0, 0.5f);
        catcher.CatchObject(0);
        Assert.True(catcher.colliders[0].activeSelf);
        // After three seconds catching is over and the boat is left of x = -2. Each left
        // interaction has run once and no right one has run, so the net catches only once.
        Play.Frames(3f);
        Assert.False(catcher.catching);
        Assert.True(Play.Find("Boat").transform.position.x < -2);
        Assert.Equal(1, Play.Count("Interaction catchLeft runs"));
        Assert.Equal(1, Play.Count("Interaction catchedLeft runs"));
        Assert.Equal(1, Play.Count("Interaction checkFish runs"));
        Assert.Equal(0, Play.Count("Interaction catchRight runs") + Play.Count("Interaction catchedRight runs"));
    }

    [Fact]
    public void WithoutAParentTheCatcherMovesItselfAndSidesAreNotSwapped()
    {
        Play.Load("CatchFish");
        CatchFish catcher = Play.One<CatchFish>();
        // With no parent, the boat stays at (0, 2) and the catcher itself moves left of x = -1,
        // yet catchRight runs.
        catcher.parent = null;
        catcher.CatchObject(0);
        Play.Frames(0.5f);
        Assert.Equal(new Vector3(0, 2), Play.Find("Boat").transform.position);
        Assert.True(catcher.transform.position.x < -1);
        Assert.Equal(1, Play.Count("Interaction catchRight runs"));
        // Half a second in, catching is still true. catchedRight and checkFish run only after the
        // further three seconds.
        Assert.True(catcher.catching);
        Play.Frames(3f);
        Assert.Equal(1, Play.Count("Interaction catchedRight runs"));
        Assert.Equal(1, Play.Count("Interaction checkFish runs"));
    }
}

/*
 * Loads the Aquarium scene and samples its moving fish, leaf and shrimp, mostly at half-second
 * steps. It checks bounds, that positions keep changing and that falls only go down. Every test
 * reloads the scene fresh, so each mover begins from its scene position and timers start at zero.
 */
using UnityEngine;
using Xunit;

// The fish, leaf and shrimp that swim and fall along iTween paths.
public class MotionTests
{
    [Fact]
    public void AFishStaysInItsBoundsAndTakesANewPathAfterEachFlight()
    {
        Play.Load("Aquarium");
        FishMovement fish = Play.One<FishMovement>();
        Vector3 before = fish.transform.position;
        // Twenty-four half-second samples cover twelve seconds, which spans several paths. Each
        // sample must differ from the previous one, so the fish is not at rest at any sample
        // between flights.
        for (int i = 0; i < 24; i++)
        {
            Play.Frames(0.5f);
            Assert.InRange(fish.transform.position.x, fish.xMin, fish.xMax);
            Assert.InRange(fish.transform.position.y, fish.yMin, fish.yMax);
            Assert.NotEqual(before, fish.transform.position);
            before = fish.transform.position;
        }
    }

    [Fact]
    public void TheLesson10FishFliesOnceItsColliderIsFoundAndTakesANewPathAfterEachFlight()
    {
        Play.Load("Aquarium");
        FishMovementLesson10 fish = Play.One<FishMovementLesson10>();
        // Right after loading, the fish has already found its collider and is flying. Once flyTime
        // plus 0.05 s has passed, restartTime lies between 0 and 0.1.
        Assert.True(fish.flying && fish.flied);
        Play.Frames(fish.flyTime + 0.05f);
        Assert.InRange(fish.restartTime, 0, 0.1f);
    }

    [Fact]
    public void ALeafStartsInItsBoxAfterItsTimeAndOnlyFalls()
    {
        Play.Load("Aquarium");
        LeafMovement leaf = Play.One<LeafMovement>();
        // The leaf waits at the origin until 1.9 s. By 2 s it is inside its start box, with y
        // allowed 0.01 below yMinStart for the first frame of falling.
        Play.Frames(1.9f);
        Assert.Equal(Vector3.zero, leaf.transform.position);
        Play.Frames(0.1f);
        Assert.InRange(leaf.transform.position.x, leaf.xMinStart, leaf.xMaxStart);
        Assert.InRange(leaf.transform.position.y, leaf.yMinStart - 0.01f, leaf.yMaxStart);
        float y = leaf.transform.position.y;
        // For the next seven seconds, y must drop at every half-second sample.
        for (int i = 0; i < 14; i++)
        {
            Play.Frames(0.5f);
            Assert.True(leaf.transform.position.y < y);
            y = leaf.transform.position.y;
        }
    }

    [Fact]
    public void AShrimpMovesAlongXAlone()
    {
        Play.Load("Aquarium");
        Transform shrimp = Play.One<ShrimpMovement>().transform;
        // After five seconds only x has changed, while y and z stay at -4 and 1.
        Play.Frames(5f);
        Assert.NotEqual(0, shrimp.position.x);
        Assert.Equal(-4, shrimp.position.y);
        Assert.Equal(1, shrimp.position.z);
    }
}

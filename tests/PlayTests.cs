/*
 * Plays the game through scripted input and checks the sneaker's physics, scoring, saving, payouts
 * and level recycling. Most tests call Play, then pass commands such as drag, wait and touch to
 * Do. They then read shared state: the sneaker's Rigidbody2D, Game's score and money, PlayerPrefs,
 * and objects found through Host. Tests that loop over cases call Engine.Reset before each case,
 * so no case carries over the sneaker, score or saved values of the case before it.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class PlayTests : GameTest
{
    [Fact]
    public void AnUpwardSwipeFlingsTheSneaker()
    {
        Play();
        // The drag runs 400 right and 800 up in screen units, and 0.02 seconds is enough for the
        // body to turn dynamic and gain speed.
        Do("drag 300 600 700 1400", "wait 0.02");
        Assert.Equal(RigidbodyType2D.Dynamic, Body.bodyType);
        // Rightward velocity with negative angular velocity is a clockwise spin in Unity 2D, and
        // the spin must pass 500 degrees per second.
        Assert.True(Body.velocity.x > 0 && Body.angularVelocity < -500);
        Assert.True(Sneaker.transform.Find("Splash").GetComponent<TrailRenderer>().enabled);
        // A white end crosshair marks an accepted swipe, while the downward swipe in
        // SwipesThatDoNotFling leaves it red.
        Assert.Equal(Color.white, SwipeController.Instance().endCrossHair.GetComponent<SpriteRenderer>().color);
        Assert.Contains("sound fly", Printed);

        // A drag begun in flight goes on after the landing: its line starts where the pointer is.
        var swipe = SwipeController.Instance();
        // The pointer is held at (300, 600) and the drag is begun by hand while the sneaker is
        // still in the air.
        Input.SetPointer(new Vector3(300, 600), true);
        Engine.Send(swipe, "OnBeginDrag", new PointerEventData());
        // After 0.7 seconds of flight it lands on the first block, and 1.5 seconds pass before the
        // drag goes on.
        Do("wait 0.7", "touch Level/Chunk1/Block", "wait 1.5");
        Engine.Send(swipe, "OnDrag", new PointerEventData());
        Assert.Equal(swipe.endCrossHair.position, swipe.line.GetPosition(0));
    }

    [Fact]
    public void SwipesThatDoNotFling()
    {
        // Each case resets the engine, starts play, applies its setup and makes its drag, then
        // expects the sneaker to be kinematic and exactly at its resting place 0.1 seconds later.
        void AssertStays(Action setup, string drag)
        {
            Engine.Reset();
            Play();
            setup();
            Do(drag, "wait 0.1");
            Assert.Equal(RigidbodyType2D.Kinematic, Body.bodyType);
            Assert.Equal(Game.StayPosition, Sneaker.transform.position);
        }
        // A downward swipe, from y 1400 to 600.
        AssertStays(() => { }, "drag 500 1400 600 600");
        Assert.Equal(Color.red, SwipeController.Instance().endCrossHair.GetComponent<SpriteRenderer>().color);
        // A drag of only 10 units each way.
        AssertStays(() => { }, "drag 500 800 510 810");
        // The pointer over the gameplay scroll area stops a swipe that flings in
        // AnUpwardSwipeFlingsTheSneaker.
        AssertStays(() => Do("enter Canvas/GameplayPanel/ScrollArea"), "drag 300 600 700 1400");
        AssertStays(() => UIManager.Instance().giveReward = true, "drag 300 600 700 1400");
        // The same swipe also does nothing while giveReward is set or the camera rig sits at (-30,
        // 5, -20).
        AssertStays(() => CameraController.Instance().transform.position = new Vector3(-30, 5, -20), "drag 300 600 700 1400");
        // A weak swipe, hardly to the right, stops the sneaker where it rests.
        AssertStays(() => FlingAndLand("Level/Chunk1/Block"), "drag 500 600 520 1400");
    }

    [Fact]
    public void LandingOnBlocksScoresAndSavesTheRestingPlace()
    {
        Play();
        Fling();
        // The camera x is read before the landing so that the saved camera x can be checked
        // against it.
        float rigX = CameraController.Instance().transform.position.x;
        Do("touch Level/Chunk1/Block");
        Assert.Equal(RigidbodyType2D.Kinematic, Body.bodyType);
        // The new resting place is the block's SpawnPoint child, not the point of contact.
        Assert.Equal(Host.Find("Level/Chunk1/Block/SpawnPoint").transform.position, Game.StayPosition);
        // The first block after the start gives no point, and the next landing raises the score to
        // 1.
        Assert.Equal(0, Game.Score);
        Assert.False(Host.Find("Level/Chunk1/Block").GetComponent<Animator>().enabled);
        // The saved camera x is the x read before landing minus 3.204402, checked to three decimal
        // places.
        Assert.Equal(rigX - 3.204402f, PlayerPrefs.GetFloat("StayPositionCameraX", 0), 3);
        Do("wait 1.5");
        FlingAndLand("Level/Chunk2/Block");
        Assert.Equal(1, Game.Score);
        Assert.Equal("Score: 1", UIManager.Instance().scoreTxt.text);
        // A score of 1 passes the empty best of 0 and is saved at once.
        Assert.Equal(1, PlayerPrefs.GetInt("BestScore", 0));
        // Too soon after take-off: the block just left does not count.
        Do("drag 300 600 700 1400", "wait 0.3", "touch Level/Chunk3/Block");
        // The body staying dynamic shows that the touch was not taken as a landing.
        Assert.Equal(RigidbodyType2D.Dynamic, Body.bodyType);
    }

    [Fact]
    public void ANewBestAboveTenPaysCoins()
    {
        PlayerPrefs.SetInt("BestScore", 10);
        Host.Load();
        // Reaching 10 only ties the loaded best of 10 and pays nothing.
        Game.Score = 10;
        Assert.Equal(0, Game.Money);
        // Eleven is a new best above ten, so it pays 8 to 15 coins and raises BestScore at once.
        Game.Score = 11;
        Assert.InRange(Game.Money, 8, 15);
        Assert.Equal(11, Game.BestScore);
    }

    [Fact]
    public void ChunksLeftBehindMoveAheadAndAnimatedBlocksKeepTheirPlace()
    {
        Play();
        var block = Host.Find("Level/Chunk1/Anim_Block").transform;
        // Anim_Block gets a local place of (9.5, -2) before the sneaker lands on it, so that the
        // reload can show this place is restored.
        block.localPosition = new Vector3(9.5f, -2f);
        FlingAndLand("Level/Chunk1/Anim_Block");
        FlingAndLand("Level/Chunk3/Block");
        var level = LevelGeneratorHelper.Instance();
        // Chunk0 moves to (69.5, 6.05), and endPos lies one chunk step further on: 69.5 + 13.9 =
        // 83.4 and 6.05 + 1.21 = 7.26. That step equals Chunk1's position.
        Assert.Equal(new Vector3(69.5f, 6.05f), Host.Find("Level/Chunk0").transform.position);
        Assert.Equal(new Vector3(13.9f, 1.21f), Host.Find("Level/Chunk1").transform.position);
        Assert.Equal(new Vector2(83.4f, 7.26f), level.endPos);
        // A moved chunk gets its gold back and its block's Animator turned on again.
        Assert.True(Active("Level/Chunk0/Gold"));
        Assert.True(Host.Find("Level/Chunk0/Block").GetComponent<Animator>().enabled);

        Host.Load();
        Assert.Equal(new Vector3(9.5f, -2f), Host.Find("Level/Chunk1/Anim_Block").transform.localPosition);
    }

    [Fact]
    public void FailingReturnsTheSneakerToItsRestingPlace()
    {
        // Each case resets, starts, flings and applies one way to fail, then waits the given
        // seconds and expects the sneaker kinematic and back at its resting place.
        void AssertReturns(Action fail, float seconds)
        {
            Engine.Reset();
            Play();
            Fling();
            fail();
            Do("wait " + seconds);
            Assert.Equal(RigidbodyType2D.Kinematic, Body.bodyType);
            Assert.Equal(Game.StayPosition, Sneaker.transform.position);
        }
        // Touching the ground or an urn brings the sneaker back within 0.02 seconds.
        AssertReturns(() => Do("touch Ground"), 0.02f);
        AssertReturns(() => Do("touch Level/Chunk0/Urn"), 0.02f);
        // Setting failureTime to 1 brings it back within 3.5 seconds.
        AssertReturns(() => Sneaker.GetComponent<Shoes>().failureTime = 1, 3.5f);
        // Falling behind to x = -20 brings it back within 1.1 seconds, and going 21 units past the
        // resting place brings it back within 0.9 seconds.
        AssertReturns(() => Sneaker.transform.position = new Vector3(-20, 0), 1.1f);
        AssertReturns(() => Sneaker.transform.position = new Vector3(Game.StayPosition.x + 21, 0), 0.9f);
    }

    [Fact]
    public void GoldAndFlashLightsPay()
    {
        Play();
        Fling();
        Do("touch Level/Chunk4/Gold");
        // Gold pays 8 to 15 coins, which show on the money text and are saved under Money at once.
        Assert.InRange(Game.Money, 8, 15);
        Assert.Equal(Game.Money.ToString(), TextAt("Canvas/MoneyText"));
        Assert.Equal(Game.Money, PlayerPrefs.GetInt("Money", 0));
        Assert.Contains("sound coin", Printed);
        // Once collected, the gold is hidden and a GoldEffect clone appears.
        Assert.False(Active("Level/Chunk4/Gold"));
        Assert.True(Active("GoldEffect(Clone)"));

        int money = Game.Money;
        Do("touch Level/Chunk4/FlashLight", "wait 0.1");
        // A flashlight pays 8 to 11 coins, and the coins come in after a short wait.
        Assert.InRange(Game.Money - money, 8, 11);
        Assert.Contains("sound hit light", Printed);
        money = Game.Money;
        // In a new flight the same flashlight pays nothing more.
        Fling();
        Do("touch Level/Chunk4/FlashLight");
        Assert.Equal(money, Game.Money);
    }
}

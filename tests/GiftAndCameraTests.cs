/*
 * Drives the built scene through the host's commands to check the gift flow and the camera.
 * PlayWithGifts raises giftChanse in Play's build hook, before the Start click, and Unlocked reads
 * back which sneakers PlayerPrefs marks as owned. The gift cases check that one sneaker is
 * unlocked, that the gift panel opens, and which sneaker each continue button leaves in play. The
 * camera cases check following, scroll limits and the shake's reset.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GiftAndCameraTests : GameTest
{
    static void PlayWithGifts()
    {
        Play(() => Object.FindObjectOfType<LevelGeneratorHelper>().giftChanse = 100);
    }

    static int[] Unlocked()
    {
        // An index counts as unlocked only when its Item pref is 1; a missing key reads as 0, so a
        // fresh profile gives an empty array.
        return Enumerable.Range(0, GameScene.SneakerCount).Where(i => PlayerPrefs.GetInt("Item" + i, 0) == 1).ToArray();
    }

    [Fact]
    public void AGiftBlockUnlocksASneakerThatCanBeTakenAtOnce()
    {
        PlayWithGifts();
        FlingAndLand("Level/Chunk3/GiftBox");
        // Assert.Single both requires exactly one unlock and returns its index; sprite names are
        // one-based, so index 2 maps to sneaker3.
        int gift = Assert.Single(Unlocked());
        Assert.Contains("sound gift", Printed);
        Assert.True(Active("Canvas/GiftPanel"));
        Assert.Equal("sneaker" + (gift + 1), UIManager.Instance().giftPanel.GetComponentInChildren<UnityEngine.UI.Image>().sprite.name);
        // Swipes and scrolling wait while the gift shows.
        Do("enter Canvas/GameplayPanel/ScrollArea", "drag 300 600 700 1400", "wait 0.1");
        Assert.False(CameraController.Instance().isScrolling);
        // The drag left the body Kinematic, so the sneaker was not thrown while the panel showed.
        Assert.Equal(RigidbodyType2D.Kinematic, Body.bodyType);

        // The 0.02 s wait is one frame at the host's 20 ms step, enough for the chosen sneaker to
        // replace the old one at StayPosition.
        Do("click Canvas/GiftPanel/PanelReward/ButtonContinueGiftSneaker", "wait 0.02");
        Assert.False(Active("Canvas/GiftPanel"));
        Assert.Equal("Sneaker" + (gift + 1) + "(Clone)", Sneaker.name);
        Assert.Equal(Game.StayPosition, Sneaker.transform.position);
        Assert.Same(Sneaker.transform, CameraController.Instance().target);
    }

    [Fact]
    public void TheGiftPickupUnlocksTheSneakerThatContinueBrings()
    {
        PlayWithGifts();
        Fling();
        Do("touch Level/Chunk3/GiftBox/GiftPickup");
        int gift = Assert.Single(Unlocked());
        Assert.False(Active("Level/Chunk3/GiftBox/GiftPickup"));
        Do("click Canvas/GiftPanel/PanelReward/ButtonContinueGiftSneaker", "wait 0.02");
        Assert.Equal("Sneaker" + (gift + 1) + "(Clone)", Sneaker.name);
    }

    [Fact]
    public void ContinueKeepsTheSneakerAndNothingIsGivenOnceAllAreUnlocked()
    {
        PlayWithGifts();
        FlingAndLand("Level/Chunk3/GiftBox");
        // The plain Continue button closes the panel but keeps the starting Sneaker1 and clears
        // giveReward.
        Do("click Canvas/GiftPanel/PanelReward/ButtonContinue");
        Assert.False(Active("Canvas/GiftPanel"));
        Assert.False(UIManager.Instance().giveReward);
        Assert.Equal("Sneaker1(Clone)", Sneaker.name);

        for (int i = 0; i < GameScene.SneakerCount; i++) PlayerPrefs.SetInt("Item" + i, 1);
        FlingAndLand("Level/Chunk4/GiftBox");
        Assert.False(Active("Canvas/GiftPanel"));
        // Split on a phrase gives one more piece than it has matches, so this means a single gift
        // sound over both landings.
        Assert.Equal(1, Printed.Split("sound gift").Length - 1);
    }

    [Fact]
    public void TheCameraFollowsPansAndScrolls()
    {
        Play();
        var rig = CameraController.Instance().transform;
        float restX = rig.position.x;
        Fling();
        Assert.True(rig.position.x > restX);
        Do("touch Level/Chunk1/Block", "wait 1.5");
        float viewX = Camera.main.WorldToViewportPoint(Sneaker.transform.position).x;
        // After landing, the sneaker sits between a fifth and half of the view's width from the
        // left.
        Assert.InRange(viewX, 0.2f, 0.5f);

        Do("enter Canvas/GameplayPanel/ScrollArea", "wait 1");
        Assert.True(rig.position.x > Game.StayPosition.x);
        Do("wait 2");
        // Three seconds of scrolling stop at StayPosition.x + 20; precision 0 compares whole units
        // only.
        Assert.Equal(Game.StayPosition.x + 20, rig.position.x, 0);
        Do("exit Canvas/GameplayPanel/ScrollArea");
        Assert.False(CameraController.Instance().isScrolling);
    }

    [Fact]
    public void ShakeMovesTheCameraAndPutsItBack()
    {
        Host.Load();
        var shake = CameraController.Instance().cameraShake;
        var camera = Camera.main.transform;
        var start = camera.localPosition;
        // The shake runs straight from a coroutine after Host.Load, with no game started.
        shake.StartCoroutine(shake.Shake(0.5f, 0.3f));
        Do("wait 0.1");
        Assert.NotEqual(start, camera.localPosition);
        Do("wait 0.5");
        Assert.Equal(start, camera.localPosition);
    }
}

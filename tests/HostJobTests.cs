/*
 * Checks scripts that run outside the core throw-and-land loop: the banner timer, particle
 * effects, the demo mover, the background, the FPS display and the probe script, plus a full run
 * through Program.Main. Each case advances time with wait commands at the host's 20 ms step and
 * reads the results from printed text, transforms, or PlayerPrefs. The last case runs Program.Main
 * twice on one temporary prefs file to show that the second run restores the state the first one
 * saved.
 */
using System;
using Object = UnityEngine.Object;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class HostJobTests : GameTest
{
    static int Count(string text, string part)
    {
        // Split gives one more piece than there are matches: "a Right b Right" yields three
        // pieces, so the count is 2.
        return text.Split(part).Length - 1;
    }

    [Fact]
    public void OneBannerTimerRunsAcrossSceneReloads()
    {
        Host.Load();
        Do("wait 30.1");
        Assert.Equal(1, Count(Printed, "ad: page banner shown"));
        Do("click Canvas/MenuPanel/OptionsButton", "click Canvas/MenuPanel/OptionsPanel/Panel/DeleteDataButton",
           "click Canvas/MenuPanel/ResetDataQuestionPanel/YesButton", "wait 0.1");
        // Deleting data reloads the scene; only one root still holds an Ader afterwards, so the
        // timer is not duplicated by the reload.
        Assert.Single(Engine.Roots, r => r.GetComponent<Ader>());
        Do("wait 30");
        // After 60.2 s in all, exactly two banners have shown.
        Assert.Equal(2, Count(Printed, "ad: page banner shown"));
    }

    [Fact]
    public void EffectsPlayAndCleanUpAfterThemselves()
    {
        Host.Load();
        var gold = Object.Instantiate(Game.goldDrgEffect, Vector3.zero, Quaternion.identity);
        // Emission is off when the effect is spawned and turns on one frame later.
        Assert.False(gold.GetComponent<ParticleSystem>().enableEmission);
        var kept = Object.Instantiate(Game.goldDrgEffect, Vector3.zero, Quaternion.identity);
        kept.GetComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
        var holder = Object.Instantiate(Sneaker.GetComponent<Shoes>().groundEffectObj, Vector3.zero, Quaternion.identity);
        Do("wait 0.02");
        Assert.True(gold.GetComponent<ParticleSystem>().enableEmission);
        Do("wait 0.9");
        // Nothing has been removed after 0.92 s, but by 1.62 s the gold effect and the
        // ground-effect holder are destroyed; OnlyDeactivate leaves the kept copy alive but
        // inactive.
        Assert.True(gold && kept.activeSelf && holder);
        Do("wait 0.7");
        Assert.False(gold);
        Assert.True(kept && !kept.activeSelf);
        Assert.False(holder);

        Do("click Canvas/MenuPanel/StartButton", "wait 0.5");
        Fling();
        Do("touch Ground");
        // Touching the ground 0.7 s after the throw makes no hit sound; at 1.2 s the touch plays
        // it and spawns GroundEffect(Clone).
        Assert.DoesNotContain("sound hit ground", Printed);
        Fling();
        Do("wait 0.5", "touch Ground");
        Assert.Contains("sound hit ground", Printed);
        Assert.True(Active("GroundEffect(Clone)"));
    }

    [Fact]
    public void TheDemoTranslateTurnsAndMovesAlongItsAxis()
    {
        Host.Load();
        var demo = new GameObject("Demo").AddComponent<CFX3_Demo_Translate>();
        Do("wait 1");
        var angles = demo.transform.localEulerAngles;
        Assert.Equal(0f, angles.x + angles.y, 3);
        // After 1 s the object sits 30 units along z with x and y at zero.
        Assert.Equal(30f, demo.transform.position.z, 3);
        Assert.Equal(0f, ((Vector2)demo.transform.position).magnitude, 3);
    }

    [Fact]
    public void TheBackgroundDriftsWrapsAndSnapsBack()
    {
        Play();
        var background = Object.FindObjectOfType<BackgroundActions>();
        var start = background.transform.localPosition;
        Fling();
        Assert.True(background.transform.localPosition.x < start.x);
        // The end point is placed 0.01 just past the current spot, so within two frames the
        // background wraps to x above 5.
        background.endPoint.localPosition = background.transform.localPosition + new Vector3(-0.01f, 0);
        Do("wait 0.04");
        Assert.True(background.transform.localPosition.x > 5);
        Do("touch Level/Chunk1/Block", "wait 0.02");
        // Landing restores the start position, compared through the stub's tolerant Equals.
        Assert.Equal(start, background.transform.localPosition);
    }

    [Fact]
    public void TheFpsDisplayDrawsItsReading()
    {
        Host.Load();
        Do("wait 2", "show");
        // Two seconds of 20 ms frames read as 20.0 ms, and 1000 / 20 gives 50 fps.
        Assert.Contains("gui 20.0 ms (50 fps)", Printed);
    }

    [Fact]
    public void TheTestScriptTellsWhichSideItsTargetLeftBy()
    {
        Host.Load();
        var probe = new GameObject("Probe").AddComponent<TestScript>();
        probe.target = new GameObject("Target").transform;
        float cameraX = Camera.main.transform.position.x;
        probe.target.position = new Vector3(cameraX + 20, 0);
        Do("wait 0.04");
        probe.target.position = new Vector3(cameraX - 20, 0);
        Do("wait 0.02");
        probe.target.position = new Vector3(cameraX, 0);
        Do("wait 0.1");
        // Two frames with the target to the right give two Right lines, one frame to the left
        // gives one Left Side, and centring it prints neither.
        Assert.Equal(2, Count(Printed, "Right"));
        Assert.Equal(1, Count(Printed, "Left Side"));
    }

    [Fact]
    public void ASecondRunResumesTheFirst()
    {
        // The temporary file is passed to Program.Main as its prefs path, so both runs share one
        // saved profile.
        string prefs = Path.GetTempFileName();
        var stdin = Console.In;
        try
        {
            // The first run starts, lands on two blocks, buys from the shop with three ad clicks,
            // then opens and selects Item2.
            Console.SetIn(new StringReader(string.Join("\n", "click Canvas/MenuPanel/StartButton", "wait 0.5",
                "drag 300 600 700 1400", "wait 0.7", "touch Level/Chunk1/Block", "wait 1.5",
                "drag 300 600 700 1400", "wait 0.7", "touch Level/Chunk2/Block", "wait 1.5",
                "click Canvas/GameplayPanel/ShopButton", "click Canvas/ShopPanel/ButtonAds", "click Canvas/ShopPanel/ButtonAds",
                "click Canvas/ShopPanel/ButtonAds", "click Canvas/ShopPanel/View/Page1/Item2",
                "click Canvas/ShopPanel/ButtonOpenItem", "click Canvas/ShopPanel/ButtonSelect")));
            Program.Main(new[] { prefs });
            var stay = Game.StayPosition;
            var camera = new Vector2(PlayerPrefs.GetFloat("StayPositionCameraX", 0), PlayerPrefs.GetFloat("StayPositionCameraY", 0));

            Console.SetIn(new StringReader(""));
            // With empty input the second run only loads the saved state, which the asserts
            // compare with the first run's.
            Program.Main(new[] { prefs });
            Assert.Equal(25, Game.Money);
            Assert.Equal(1, Game.BestScore);
            Assert.Equal("Sneaker2(Clone)", Sneaker.name);
            // Shop button Item2 maps to pref Item1, because prefs count from zero.
            Assert.Equal(1, PlayerPrefs.GetInt("Item1", 0));
            Assert.Equal(stay, Sneaker.transform.position);
            // Loaded there, then one frame of panning toward the sneaker.
            var rig = CameraController.Instance().transform.position;
            Assert.Equal(camera.y, rig.y);
            Assert.InRange(rig.x, camera.x, camera.x + 0.3f);
        }
        finally
        {
            Console.SetIn(stdin);
            // Restores stdin and deletes the prefs file even when an assert fails.
            File.Delete(prefs);
        }
    }
}

/*
 * Loads the scene from values saved beforehand and checks the starting state, the placement of
 * gift boxes, and the menu's buttons. Each PlayerPrefs value set before Host.Load is read when the
 * scene starts. The action passed to Host.Load changes the scene before its start code runs, here
 * to add a sneaker or to set giftChanse. Cases within one test are separated by Engine.Reset.
 */
using UnityEngine;
using Xunit;

public class StartAndMenuTests : GameTest
{
    [Fact]
    public void StartLoadsTheSaveAndOpensTheMenu()
    {
        PlayerPrefs.SetInt("Money", 120);
        PlayerPrefs.SetInt("BestScore", 7);
        // CurrentItem 3 picks Sneaker4, which is placed at the saved StayPositionX and
        // StayPositionY.
        PlayerPrefs.SetInt("CurrentItem", 3);
        PlayerPrefs.SetFloat("StayPositionX", 16.03f);
        PlayerPrefs.SetFloat("StayPositionY", -1.92f);
        PlayerPrefs.SetFloat("StayPositionCameraX", 14f);
        // The scene's own sneaker, far ahead, goes at load: distances count from the saved one.
        Host.Load(() => new GameObject("Sneaker1") { tag = "Player" }.transform.position = new Vector3(62, 5));

        Assert.Equal("Sneaker4(Clone)", Sneaker.name);
        Assert.Equal(new Vector3(16.03f, -1.92f), Sneaker.transform.position);
        Assert.Same(Sneaker.transform, CameraController.Instance().target);
        // The resumed sneaker rests as a kinematic body.
        Assert.Equal(RigidbodyType2D.Kinematic, Body.bodyType);
        Assert.Equal("120", TextAt("Canvas/MoneyText"));
        Assert.Equal("7", TextAt("Canvas/MenuPanel/BestScorePanel/BestScoreText"));
        // The score starts at 0, and Best shows the saved 7.
        Assert.Equal("Score: 0", UIManager.Instance().scoreTxt.text);
        Assert.Equal("Best: 7", UIManager.Instance().gameBestScoreText.text);
        // Loading opens the menu, not gameplay.
        Assert.True(Active("Canvas/MenuPanel"));
        Assert.False(Active("Canvas/GameplayPanel"));
        Assert.Contains("sound ambient", Printed);
        // Items within 40 units of the resumed place count as collected.
        Assert.False(Active("Level/Chunk1/Gold"));
        // Chunk1's gold lies within that range, so its flashlight counts its gold as collected,
        // while Chunk4 lies beyond it and keeps both.
        Assert.True(Host.Find("Level/Chunk1/FlashLight").GetComponent<FlashLight>().goldIsCollected);
        Assert.True(Active("Level/Chunk4/Gold"));
        Assert.False(Host.Find("Level/Chunk4/FlashLight").GetComponent<FlashLight>().goldIsCollected);
    }

    [Fact]
    public void GiftsArePlacedByTheirChanceAndHiddenNearTheStart()
    {
        // With giftChanse at 100, Chunk4 gets a gift box, but Chunk0 and Chunk2, near the start,
        // do not.
        Host.Load(() => Object.FindObjectOfType<LevelGeneratorHelper>().giftChanse = 100);
        Assert.True(Host.Find("Level/Chunk4/GiftBox").GetComponent<Block>().giftBox);
        Assert.False(Active("Level/Chunk2/GiftBox"));
        Assert.False(Host.Find("Level/Chunk0/GiftBox").GetComponent<Block>().giftBox);

        Engine.Reset();
        // A chance of -1 places no gift.
        Host.Load(() => Object.FindObjectOfType<LevelGeneratorHelper>().giftChanse = -1);
        Assert.False(Active("Level/Chunk4/GiftBox"));

        // A gift box near a resumed place is not shown when every sneaker is unlocked.
        Engine.Reset();
        // Every one of the SneakerCount items is unlocked, and the resting place is set to (43.83,
        // 0.5).
        for (int i = 0; i < GameScene.SneakerCount; i++) PlayerPrefs.SetInt("Item" + i, 1);
        PlayerPrefs.SetFloat("StayPositionX", 43.83f);
        PlayerPrefs.SetFloat("StayPositionY", 0.5f);
        Host.Load(() => Object.FindObjectOfType<LevelGeneratorHelper>().giftChanse = 100);
        Assert.False(Active("Level/Chunk3/GiftBox"));
    }

    [Fact]
    public void MenuStartsOptionsLinksAndDeleteData()
    {
        PlayerPrefs.SetInt("Money", 50);
        Host.Load();
        Do("click Canvas/MenuPanel/OptionsButton");
        Assert.True(Active("Canvas/MenuPanel/OptionsPanel"));
        // Each link button prints an open message with its own address.
        Do("click Canvas/MenuPanel/OptionsPanel/Panel/PrivacyPolicyButton", "click Canvas/MenuPanel/MoreGamesButton");
        Assert.Contains("open https://example.org/privacy-policy", Printed);
        Assert.Contains("open https://example.org/more-games", Printed);
        Do("click Canvas/MenuPanel/OptionsPanel/Panel/PrivacyPolicyCloseButton");
        Assert.False(Active("Canvas/MenuPanel/OptionsPanel"));

        Do("click Canvas/MenuPanel/OptionsButton", "click Canvas/MenuPanel/OptionsPanel/Panel/DeleteDataButton");
        Assert.True(Active("Canvas/MenuPanel/ResetDataQuestionPanel"));
        Assert.False(Active("Canvas/MenuPanel/OptionsPanel"));
        // No closes the question and keeps the 50 coins.
        Do("click Canvas/MenuPanel/ResetDataQuestionPanel/NoButton");
        Assert.False(Active("Canvas/MenuPanel/ResetDataQuestionPanel"));
        Assert.Equal(50, PlayerPrefs.GetInt("Money", 0));

        // Yes clears the save, so money drops to 0 and a Sneaker1 clone is spawned.
        Do("click Canvas/MenuPanel/OptionsButton", "click Canvas/MenuPanel/OptionsPanel/Panel/DeleteDataButton",
           "click Canvas/MenuPanel/ResetDataQuestionPanel/YesButton", "wait 0.02");
        Assert.Equal(0, Game.Money);
        Assert.Equal("0", TextAt("Canvas/MoneyText"));
        Assert.Equal("Sneaker1(Clone)", Sneaker.name);

        // Start hides the menu and shows the gameplay panel.
        Do("click Canvas/MenuPanel/StartButton");
        Assert.True(Active("Canvas/GameplayPanel"));
        Assert.False(Active("Canvas/MenuPanel"));
    }
}

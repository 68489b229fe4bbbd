/*
 * Drives the shop through button clicks and checks what it shows, charges and saves. Buying writes
 * an Item key, and selecting writes CurrentItem and closes the shop. Ads add to Game.Money, and
 * the random draw takes from it. Page slot Item3 is saved as Item2 and selected as 2, so slot
 * names count from 1 while keys and CurrentItem count from 0. Each shop object is reached through
 * the Shop path prefix.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>
    /// Path prefix for the shop panel, with a trailing slash so that child names can be appended
    /// directly.
    /// </summary>
    const string Shop = "Canvas/ShopPanel/";

    /// <summary>
    /// Reads the interactable flag of the Button on the object at path. GetComponent returns null
    /// when there is no Button there.
    /// </summary>
    static bool Interactable(string path)
    {
        return Host.Find(path).GetComponent<Button>().interactable;
    }

    [Fact]
    public void ItemsArePreviewedBoughtAndSelectedFromTheMenu()
    {
        PlayerPrefs.SetInt("Money", 1000);
        Host.Load();
        // Opening the shop from the menu hides the menu and leaves no sneaker in the scene.
        Do("click Canvas/MenuPanel/MenuShopButton");
        Assert.False(Active("Canvas/MenuPanel"));
        Assert.Null(Sneaker);
        Assert.Equal("1000", TextAt(Shop + "MoneyText"));
        // The pages wrap: Right from Page2 goes back to Page1, and Left from Page1 goes to Page2.
        Do("click " + Shop + "ButtonRight");
        Assert.True(Active(Shop + "View/Page2"));
        Assert.False(Active(Shop + "View/Page1"));
        Do("click " + Shop + "ButtonRight");
        Assert.True(Active(Shop + "View/Page1"));
        Do("click " + Shop + "ButtonLeft");
        Assert.True(Active(Shop + "View/Page2"));
        Do("click " + Shop + "ButtonLeft");

        // A locked item previews at 0.3 alpha with its price of 150, and Select stays off.
        Do("click " + Shop + "View/Page1/Item3");
        var preview = Host.Find(Shop + "IconItem").GetComponent<Image>();
        Assert.Equal("sneaker3", preview.sprite.name);
        Assert.Equal(0.3f, preview.color.a);
        Assert.True(Active(Shop + "View/Page1/Item3/Selected"));
        Assert.Equal("150", TextAt(Shop + "ButtonOpenItem/Price"));
        Assert.False(Interactable(Shop + "ButtonSelect"));
        // Item1 is owned, so it shows at full alpha with no buy button and Select on.
        Do("click " + Shop + "View/Page1/Item1");
        Assert.False(Active(Shop + "View/Page1/Item3/Selected"));
        Assert.Equal(1f, preview.color.a);
        Assert.False(Active(Shop + "ButtonOpenItem"));
        Assert.True(Interactable(Shop + "ButtonSelect"));

        // Buying costs 150 of the 1000, leaving 850, and saves Item2 as 1.
        Do("click " + Shop + "View/Page1/Item3", "click " + Shop + "ButtonOpenItem");
        Assert.Equal(850, Game.Money);
        Assert.Equal(1, PlayerPrefs.GetInt("Item2", 0));
        Assert.False(Active(Shop + "View/Page1/Item3/GrayMask"));
        // Bought: the button that charged goes, so a second press cannot charge again.
        Assert.False(Active(Shop + "ButtonOpenItem"));
        // Selecting saves CurrentItem as 2 and returns to the menu. It places a Sneaker3 clone at
        // the resting place with the camera following it.
        Do("click " + Shop + "ButtonSelect");
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentItem", 0));
        Assert.False(Active("Canvas/ShopPanel"));
        Assert.True(Active("Canvas/MenuPanel"));
        Assert.Equal("Sneaker3(Clone)", Sneaker.name);
        Assert.Equal(Game.StayPosition, Sneaker.transform.position);
        Assert.Same(Sneaker.transform, CameraController.Instance().target);
    }

    [Fact]
    public void MoneyFromAdsPaysForARandomDrawFromGameplay()
    {
        Play();
        // In mid-flight the shop button does not open the shop.
        Do("drag 300 600 700 1400", "click Canvas/GameplayPanel/ShopButton");
        Assert.False(Active("Canvas/ShopPanel"));
        // After the landing and a 1.5 second wait the same button opens it.
        Do("wait 0.7", "touch Level/Chunk1/Block", "wait 1.5", "click Canvas/GameplayPanel/ShopButton");
        Assert.True(Active("Canvas/ShopPanel"));
        Assert.False(Active("Canvas/GameplayPanel"));

        // The buy press fails for lack of money, so no Item1 key is written and the draw stays
        // off.
        Do("click " + Shop + "View/Page1/Item2", "click " + Shop + "ButtonOpenItem");
        Assert.False(PlayerPrefs.HasKey("Item1"));
        Assert.False(Interactable(Shop + "ButtonRandomItem"));
        // Six rewarded ads bring the money to 300, which is the draw's price on Page1.
        for (int i = 0; i < 6; i++) Do("click " + Shop + "ButtonAds");
        Assert.Equal(300, Game.Money);
        Assert.Contains("ad: rewarded video shown", Printed);
        Assert.Equal("300", TextAt(Shop + "ButtonRandomItem/Price"));
        Assert.True(Interactable(Shop + "ButtonRandomItem"));

        // The draw takes the whole 300 at once, and after 4 seconds exactly one key from Item1 to
        // Item8 is unlocked.
        Do("click " + Shop + "ButtonRandomItem");
        Assert.Equal("0", TextAt(Shop + "MoneyText"));
        Do("wait 4");
        int unlocked = 0;
        for (int i = 1; i < 9; i++) unlocked += PlayerPrefs.GetInt("Item" + i, 0);
        Assert.Equal(1, unlocked);
        // Selecting in a shop opened during play returns to the gameplay panel rather than the
        // menu.
        Do("click " + Shop + "View/Page1/Item1", "click " + Shop + "ButtonSelect");
        Assert.True(Active("Canvas/GameplayPanel"));
    }

    [Fact]
    public void TheRandomDrawIsOffWithOneLockedItemOnThePage()
    {
        PlayerPrefs.SetInt("Money", 5000);
        // With items 0 to 7 owned, Page1 has nothing left to draw, so its draw button is off.
        for (int i = 0; i < 8; i++) PlayerPrefs.SetInt("Item" + i, 1);
        Host.Load();
        Do("click Canvas/MenuPanel/MenuShopButton");
        Assert.False(Interactable(Shop + "ButtonRandomItem"));
        Do("click " + Shop + "ButtonRight");
        Assert.True(Interactable(Shop + "ButtonRandomItem"));
        // On Page2 the draw costs 600, twice the Page1 price.
        Assert.Equal("600", TextAt(Shop + "ButtonRandomItem/Price"));
        Do("click " + Shop + "ButtonLeft");
        Assert.False(Interactable(Shop + "ButtonRandomItem"));

        // Off while a draw runs, so a second press cannot charge for the same item.
        Do("click " + Shop + "ButtonRight", "click " + Shop + "ButtonRandomItem");
        Assert.False(Interactable(Shop + "ButtonRandomItem"));
    }

    [Fact]
    public void TheBestScorePanelShowsTheBestEachTimeItOpens()
    {
        PlayerPrefs.SetInt("BestScore", 7);
        Host.Load();
        var best = Host.Find("Canvas/MenuPanel/BestScorePanel/BestScoreText").GetComponent<Text>();
        Assert.Equal("7", best.text);
        // The text is cleared by hand, so it only reads 7 again if returning from the shop
        // rewrites it.
        best.text = "";
        Do("click Canvas/MenuPanel/MenuShopButton", "click " + Shop + "ButtonSelect");
        Assert.Equal("7", best.text);
    }
}

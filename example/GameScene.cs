using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene in code: only the objects that the scripts look up or are handed, with
/// blank placeholder sprites and clips named after their role.
/// </summary>
public static class GameScene
{
    public const string Name = "Game";
    public const int SneakerCount = 18;
    public const float ChunkStep = 13.9f;

    public static void Build()
    {
        var rig = Make("CameraRig", null);
        var cameraController = rig.AddComponent<CameraController>();
        cameraController.cameraShake = rig.AddComponent<CameraShake>();
        var camera = Make("Main Camera", rig.transform);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().orthographicSize = 10;

        var groundEffect = Engine.MakePrefab(Make("GroundEffect", null));
        groundEffect.AddComponent<CFX_AutodestructWhenNoChildren>();
        var dust = Make("Dust", groundEffect.transform);
        dust.AddComponent<ParticleSystem>();
        dust.AddComponent<CFX_AutoDestructShuriken>();
        var goldEffect = Engine.MakePrefab(Make("GoldEffect", null));
        goldEffect.AddComponent<ParticleSystem>();
        goldEffect.AddComponent<CFX_AutoDestructShuriken>();
        goldEffect.AddComponent<CFX_ShurikenThreadFix>();

        var sneakers = new GameObject[SneakerCount];
        for (int i = 0; i < SneakerCount; i++)
        {
            var sneaker = Engine.MakePrefab(Make("Sneaker" + (i + 1), null));
            sneaker.tag = "Player";
            sneaker.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            sneaker.AddComponent<AudioSource>();
            sneaker.AddComponent<SpriteRenderer>().sprite = new Sprite("sneaker" + (i + 1));
            sneaker.AddComponent<Collider2D>();
            var shoes = sneaker.AddComponent<Shoes>();
            shoes.sneakerFlyClip = new AudioClip("fly");
            shoes.groundEffectObj = groundEffect;
            Make("EffectPoint", sneaker.transform);
            Make("Splash", sneaker.transform).AddComponent<TrailRenderer>().enabled = false;
            sneakers[i] = sneaker;
        }

        var game = Make("GameManager", null);
        Make("SFX", game.transform).AddComponent<AudioSource>();
        var gameManager = game.AddComponent<GameManager>();
        gameManager.sneakers = sneakers;
        gameManager.goldDrgEffect = goldEffect;
        gameManager.coinDragClip = new AudioClip("coin");
        gameManager.giftDragClip = new AudioClip("gift");
        gameManager.hitGroundClip = new AudioClip("hit ground");
        gameManager.hitLight = new AudioClip("hit light");

        var audio = Make("Audio", null);
        audio.AddComponent<AudioSource>();
        audio.AddComponent<AudioController>().ambient = new AudioClip("ambient");
        Make("Ader", null).AddComponent<Ader>();
        Make("FPS", null).AddComponent<FPSDisplay>();

        BuildLevel();

        var background = Make("Background", null, 0, 2);
        var backgroundActions = Make("BackgroundImage", background.transform).AddComponent<BackgroundActions>();
        backgroundActions.beginPoint = Make("BeginPoint", background.transform, 10).transform;
        backgroundActions.endPoint = Make("EndPoint", background.transform, -10).transform;

        BuildCanvas();
    }

    static void BuildLevel()
    {
        var level = Make("Level", null).AddComponent<LevelGeneratorHelper>();
        level.giftChanse = 30;
        for (int i = 0; i < 5; i++)
        {
            var chunk = Make("Chunk" + i, level.transform, ChunkStep * i, 1.21f * i);
            level.BackgroundsOnScene.Add(chunk);
            BlockAt("Block", chunk.transform, 2.13f, -4f);
            var gift = BlockAt("GiftBox", chunk.transform, 6f, -2.5f);
            gift.SetActive(false);
            var animated = BlockAt("Anim_Block", chunk.transform, 9.5f, -3f).GetComponent<Block>();
            animated.isAnimatedBlock = true;
            SetField(animated, "indexAnimateBlok", i);
            var flashLight = Make("FlashLight", chunk.transform, 11.5f, -1f);
            Collider(flashLight, false);
            flashLight.AddComponent<FlashLight>();
            Trigger(Make("Gold", chunk.transform, 7f, 0f)).AddComponent<Gold>();
            Trigger(Make("Urn", chunk.transform, 4.5f, -5f)).AddComponent<Urn>();
            if (i == 3)
            {
                Trigger(Make("GiftPickup", gift.transform, 0, 2f)).AddComponent<GiftBox>();
            }
        }
        level.endPos = new Vector2(ChunkStep * 5, 1.21f * 5);
        Collider(Make("Ground", null, 0, -14), false);
    }

    static GameObject BlockAt(string name, Transform chunk, float x, float y)
    {
        var block = Trigger(Make(name, chunk, x, y));
        block.tag = "Block";
        block.AddComponent<Animator>();
        block.AddComponent<Block>();
        Make("SpawnPoint", block.transform, 0, 0.87f);
        return block;
    }

    static void BuildCanvas()
    {
        var canvas = Make("Canvas", null);
        var ui = canvas.AddComponent<UIManager>();
        ui.moreGames = "https://example.org/more-games";
        ui.privacyPolicy = "https://example.org/privacy-policy";
        ui.moneyGameText = TextAt("MoneyText", canvas.transform);

        var menu = ui.menuPanel = Make("MenuPanel", canvas.transform);
        foreach (var name in new[] { "MenuShopButton", "NoAdsButton", "ShareButton", "StartButton", "MoreGamesButton", "OptionsButton" })
        {
            ButtonAt(name, menu.transform);
        }
        var question = Make("ResetDataQuestionPanel", menu.transform);
        ButtonAt("YesButton", question.transform);
        ButtonAt("NoButton", question.transform);
        question.SetActive(false);
        var options = Make("OptionsPanel", menu.transform);
        var optionsPanel = Make("Panel", options.transform);
        ButtonAt("PrivacyPolicyButton", optionsPanel.transform);
        ButtonAt("PrivacyPolicyCloseButton", optionsPanel.transform);
        ButtonAt("DeleteDataButton", optionsPanel.transform);
        options.SetActive(false);
        ui.bestScoreText = TextAt("BestScoreText", Make("BestScorePanel", menu.transform).transform);
        ui.bestScoreText.gameObject.AddComponent<BestScoreUpdater>();

        var gameplay = ui.gameplayPanel = Make("GameplayPanel", canvas.transform);
        ui.scoreTxt = TextAt("ScoreText", gameplay.transform);
        ui.gameBestScoreText = TextAt("BestText", gameplay.transform);
        ui.shopButton = ButtonAt("ShopButton", gameplay.transform);
        var swipe = Make("SwipeArea", gameplay.transform).AddComponent<SwipeController>();
        swipe.line = Make("AimLine", swipe.transform).AddComponent<LineRenderer>();
        swipe.startCrossHair = CrossHair("StartCrossHair", swipe.transform);
        swipe.endCrossHair = CrossHair("EndCrossHair", swipe.transform);
        Make("ScrollArea", gameplay.transform).AddComponent<ScrollScene>();
        gameplay.SetActive(false);

        BuildShop(ui, canvas.transform);

        ui.giftPanel = Make("GiftPanel", canvas.transform);
        var reward = Make("PanelReward", ui.giftPanel.transform);
        Make("ImageReward", reward.transform).AddComponent<Image>();
        ButtonAt("ButtonContinue", reward.transform);
        ButtonAt("ButtonContinueGiftSneaker", reward.transform);
        ui.giftPanel.SetActive(false);
    }

    static void BuildShop(UIManager ui, Transform canvas)
    {
        var shop = ui.shopPanel = Make("ShopPanel", canvas);
        var view = Make("View", shop.transform);
        var sneakers = Object.FindObjectOfType<GameManager>().sneakers;
        for (int p = 0; p < 2; p++)
        {
            var page = Make("Page" + (p + 1), view.transform);
            for (int j = 0; j < 9; j++)
            {
                int index = p * 9 + j;
                var item = ButtonAt("Item" + (j + 1), page.transform).gameObject.AddComponent<ShopItem>();
                item.price = 100 + 25 * index;
                item.prefab = sneakers[index];
                Make("Icon", item.transform).AddComponent<Image>();
                Make("Frame", item.transform).AddComponent<Image>();
                TextAt("Price", Make("GrayMask", item.transform).transform).text = item.price.ToString();
                Make("Selected", item.transform).SetActive(false);
            }
            page.SetActive(p == 0);
        }
        ButtonAt("ButtonAds", shop.transform);
        TextAt("Price", ButtonAt("ButtonRandomItem", shop.transform).transform);
        ButtonAt("ButtonSelect", shop.transform);
        ButtonAt("ButtonLeft", shop.transform);
        ButtonAt("ButtonRight", shop.transform);
        var buy = ButtonAt("ButtonOpenItem", shop.transform);
        TextAt("Price", buy.transform);
        buy.gameObject.SetActive(false);
        Make("IconItem", shop.transform).AddComponent<Image>();
        ui.moneyShopText = TextAt("MoneyText", shop.transform);
        shop.AddComponent<ShopManager>().randomPrice = new List<int> { 300, 600 };
        shop.SetActive(false);
    }

    static GameObject Make(string name, Transform parent, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    static GameObject Trigger(GameObject go)
    {
        Collider(go, true);
        return go;
    }

    static void Collider(GameObject go, bool trigger)
    {
        go.AddComponent<Collider2D>().isTrigger = trigger;
    }

    static Text TextAt(string name, Transform parent)
    {
        return Make(name, parent).AddComponent<Text>();
    }

    static Button ButtonAt(string name, Transform parent)
    {
        return Make(name, parent).AddComponent<Button>();
    }

    static Transform CrossHair(string name, Transform parent)
    {
        var crossHair = Make(name, parent);
        crossHair.AddComponent<SpriteRenderer>().sprite = new Sprite("crosshair");
        crossHair.SetActive(false);
        return crossHair.transform;
    }

    // A private serialized field, as the editor would set it.
    static void SetField(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}

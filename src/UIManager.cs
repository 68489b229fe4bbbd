/*
 * Connects the menu, options, data-reset, shop and reward panels to their buttons, and writes
 * score and money from GameManager into the texts. Start must run Assign first, because the child
 * lookups and listeners exist only after it. The shop entry points destroy the current player and
 * tell ShopManager which screen to return to. The giveReward flag stays set while the gift panel
 * is open.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIManager : Singleton<UIManager>
{
    /// <summary>
    /// Read by SwipeController to block aiming while the gift panel is shown.
    /// </summary>
    public bool giveReward { get; set; }

    [Header("Stats elements")]
    public Text scoreTxt;
    public Text bestScoreText;
    public Text gameBestScoreText;
    public Text moneyGameText;
    public Text moneyShopText;

    [Header("Buttons")]
    public Button shopButton;

    //Panels
    [Header("Panels")]
    public GameObject shopPanel;
    public GameObject giftPanel;
    Transform panelReward;

    Image rewardImage;
    Button rewardContinueBtn;
    Button rewardContinueBtnWithGiftSneaker;


    [Header("Menu")]
    public GameObject gameplayPanel;
    public GameObject menuPanel;
    Button optionsButton;
    Button privacyPolicyButton;
    Button privacyPolicyPanelCloseButton;
    GameObject optionsPanel;
    Button menuShopButton;
    Button noAdsButton;
    Button shareButton;
    Button startButton;
    Button moreGamesButton;
    Button clearDataButton;
    Button clearDataYesButton;
    Button clearDataNoButton;
    GameObject clearDataQuestionPanel;
    [HideInInspector]
    public GameObject bestScorePanel;
    [Header("Options")]
    public string moreGames;
    public string privacyPolicy;


    private void Start()
    {
        Assign();
        UpdateScore();
        GameBestScoreText();
        UpdateMoneyShopText();
        UpdateMoneyGameText();
    }

    void Assign()
    {
        
        shopButton.onClick.AddListener(Shop);

        
        // Child lookups go by fixed names and assume that hierarchy.
        panelReward = giftPanel.transform.Find("PanelReward");
        rewardImage = panelReward.transform.Find("ImageReward").GetComponent<Image>();
        rewardContinueBtn = panelReward.transform.Find("ButtonContinue").GetComponent<Button>();
        // Closing the reward clears the flag so aiming works again.
        rewardContinueBtn.onClick.AddListener( ()=> {
            giveReward = false;
            giftPanel.SetActive(false);
        });
        rewardContinueBtnWithGiftSneaker = panelReward.transform.Find("ButtonContinueGiftSneaker").GetComponent<Button>();
        rewardContinueBtnWithGiftSneaker.onClick.AddListener(rewardContinueWithNewSneakers);
        //Menu
        menuShopButton = menuPanel.transform.Find("MenuShopButton").GetComponent<Button>();
        noAdsButton = menuPanel.transform.Find("NoAdsButton").GetComponent<Button>();
        shareButton = menuPanel.transform.Find("ShareButton").GetComponent<Button>();
        startButton = menuPanel.transform.Find("StartButton").GetComponent<Button>();

        clearDataQuestionPanel = menuPanel.transform.Find("ResetDataQuestionPanel").gameObject;
        clearDataYesButton = clearDataQuestionPanel.transform.Find("YesButton").GetComponent<Button>();
        clearDataNoButton = clearDataQuestionPanel.transform.Find("NoButton").GetComponent<Button>();
        clearDataNoButton.onClick.AddListener(() => clearDataQuestionPanel.SetActive(false));
        // Wipes all PlayerPrefs and reloads the active scene, so every object starts again from
        // the cleared data.
        clearDataYesButton.onClick.AddListener(() => 
        {
            PlayerPrefs.DeleteAll();
            clearDataQuestionPanel.SetActive(false);
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        });

        optionsPanel = menuPanel.transform.Find("OptionsPanel").gameObject;
        optionsButton = menuPanel.transform.Find("OptionsButton").GetComponent<Button>();
        optionsButton.onClick.AddListener(OptionsPanel);

        privacyPolicyButton = optionsPanel.transform.Find("Panel").Find("PrivacyPolicyButton").GetComponent<Button>();
        privacyPolicyPanelCloseButton = optionsPanel.transform.Find("Panel").Find("PrivacyPolicyCloseButton").GetComponent<Button>();
        // The privacy close button hides the whole options panel.
        privacyPolicyPanelCloseButton.onClick.AddListener(() => optionsPanel.SetActive(false));
        privacyPolicyButton.onClick.AddListener(() => Application.OpenURL(privacyPolicy));

        clearDataButton = optionsPanel.transform.Find("Panel").Find("DeleteDataButton").GetComponent<Button>();
        clearDataButton.onClick.AddListener(()=>
        {
            clearDataQuestionPanel.SetActive(true);
            optionsPanel.SetActive(false);
        });

        bestScorePanel = menuPanel.transform.Find("BestScorePanel").gameObject;
        moreGamesButton = menuPanel.transform.Find("MoreGamesButton").GetComponent<Button>();
        moreGamesButton.onClick.AddListener(()=> { Application.OpenURL(moreGames); });

        menuShopButton.onClick.AddListener(ShopMenu);
        startButton.onClick.AddListener(BeginPlay);
        shareButton.onClick.AddListener(ShareButton);
    }

    /// <summary>
    /// Replaces the current shoe with the sneaker at giftSneakerIndex and makes it the camera
    /// target.
    /// </summary>
    void rewardContinueWithNewSneakers()
    {
        // Any existing Player is removed first so only the gift sneaker remains.
        if (GameObject.FindGameObjectWithTag("Player"))
        {
            Destroy(GameObject.FindGameObjectWithTag("Player"));
        }
        // giftSneakerIndex must be a valid index into sneakers.
        GameObject player = Instantiate(GameManager.Instance().sneakers[GameManager.Instance().giftSneakerIndex], GameManager.Instance().StayPosition, Quaternion.identity);
        CameraController.Instance().target = player.transform;
        giveReward = false;
        giftPanel.SetActive(false);
    }

    /// <summary>
    /// Only opens the panel; the close and delete-data buttons hide it.
    /// </summary>
    void OptionsPanel()
    {
        if (!optionsPanel.activeInHierarchy)
        {
            optionsPanel.SetActive(true);
        }
        
    }

    public void UpdateMoneyShopText()
    {
        moneyShopText.text = GameManager.Instance().Money.ToString();
    }

    public void UpdateMoneyGameText()
    {
        moneyGameText.text = GameManager.Instance().Money.ToString();
    }

    
    void BeginPlay()
    {
        gameplayPanel.SetActive(true);
        menuPanel.SetActive(false);
    }

    void ShareButton()
    {
    }


    public void UpdateScore()
    {
        // Prefixes the score with a localized label and refreshes the in-game best score too.
        scoreTxt.text = LocalizationBase.GetTranslate("Score") + GameManager.Instance().Score.ToString();
        GameBestScoreText();
    }

    public void BestScoreUpdate()
    {
        bestScoreText.text = GameManager.Instance().BestScore.ToString();
    }

    public void GameBestScoreText()
    {
        gameBestScoreText.text = LocalizationBase.GetTranslate("BestScore") + GameManager.Instance().BestScore.ToString();
    }

    /// <summary>
    /// Opens only with a target whose body is Kinematic, which excludes a shoe in flight. The
    /// target is destroyed and the shop is marked GAME, so selecting returns to gameplay.
    /// </summary>
    void Shop()
    {
        if (!CameraController.Instance().target) return;
        if (CameraController.Instance().target.GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Kinematic)
        {
            if (CameraController.Instance().target)
            {
                Destroy(CameraController.Instance().target.gameObject);
            }
           
            shopPanel.SetActive(true);
            ShopManager.Instance().currentScreen = ShopManager.enCurrentScreen.GAME;
            gameplayPanel.SetActive(false);
        }
    }

    /// <summary>
    /// From the menu there is no body check; the shop is marked MENU, so selecting returns to the
    /// menu.
    /// </summary>
    void ShopMenu()
    {
        if (CameraController.Instance().target)
        {
            Destroy(CameraController.Instance().target.gameObject);
        }

        shopPanel.SetActive(true);
        ShopManager.Instance().currentScreen = ShopManager.enCurrentScreen.MENU;
        menuPanel.SetActive(false);
    }

    /// <summary>
    /// Keeps both money texts in step after a change to money.
    /// </summary>
    public void UpdateMoney()
    {
        UpdateMoneyGameText();
        UpdateMoneyShopText();
    }

    /// <summary>
    /// Sets giveReward before showing the panel, which pauses aiming until a continue button clears
    /// it.
    /// </summary>
    public void ShowRewardPanel(Sprite _icon)
    {
        giveReward = true;
        giftPanel.SetActive(true);
        rewardImage.sprite = _icon;
    }
}

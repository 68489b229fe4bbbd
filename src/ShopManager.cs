/*
 * Runs a paged shop of shoe items. Awake flattens every page's children into one item list, so an
 * item's index is its page times quantityItemInPanel plus its slot. Ownership is a SaveManager key
 * "Item" plus that index. Buying, a paid random draw and selection all read and change GameManager
 * money and these keys. After each change, UpdateAllBlockItem and UpdateRandomButton refresh the
 * masks and the random button for the current page. Selecting spawns the chosen prefab as the
 * player and reopens the panel the shop came from.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : Singleton<ShopManager>
{
    /// <summary>
    /// Start and the page loops index items as page * quantityItemInPanel + slot, so each page must
    /// hold exactly this many items.
    /// </summary>
    public int quantityItemInPanel { get; set; } = 9;
    private Button buttonAds;
    private Button buttonRandomItem;
    private Button buttonSelect;
    private Button leftShop;
    private Button rightShop;
    private Button buyItem;

    /// <summary>
    /// Indexed by currentPage, so it needs one price per page.
    /// </summary>
    public List<int> randomPrice;
    public int countPage { get; set; }
    public int currentPage { get; set; }

    List<GameObject> page = new List<GameObject>();
    List<GameObject> items = new List<GameObject>();

    GameObject currentItemImage;

    public int currentItemSelected { get; set; }

    CameraController cameraController;

    Transform view;


    [HideInInspector]
    public enCurrentScreen currentScreen;

    public enum enCurrentScreen
    {
        GAME = 0,
        MENU = 1
    }

    /// <summary>
    /// Unity runs Awake before OnEnable, so the buttons are already found here. Any spawned player
    /// is removed while the shop is open, and the buy button stays hidden until an item is picked.
    /// </summary>
    private void OnEnable()
    {
        if (GameObject.FindGameObjectWithTag("Player"))
        {
            Destroy(GameObject.FindGameObjectWithTag("Player").gameObject);
        }
        buttonSelect.interactable = true;
        buyItem.gameObject.SetActive(false);

        UIManager.Instance().UpdateMoneyShopText();
        UpdateRandomButton();
    }

    public int GetItemsCount()
    {
        return items.Count;
    }

    /// <summary>
    /// Looks up children by fixed names, then builds the page and item lists that every other
    /// method indexes into.
    /// </summary>
    private void Awake()
    {
        view = transform.Find("View");

        buttonAds = transform.Find("ButtonAds").GetComponent<Button>();
        buttonRandomItem = transform.Find("ButtonRandomItem").GetComponent<Button>();
        buttonSelect = transform.Find("ButtonSelect").GetComponent<Button>();
        leftShop = transform.Find("ButtonLeft").GetComponent<Button>();
        rightShop = transform.Find("ButtonRight").GetComponent<Button>();
        buyItem = transform.Find("ButtonOpenItem").GetComponent<Button>();
        currentItemImage = transform.Find("IconItem").gameObject;

        ItemsPageAssign();

        cameraController = FindObjectOfType<CameraController>();

        currentItemSelected = 0;
    }

    /// <summary>
    /// Assigns linear ids across pages: with 9 items per page, the first item of the second page
    /// gets id 9.
    /// </summary>
    private void ItemsPageAssign()
    {
        page.Clear();
        items.Clear();

        int linearIndexer = 0;
        for (int i = 0; i < view.childCount; i++)
        {
            page.Add(view.GetChild(i).gameObject);
            for (int j = 0; j < view.GetChild(i).childCount; j++)
            {
                items.Add(view.GetChild(i).GetChild(j).gameObject);
                view.GetChild(i).GetChild(j).GetComponent<ShopItem>().idItem = linearIndexer;
                linearIndexer++;
            }
        }

        // Hands sneaker prefabs to items by the same index. It stops at the first null item or
        // sneaker, leaving later items without a prefab.
        for (int i = 0; i < GameManager.Instance().sneakers.Length; i++)
        {
            if( items[i] == null || GameManager.Instance().sneakers[i] == null)
            {
                return;
            }
            items[i].GetComponent<ShopItem>().prefab = GameManager.Instance().sneakers[i];
        }
    }

    void Start()
    {
        buttonAds.onClick.AddListener(() => AdsManager.ShowRewardedVideo(()=>
        {
            GameManager.Instance().Money += 50;
            UpdateRandomButton();
        }, () => AdsManager.CloseCurrentPanelQuestion(), () => AdsManager.CloseCurrentPanelQuestion(), false));
        // Item 0 is marked owned on every start, so one shoe is always available.
        SaveManager.SetKey("Item" + 0, 1);
        rightShop.onClick.AddListener(RightShopButton);
        leftShop.onClick.AddListener(LeftShopButton);
        buttonSelect.onClick.AddListener(SelectButton);
        buttonRandomItem.onClick.AddListener(ButtonRandom);
        buyItem.onClick.AddListener(BuyItem);

        countPage = page.Count;

        // The label starts at the first page's price; UpdateAllBlockItem changes it per page.
        buttonRandomItem.gameObject.GetComponentInChildren<Text>().text = randomPrice[0].ToString();

        for (int i = 0; i < page.Count; i++)
        {
            for (int j = 0; j < quantityItemInPanel; j++)
            {
                // itemIndex is captured per iteration so each click handler keeps its own index.
                // Page 1, slot 2 gives 11.
                int itemIndex = i * quantityItemInPanel + j;
                items[itemIndex].GetComponent<Button>().onClick.AddListener(() => ButtonItem(itemIndex));
            }
        }

        
        // Masks and the random button label are set before UpdateRandomButton settles
        // interactivity.
        UpdateAllBlockItem();

        UpdateRandomButton();

    }

    void RightShopButton()
    {

        buyItem.gameObject.SetActive(false);
        page[currentPage].SetActive(false);
        // Wraps forward: with 3 pages, page 2 goes to page 0.
        currentPage = currentPage == countPage - 1 ? 0 : currentPage + 1;
        page[currentPage].SetActive(true);

        UpdateAllBlockItem();

        UpdateRandomButton();
    }

    void LeftShopButton()
    {
        buyItem.gameObject.SetActive(false);
        page[currentPage].SetActive(false);
        // Wraps backward: page 0 goes to countPage - 1.
        currentPage = currentPage == 0 ? countPage - 1 : currentPage - 1;
        page[currentPage].SetActive(true);

        UpdateAllBlockItem();

        UpdateRandomButton();
    }

    /// <summary>
    /// Moves the highlight from the previous item to numItem. The large icon copies the item's
    /// first child sprite and is dimmed to 30% alpha for a gray-masked item. UpdateShowItem then
    /// decides between buying and selecting.
    /// </summary>
    void ButtonItem(int numItem)
    {
        items[currentItemSelected].GetComponent<ShopItem>().SetSelect(false);
        items[numItem].GetComponent<ShopItem>().SetSelect(true);

        currentItemImage.GetComponent<Image>().sprite = items[numItem].transform.GetChild(0).GetComponent<Image>().sprite;
        if (items[numItem].GetComponent<ShopItem>().isGrayMask)
        {
            currentItemImage.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.3f);
        }
        else
        {
            currentItemImage.GetComponent<Image>().color = Color.white;
        }

        currentItemSelected = numItem;

        UpdateShowItem();
    }

    /// <summary>
    /// An owned item can be selected. An unowned one shows the buy button with its price, and
    /// selecting is disabled.
    /// </summary>
    void UpdateShowItem()
    {
        if (SaveManager.HasKey("Item" + currentItemSelected.ToString()))
        {
            buyItem.gameObject.SetActive(false);
            buttonSelect.interactable = true;
        }
        else
        {
            buyItem.gameObject.SetActive(true);
            buyItem.GetComponentInChildren<Text>().text = items[currentItemSelected].GetComponent<ShopItem>().price.ToString();
            buttonSelect.interactable = false;
        }
    }

    void BuyItem()
    {
        
            // Nothing happens when money is short. The key is saved before ButtonItem so
            // UpdateShowItem finds the item owned and hides the buy button.
            if (GameManager.Instance().Money >= items[currentItemSelected].GetComponent<ShopItem>().price)
            {
                SaveManager.SetKey("Item" + currentItemSelected.ToString(), 1);

                GameManager.Instance().Money -= items[currentItemSelected].GetComponent<ShopItem>().price;

                buttonSelect.interactable = true;

                UpdateAllBlockItem();
                ButtonItem(currentItemSelected);
            }
    }

    /// <summary>
    /// Counts the locked items in the current page's range: page 1 with 9 items checks ids 9 to 17.
    /// </summary>
    void UpdateRandomButton()
    {
        int counterLockItem = 0;
        for (int i = currentPage * quantityItemInPanel; i < (currentPage * quantityItemInPanel) + quantityItemInPanel; i++)
        {
            if (!SaveManager.HasKey("Item" + i.ToString())) counterLockItem++;
        }
        // Off with fewer than two locked items on the page, as UpdateAllBlockItem leaves it.
        if (GameManager.Instance().Money >= randomPrice[currentPage] && counterLockItem > 1)
        {
            buttonRandomItem.interactable = true;
        }
        else
        {
            buttonRandomItem.interactable = false;
        }
    }

    /// <summary>
    /// Clears the mask on owned items and grays locked ones. The random button turns on once a
    /// second locked item is found and the page price is affordable, and its label shows the
    /// current page's price.
    /// </summary>
    void UpdateAllBlockItem()
    {
        buttonRandomItem.interactable = false;
        int counterLockItem = 0;
        for (int i = currentPage * quantityItemInPanel; i < (currentPage * quantityItemInPanel) + quantityItemInPanel; i++)
        {
            if (SaveManager.HasKey("Item" + i.ToString()))
            {
                items[i].GetComponent<ShopItem>().SetGrayMask(false);
            }
            else
            {
                counterLockItem++;
                if (GameManager.Instance().Money >= randomPrice[currentPage] && counterLockItem > 1)
                {
                    buttonRandomItem.interactable = true;
                }
                items[i].GetComponent<ShopItem>().SetGrayMask(true);
            }
        }
        buttonRandomItem.gameObject.GetComponentInChildren<Text>().text = randomPrice[currentPage].ToString();
    }

    /// <summary>
    /// The choice is saved under "CurrentItem". The shop hides, and the item's prefab spawns at
    /// StayPosition as the camera target. currentScreen decides whether the menu or gameplay panel
    /// returns.
    /// </summary>
    void SelectButton()
    {
        SaveManager.SetKey("CurrentItem", currentItemSelected);

        gameObject.SetActive(false);

        GameObject player = Instantiate(items[currentItemSelected].GetComponent<ShopItem>().prefab, GameManager.Instance().StayPosition, Quaternion.identity);

        CameraController.Instance().target = player.transform;

        if (currentScreen == enCurrentScreen.MENU)
        {
            UIManager.Instance().menuPanel.SetActive(true);
        }
        else if (currentScreen == enCurrentScreen.GAME)
        {
            UIManager.Instance().gameplayPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Does nothing when every item on the page is owned or money is below the page price.
    /// </summary>
    void ButtonRandom()
    {
        bool hasLockedItem = false;
        for (int i = currentPage * quantityItemInPanel; i < (currentPage * quantityItemInPanel) + quantityItemInPanel; i++)
        {
            if (!SaveManager.HasKey("Item" + i.ToString())) hasLockedItem = true;
        }
        if (!hasLockedItem) return;

        if(GameManager.Instance().Money >= randomPrice[currentPage])
        {
            StartCoroutine(RandomItem());
            GameManager.Instance().Money -= randomPrice[currentPage];
            // Off until the draw ends, so a second press cannot charge for the same item.
            buttonRandomItem.interactable = false;

            UIManager.Instance().UpdateMoney();
        }
        
    }

    /// <summary>
    /// Steps a highlight through the page's unowned items every 0.1 s for a random 1 to 3 seconds.
    /// It then blinks the final item, saves it as owned and selects it.
    /// </summary>
    IEnumerator RandomItem()
    {
        float timer = Random.Range(1f, 3f);

        int startPos = currentPage * quantityItemInPanel;
        int endPos = currentPage * quantityItemInPanel + quantityItemInPanel;
        int currentItem = startPos;

        while (timer >= 0)
        {
            items[currentItem].GetComponent<ShopItem>().SetSelect(false);
            // Wraps from the page's last slot back to its first.
            currentItem = currentItem == endPos - 1 ? startPos : currentItem + 1;

            timer -= .1f;
            // Skips owned items. ButtonRandom only starts the draw when the page has a locked
            // item, so this loop can reach one.
            while (SaveManager.HasKey("Item" + currentItem.ToString()))
            {
                currentItem = currentItem == endPos - 1 ? startPos : currentItem + 1;
            }
            items[currentItem].GetComponent<ShopItem>().SetSelect(true);
            yield return new WaitForSeconds(.1f);
        }

        bool select = true;

        // Five toggles make the final item blink: off, on, off, on, off; then it is selected.
        for (int i = 0; i < 5; i++)
        {
            if (select)
            {
                select = false;
            }
            else
            {
                select = true;
            }

            items[currentItem].GetComponent<ShopItem>().SetSelect(select);
            yield return new WaitForSeconds(.1f);
        }

        // Saving first lets UpdateAllBlockItem clear its mask and UpdateShowItem treat it as
        // owned.
        SaveManager.SetKey("Item" + currentItem.ToString(), 1);

        UpdateAllBlockItem();
        ButtonItem(currentItem);
        yield return null;
    }
}

/*
 * UI cell for one shop sneaker. Awake copies its icon from the prefab's SpriteRenderer and caches
 * child objects by position, so the "Icon" child and at least four children in a set order are
 * required. The setters toggle the selected marker and the gray mask and write the price text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour {

    public int idItem { get; set; }
    public int price;
    public GameObject prefab;

    private Image icon;
    [HideInInspector]
    public GameObject cost;
    [HideInInspector]
    public GameObject selected;

    [HideInInspector]
    public GameObject grayMask;
    [HideInInspector]
    public bool isGrayMask = true;

    private void Awake()
    {
        icon = transform.Find("Icon").GetComponent<Image>();
        
        grayMask = transform.GetChild(2).gameObject; // GetChild is faster than Find
        selected = transform.GetChild(3).gameObject;
        cost = transform.GetChild(2).gameObject;
        
        icon.sprite = prefab.GetComponent<SpriteRenderer>().sprite;
    }

    
    public void SetCost(int newCost)
    {
        // GetComponentInChildren also checks the cost object itself before its children.
        cost.GetComponentInChildren<Text>().text = newCost.ToString();
    }

    public void SetSelect(bool select)
    {
        selected.SetActive(select);
    }

    public void SetGrayMask(bool isGray)
    {
        isGrayMask = isGray;
        grayMask.SetActive(isGray);
    }
}

/*
 * One entry in a shop list. SetInfo stores the owning page and item ID and fills the icon and
 * labels; the click handlers forward that ID to the page's ShopUI to buy the item or show details.
 * Certain icon names turn on extra effects: three icons enable a tween and a star in Start, and
 * one enables a flash. Update shows that flash only while the item's world x lies between -0.2 and
 * 1.28.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour {
	public UILabel itemNameLabel;
	public UILabel itemInfo1Label;
	public UILabel itemInfo2Label;
	public UILabel itemCountLabel;
	public UISprite itemIcon;
	public UISprite itemQuality;
	public UILabel itemCastLabel;

	/// <summary>
	/// The ID is used only to identify the item to ShopUI.
	/// </summary>
	private int shopItemID;

	private GameObject viewRootPage;
    public TweenPosition moveTP;
    public GameObject starObj;
    public GameObject flashEffect;
	private Transform thisTrans;
    // Use this for initialization
    void Start()
    {
		thisTrans = transform;
        // This is checked once in Start, so an icon set by SetInfo after Start does not enable
        // these effects.
        if (itemIcon.spriteName == "ShopItem01_02" || itemIcon.spriteName == "ShopItem02_02" || itemIcon.spriteName == "ShopItem04_02")
        {
            moveTP.enabled = true;
            starObj.SetActive(true);
        }

        if (itemIcon.spriteName == "ShopItem06_02" && flashEffect != null)
        {
            flashEffect.SetActive(true);
        }
    }
    void Update()
    {
        if (flashEffect != null && itemIcon.spriteName == "ShopItem06_02")
        {
            // The flash shows only within this world-space x band and is hidden elsewhere.
            if (thisTrans.position.x < 1.28f && thisTrans.position.x > -0.2f)
            {
                flashEffect.SetActive(true);
            }
            else
            {
                flashEffect.SetActive(false);
            }
        }
    }

    public void SetInfo(GameObject viewPortRoot, int itemID, string iconName, string itemName, string count, string qualityName, string info1, string info2, string castInfo) {
		viewRootPage = viewPortRoot;
		shopItemID = itemID;
		if (itemIcon) {
			itemIcon.spriteName = iconName;
			// Resizes the sprite to the new icon's native pixel size.
			itemIcon.MakePixelPerfect();
		}
		if (itemNameLabel) {
			itemNameLabel.text = itemName;
		}
		if (itemCountLabel) {
			itemCountLabel.text = count;
		}
		if (itemQuality) {
			itemQuality.spriteName = qualityName;
		}
		if (itemInfo1Label) {
			itemInfo1Label.text = info1;
		}
		if (itemInfo2Label) {
			itemInfo2Label.text = info2;
		}
		if (itemCastLabel) {
			itemCastLabel.text = castInfo;
		}
	}
	
	private void SelectSelf() {
		// Does nothing if the page has no ShopUI component.
		if (viewRootPage && viewRootPage.GetComponent<ShopUI>()) {
			viewRootPage.GetComponent<ShopUI>().BuyItem (shopItemID);
		}
	}
	
	private void ShowDetails() {
		if (viewRootPage && viewRootPage.GetComponent<ShopUI>()) {
			viewRootPage.GetComponent<ShopUI>().ShowItemDetails (shopItemID);
		}
	}
}

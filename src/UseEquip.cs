using UnityEngine;

/// <summary>
/// Worn-equipment slot in the depot: icon, quality frame and a blinking selection frame; a tap
/// selects the slot in DepotUI.
/// </summary>
public class UseEquip : MonoBehaviour {
	public UISprite itemSprite;
	public UISprite qualitySprite;
	public UISprite selectSprite;
	public TweenAlpha selectSpriteA;
	
	private GameObject viewRootPage;
	private int useIndex;
	private float blinkLapsedTime = 0f;
	
	void Update() {
		if (selectSprite && selectSprite.enabled && selectSpriteA) {
			blinkLapsedTime += Time.deltaTime;
			if (blinkLapsedTime > 0.5f) {
				blinkLapsedTime = 0;
				selectSpriteA.Toggle();
			}
		}
	}
	
	/// <summary>
	/// quality 3 shows the frame "Quality03".
	/// </summary>
	public void SetSprite(GameObject viewRoot, string spriteName, int quality, int index) {
		viewRootPage = viewRoot;
		useIndex = index;
		if (itemSprite) {
			itemSprite.spriteName = spriteName;
		}
		if (qualitySprite) {
			qualitySprite.spriteName = "Quality" + quality.ToString().PadLeft(2, '0');
		}
	}
	
	public void SetSelectSprite(bool isVisible) {
		if (selectSprite) {
			selectSprite.enabled = isVisible;
		}
	}
	
	void SelectSelf() {
		if (viewRootPage && viewRootPage.GetComponent<DepotUI>()) {
			viewRootPage.GetComponent<DepotUI>().SelectAction(useIndex);
		}
	}
}

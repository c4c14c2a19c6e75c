/*
 * Fills an equipment set tooltip from two data tables. SetSetsInfo reads the item's icon, quality
 * and name from the Item table, and the set's name and four buff values from the Sets table. Each
 * value is written only to a label that is assigned; a table that fails to load leaves its labels
 * unchanged.
 */
using UnityEngine;
public class SetsTips : MonoBehaviour {

	public UISprite equipIcon;
	public UISprite quality;
	public UILabel equipNameLabel;
	public UILabel setsNameLabel;
	public UILabel healthLabel;
	public UILabel hurtLabel;
	public UILabel speedLabel;
	public UILabel reduceLabel;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetSetsInfo (int itemID, int setsID) {
		FAccess_Data roleItemAccess = null;
		if (FAccess_Loader.Handle().GetAccessData("Item", ref roleItemAccess) && roleItemAccess != null)
		{
			string itemRes = roleItemAccess.GetAccessPropValue<string>(itemID, "Res");
			if (equipIcon) {
				equipIcon.spriteName = itemRes;
			}
			int itemQuality = roleItemAccess.GetAccessPropValue<int>(itemID, "Quality");
			if (quality) {
				// Quality is padded to two digits; for example, 3 gives Quality03.
				quality.spriteName = "Quality" + itemQuality.ToString().PadLeft(2, '0');
			}
			
			string itemName = roleItemAccess.GetAccessPropValue<string>(itemID, "Name");
			if (equipNameLabel) {
				equipNameLabel.text = itemName;
			}
		}
		FAccess_Data setsAccess = null;
		if (FAccess_Loader.Handle().GetAccessData("Sets", ref setsAccess) && setsAccess != null)
		{
			string setsName = setsAccess.GetAccessPropValue<string>(setsID, "Name");
			if (setsNameLabel) {
				setsNameLabel.text = setsName;
			}
			
			// BuffValue01 to 04 go to the health, hurt, speed and reduce labels, in that order.
			int healthBuf = setsAccess.GetAccessPropValue<int>(setsID, "BuffValue01");
			if (healthLabel) {
				healthLabel.text = healthBuf.ToString();
			}
			int hurtBuf = setsAccess.GetAccessPropValue<int>(setsID, "BuffValue02");
			if (hurtLabel) {
				hurtLabel.text = hurtBuf.ToString();
			}
			int speedBuf = setsAccess.GetAccessPropValue<int>(setsID, "BuffValue03");
			if (speedLabel) {
				speedLabel.text = speedBuf.ToString();
			}
			int reduceBuf = setsAccess.GetAccessPropValue<int>(setsID, "BuffValue04");
			if (reduceLabel) {
				reduceLabel.text = reduceBuf.ToString();
			}
		}
	}
	
	private void CloseSetsTips () {
		// Hides the tooltip without clearing it; the next SetSetsInfo overwrites the fields.
		this.gameObject.SetActive(false);
	}
}

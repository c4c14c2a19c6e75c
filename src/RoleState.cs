/*
 * Shows a role's rank medal and level and places an indicator sign. When SetSign gets a position
 * outside the box from -1.6 to 1.6 in x and -1 to 1 in y, it hides nothing but clamps the sign to
 * that box's edge. It then rotates the sign toward the side the position lies beyond.
 */
using UnityEngine;
public class RoleState : MonoBehaviour {

	public UISprite rankSprite;
	public UILabel levelLabel;
	public GameObject signObject;
	public Vector2 tempPos;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void SetRoleInfo (int rank, int level) {
		if (rankSprite)
			rankSprite.spriteName = "Tank_medal0" + rank.ToString();
		if (levelLabel)
			levelLabel.text = "Lv " + level.ToString ();
	}
	
	public void SetSign (float posX, float posY, bool isGreen, bool isShowSign) {
		if (!isShowSign) {
			if (signObject)
				signObject.SetActive(false);
			return;
		}
		// The position is kept in tempPos even when no sign object is set.
		tempPos = new Vector2 (posX, posY);
		if (signObject == null) {
			return;
		}
		// A position inside the box needs no sign.
		if (posX > -1.6f && posX < 1.6f && posY > -1f && posY < 1f) {
			signObject.SetActive(false);
			return;
		}
		signObject.SetActive(true);
		// Passing green only switches the sprite to NPCSign_02; passing false does not switch it
		// back.
		if (isGreen && signObject.GetComponent <UISprite>()) {
			signObject.GetComponent<UISprite>().spriteName = "NPCSign_02";
		}
		float signX = 0f;
		float signY = 0f;
		// Left and right take priority over top and bottom, so a point like (-2, 3) lands at
		// (-1.6, 1) rotated -90.
		if (posX < -1.6f) {
			signX = -1.6f;
			signObject.transform.rotation = Quaternion.Euler(new Vector3 (0f, 0f, -90f));
			if (posY > 1f) {
				signY = 1f;
			}
			else if (posY < -1f) {
				signY = -1f;
			}
			else {
				signY = posY;
			}
		}
		else if (posX > 1.6f) {
			signX = 1.6f;
			signObject.transform.rotation = Quaternion.Euler(new Vector3 (0f, 0f, 90f));
			if (posY > 1f) {
				signY = 1f;
			}
			else if (posY < -1f) {
				signY = -1f;
			}
			else {
				signY = posY;
			}
		}
		else if (posY < -1f) {
			// Here x already lies within -1.6 to 1.6, so signX ends up as posX.
			signY = -1f;
			signObject.transform.rotation = Quaternion.identity;
			if (posX > 1.6f) {
				signX = 1.6f;
			}
			else if (posX < -1.6f) {
				signX = -1.6f;
			}
			else {
				signX = posX;
			}
		}
		else {
			signY = 1f;
			signObject.transform.rotation = Quaternion.Euler(new Vector3 (0f, 0f, -180f));
			if (posX > 1.6f) {
				signX = 1.6f;
			}
			else if (posX < -1.6f) {
				signX = -1.6f;
			}
			else {
				signX = posX;
			}
		}
		// Placed in world space at z 1.
		signObject.transform.position = new Vector3 (signX, signY, 1f);
	}
}

/*
 * Shows up to five item icons with counts and closes on the first left click. SetItemInfo fills
 * each slot's sprite and its "X" count label. Update calls OverCallback on mouse button 0, which
 * clears the guide's wait time and destroys this object.
 */
using UnityEngine;

public class UseProp : MonoBehaviour {
	
	public UISprite		item01;
	public UISprite		item02;
	public UISprite		item03;
	public UISprite		item04;
	public UISprite		item05;
	
	public UILabel		item01Label;
	public UILabel		item02Label;
	public UILabel		item03Label;
	public UILabel		item04Label;
	public UILabel		item05Label;
	
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonDown(0))
        {
            OverCallback();
        }
	}
	
	public void SetItemInfo(string 	icon01Name, int item01Count, string icon02Name, int item02Count, string icon03Name, int item03Count, string icon04Name, int item04Count, string icon05Name, int item05Count){
		if(item01){
			item01.spriteName = icon01Name;
		}
		// A count of 0 or less leaves the label's current text as it is rather than clearing it,
		// while the icon is still set.
		if(item01Label && item01Count > 0){
			item01Label.text = "X" + item01Count.ToString();
		}
		if(item02){
			item02.spriteName = icon02Name;
		}
		if(item02Label && item02Count > 0){
			item02Label.text = "X" + item02Count.ToString();
		}
		if(item03){
			item03.spriteName = icon03Name;
		}
		if(item03Label && item03Count > 0){
			item03Label.text = "X" + item03Count.ToString();
		}
		if(item04){
			item04.spriteName = icon04Name;
		}
		if(item04Label && item04Count > 0){
			item04Label.text = "X" + item04Count.ToString();
		}
		if(item05){
			item05.spriteName = icon05Name;
		}
		if(item05Label && item05Count > 0){
			item05Label.text = "X" + item05Count.ToString();
		}
	}
	
	public void OverCallback(){
		if(GlobalUI.self.guideSets){
			// This runs only when a guide object exists; without one, the panel still closes.
			GlobalUI.self.guideSets.GetComponent<GuideSets>().waitTime = 0f;
		}
		
		Destroy(this.gameObject);
	}
}

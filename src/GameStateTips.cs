/*
 * Shows one text tip. After PopCallback, it waits existTime seconds and then enables its
 * TweenScale. OverCallback destroys the object five seconds later.
 */
using UnityEngine;

public class GameStateTips : MonoBehaviour {
	private float lapsedTime = 0;
	private bool isTime = false;
	
	public float existTime = 4f;
	
	public UILabel tipsInfo;
	
	void Start() {

    }
	
	void Update() {
		if(isTime) 
        {
			lapsedTime += Time.deltaTime;
			if(lapsedTime > existTime && gameObject.GetComponent<TweenScale>()) 
            {
				gameObject.GetComponent<TweenScale>().enabled = true;
			}
		}
    }
	
	public void SetInfo(string info) {
		if(tipsInfo) {
			tipsInfo.text = info;
		}
    }
	
	public void PopCallback() {
		isTime = true;
	}
	
	public void OverCallback() {
		Destroy(gameObject, 5f);
	}
}

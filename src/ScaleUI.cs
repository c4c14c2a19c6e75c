using UnityEngine;
public class ScaleUI : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Wider than 16:10 scales by width against 800, otherwise by height against 480. For
		// example, 1280x720 gives a ratio of 1.78 and a scale of 1.6. The y scale stays 1.
		if ((float)Screen.width / Screen.height > 1.6f) {
			float scale = Screen.width / 800f;
			transform.localScale = new Vector3 (scale, 1f, scale);
		}
		else {
			transform.localScale = new Vector3 (Screen.height / 480f, 1f, Screen.height / 480f);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

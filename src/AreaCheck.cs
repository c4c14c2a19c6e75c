/*
 * When a CURPLAYER-tagged collider enters, calls TriggerEnter on the linked object's AreaTrigger,
 * if present.
 */
using UnityEngine;

public class AreaCheck : MonoBehaviour {
	public GameObject areaTrigger;

	void Start () {
	
	}

	void Update () {
	
	}

	private void OnTriggerEnter(Collider other)
    {
		if (other.tag == "CURPLAYER")
        {
			if(areaTrigger && areaTrigger.GetComponent<AreaTrigger>())
				areaTrigger.GetComponent<AreaTrigger>().TriggerEnter();
		}
	}
}

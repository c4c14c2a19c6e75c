/*
 * Calls ChangeHealth on objects tagged ENEMY, CURPLAYER or DESTROY that have a HealthAI, once as
 * each enters its trigger, with the amount set by SetShock.
 */
using UnityEngine;

public class Shockwave : MonoBehaviour {
    private int explodeHurt = 100;
    private float attenuationValue = 0.2f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetShock(int hurt, float attenuation)
    {
        explodeHurt = hurt;
        attenuationValue = attenuation;
        // A hurt value of zero or below becomes 1, so every hit passes at least 1.
        if (explodeHurt <= 0)
        {
            explodeHurt = 1;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if( other.gameObject.tag == "ENEMY" || other.gameObject.tag == "CURPLAYER" || other.gameObject.tag == "DESTROY" )
        {
            if( other.gameObject.GetComponent<HealthAI>() )
            {
                other.gameObject.GetComponent<HealthAI>().ChangeHealth(explodeHurt);
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
    }
}

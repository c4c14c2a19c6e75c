/*
 * After delayTime seconds, spawns prefabObject here, destroys the spawned copy after lifeTime
 * seconds and then destroys this object.
 */
using UnityEngine;

public class TimeTrigger : MonoBehaviour
{
    public GameObject prefabObject;

    public float delayTime = 1.0f;
    public float lifeTime = 5.0f;

    float lapsedTime;

    void Start () {	}

    void Update ()
    {
        if (lapsedTime < delayTime)
        {
            lapsedTime += Time.deltaTime; 

            if (lapsedTime > delayTime)
            {
                // Without a prefab this object stays, and because lapsedTime has passed delayTime,
                // it never tries again.
                if (prefabObject)
                {
                    GameObject suicider = Instantiate(prefabObject, transform.position, Quaternion.identity) as GameObject;
                    Destroy(suicider, lifeTime);
                
                    Destroy(this.gameObject);
                }
            }
        }
    }
}

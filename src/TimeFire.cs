/*
 * After delayTime seconds, fires bulletCount bullets from this object's position plus offset, one
 * every fireSpan seconds, each on the PlayerBullet layer with damage 30, a velocity of
 * transform.forward times 11 and fireBulletData.
 */
using UnityEngine;

public class TimeFire : MonoBehaviour
{
    public GameObject prefabBullet;

    public Vector3 offset = new Vector3(0, 0, 0);
    public float delayTime = 1.0f;
    public int bulletCount = 3;
    public float fireSpan = 0.5f;

    float lapsedTime;
    int fireCount;
    bool isFire;

    public BulletData fireBulletData = new BulletData();

    float fireLapsedTime;
    
    void Start ()
    {
        // Starting at fireSpan means the first frame that reaches FireBullet pushes the timer past
        // fireSpan, so the first bullet fires at once.
        fireLapsedTime = fireSpan;
    }
    
    void Update ()
    {
        // A delayTime of zero or less fails this check from the first frame, so isFire is never
        // set and nothing fires.
        if (lapsedTime < delayTime)
        {
            lapsedTime += Time.deltaTime;

            if (lapsedTime > delayTime)
            {
                isFire = true;
            }
        }

        if (isFire)
        {
            if (fireCount < bulletCount)
            {
                FireBullet();
            }
        }
    }

    void FireBullet()
    {        
        fireLapsedTime += Time.deltaTime;

        if (fireLapsedTime > fireSpan)
        {
            // The timer resets to zero, so any time beyond fireSpan is dropped.
            fireLapsedTime = 0;

            if (prefabBullet)
            {                
                GameObject bullet = Instantiate(prefabBullet, transform.position + offset, Quaternion.identity) as GameObject;
                bullet.layer = LayerMask.NameToLayer("PlayerBullet");

                Vector3 moveVector = new Vector3();

                moveVector = transform.forward * 11.0f;

                bullet.GetComponent<Bullet>().SetDamageValue(30);

                bullet.GetComponent<Bullet>().SetBulletData(moveVector, fireBulletData);
            }

            // The count rises even without a prefab, so firing still stops after bulletCount
            // tries.
            fireCount++;
        }
    }
}

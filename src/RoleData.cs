/*
 * Tracks timed bullet effects on one enemy and applies their damage. SetBulletBuff merges incoming
 * BulletData into one stored copy and raises flags in bulletBuffArry; Update counts the timed
 * effects down and settles them once per cycle; blast and chain effects settle immediately on hit.
 * Frozen, last and transmit each show a prefab parented to this object while active, which is
 * destroyed when the timer runs out. A chain hit passes along by spawning a chainLight bullet
 * toward another ENEMY not yet reached by the same chain id.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoleData : MonoBehaviour
{
    public bool isCreate = false;
    private BulletData bulletBuff = new BulletData();                  // 子弹buff数据

    /// <summary>
    /// Indexed by the integer value of Bullet.BULLET_TYPE, so each type used here must cast to 0
    /// through 5.
    /// </summary>
    public bool[] bulletBuffArry = new bool[6]; //判断buff标记

    /// <summary>
    /// Length in seconds of one damage tick for the last and transmit effects.
    /// </summary>
    private float cyclesTime = 1.0f;
    public GameObject chainLight;
    /// <summary>
    /// Chain ids that have already reached this object. IsChainLight checks this list so one chain
    /// never jumps back here, and entries are never removed.
    /// </summary>
    private List<int> chainHitID = new List<int>();
    /// <summary>
    /// Seconds accumulated toward the next tick. After each tick the remainder carries over instead
    /// of resetting to zero.
    /// </summary>
    private float lastLapsedTime = 0;
    private float transmitLapsedTime = 0;
    public GameObject prefabFrozenBuffEffect;
    private GameObject frozenBuffEffect = null;
    public GameObject prefabLastBuffEffect;
    private GameObject lastBuffEffect = null;
    public GameObject prefabTransmitBuffEffect;
    private GameObject transmitBuffEffect = null;

    private int continuousDamageValue = 0;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

        // All timers pause while Global.isRun is false, because Time.deltaTime is only subtracted
        // after this check.
        if (!Global.isRun) return;

        //冰冻
        if (bulletBuffArry[(int)Bullet.BULLET_TYPE.BULLETT_FROZEN] == true)
        {
            bulletBuff.frozenTime -= Time.deltaTime;
            // Expiry also clears frozenValue, so GetFrozenValue reports zero once the freeze ends.
            if (bulletBuff.frozenTime <= 0)
            {
                bulletBuffArry[(int)Bullet.BULLET_TYPE.BULLETT_FROZEN] = false;
                bulletBuff.frozenValue = 0;
                if (frozenBuffEffect != null)
                    Destroy(frozenBuffEffect);
            }
        }

        //持续
        if (bulletBuffArry[(int)Bullet.BULLET_TYPE.BULLETT_LAST] == true)
        {
            bulletBuff.lastTime -= Time.deltaTime;
            lastLapsedTime += Time.deltaTime;

            // Example with lastTime 2.5 and cyclesTime 1: ticks settle with 1.0 at about 1 s and 2
            // s, and at 2.5 s the expiry settles the 0.5 remainder. SettleLastBuff ignores its
            // argument, so each of the three calls applies the full continuousDamageValue.
            if (bulletBuff.lastTime <= 0)
            {
                bulletBuffArry[(int)Bullet.BULLET_TYPE.BULLETT_LAST] = false;
                SettleLastBuff(lastLapsedTime / cyclesTime);

                if (lastBuffEffect != null)
                    Destroy(lastBuffEffect);
            }
            else if (lastLapsedTime >= cyclesTime)
            {
                lastLapsedTime -= cyclesTime;
                SettleLastBuff(1.0f);
            }
        }

        //传送
        if (bulletBuffArry[(int)Bullet.BULLET_TYPE.BULLETT_TRANSMIT] == true)
        {
            bulletBuff.transmitTime -= Time.deltaTime;
            transmitLapsedTime += Time.deltaTime;
            if (bulletBuff.transmitTime <= 0)
            {
                bulletBuffArry[(int)Bullet.BULLET_TYPE.BULLETT_TRANSMIT] = false;
                SettleTransmitBuff(transmitLapsedTime / cyclesTime);
                if (transmitBuffEffect != null)
                    Destroy(transmitBuffEffect);
            }
            else if (transmitLapsedTime >= cyclesTime)
            {
                transmitLapsedTime -= cyclesTime;
                SettleTransmitBuff(1.0f);
            }
        }

    }

    //type是子弹类型、data是子弹参数
    public void SetBulletBuff(Bullet.BULLET_TYPE type, BulletData data, int continuousValue = 0)
    {
        // Overwritten on every call whatever the type, so the most recent hit sets the per-tick
        // damage for both timed effects.
        continuousDamageValue = continuousValue;
        switch (type)
        {
            case Bullet.BULLET_TYPE.BULLETT_FROZEN:
                // Each field keeps the larger of the stored and incoming value, so a weaker hit
                // never shortens or weakens an active effect. The visual is spawned only on the
                // first activation.
                if (bulletBuff.frozenTime < data.frozenTime)
                    bulletBuff.frozenTime = data.frozenTime;
                if (bulletBuff.frozenValue < data.frozenValue)
                    bulletBuff.frozenValue = data.frozenValue;
                if (bulletBuffArry[(int)type] == false)
                {
                    bulletBuffArry[(int)type] = true;
                    BulletBuffEffect(type);
                }

                break;

            case Bullet.BULLET_TYPE.BULLETT_LAST:
                if (bulletBuff.lastTime < data.lastTime)
                    bulletBuff.lastTime = data.lastTime;
                if (bulletBuff.lastValue < data.lastValue)
                    bulletBuff.lastValue = data.lastValue;
                if (bulletBuffArry[(int)type] == false)
                {
                    bulletBuffArry[(int)type] = true;
                    BulletBuffEffect(type);
                }
                break;

            case Bullet.BULLET_TYPE.BULLETT_BLAST:
                // Blast values are replaced rather than maxed, and the damage is applied at once
                // with no timer or flag.
                bulletBuff.blastValue = data.blastValue;
                bulletBuff.blastRange = data.blastRange;
                SettleBlastBuff();
                break;

            case Bullet.BULLET_TYPE.BULLETT_CHAIN:
                if (bulletBuff.chainRange < data.chainRange)
                    bulletBuff.chainRange = data.chainRange;

                if (bulletBuff.chainValue < data.chainValue)
                    bulletBuff.chainValue = data.chainValue;

                // The id is recorded before settling, so this object is already marked as hit when
                // the next link looks for targets.
                bulletBuff.chainIdentID = data.chainIdentID;
                chainHitID.Add(bulletBuff.chainIdentID);

                SettleChainBuff();
                break;

            case Bullet.BULLET_TYPE.BULLETT_TRANSMIT:
                if (bulletBuff.transmitRange < data.transmitRange)
                    bulletBuff.transmitRange = data.transmitRange;
                if (bulletBuff.transmitTime < data.transmitTime)
                    bulletBuff.transmitTime = data.transmitTime;
                if (bulletBuff.transmitValue < data.transmitValue)
                    bulletBuff.transmitValue = data.transmitValue;
                if (bulletBuffArry[(int)type] == false)
                {
                    bulletBuffArry[(int)type] = true;
                    BulletBuffEffect(type);
                }
                break;
        }
    }

    private void BulletBuffEffect(Bullet.BULLET_TYPE type)
    {
        switch (type)
        {
            case Bullet.BULLET_TYPE.BULLETT_FROZEN:
                // The null check keeps one effect object per type. Parenting it to this transform
                // makes it follow the object, and Destroy in Update removes it.
                if (frozenBuffEffect == null && prefabFrozenBuffEffect != null)
                {
                    frozenBuffEffect = Instantiate(prefabFrozenBuffEffect, transform.position, Quaternion.identity) as GameObject;
                    frozenBuffEffect.transform.parent = transform;
                }
                break;
            case Bullet.BULLET_TYPE.BULLETT_CHAIN:
                break;
            case Bullet.BULLET_TYPE.BULLETT_LAST:
                if (lastBuffEffect == null && prefabLastBuffEffect != null)
                {
                    lastBuffEffect = Instantiate(prefabLastBuffEffect, transform.position, Quaternion.identity) as GameObject;
                    lastBuffEffect.transform.parent = transform;
                }
                break;
            case Bullet.BULLET_TYPE.BULLETT_TRANSMIT:
                if (transmitBuffEffect == null && prefabTransmitBuffEffect != null)
                {
                    transmitBuffEffect = Instantiate(prefabTransmitBuffEffect, transform.position, Quaternion.identity) as GameObject;
                    transmitBuffEffect.transform.parent = transform;
                }
                break;
        }
    }

    public bool IsFrozen()
    {
        return bulletBuffArry[(int)Bullet.BULLET_TYPE.BULLETT_FROZEN];
    }

    public float GetFrozenValue()
    {
        return bulletBuff.frozenValue;
    }


    private void SettleLastBuff(float value)
    {
        if (GetComponent<HealthAI>())
            GetComponent<HealthAI>().ChangeHealth(continuousDamageValue);
    }
    //爆炸
    private void SettleBlastBuff()
    {
        // A range of zero or less skips the search, which also keeps the falloff below from
        // dividing by zero.
        if (bulletBuff.blastRange <= 0) return;
        GameObject[] roles = GameObject.FindGameObjectsWithTag("ENEMY");
        float distance = 0.0f;
        foreach (GameObject go in roles)
        {
            if (go == gameObject) continue;
            distance = Vector3.Magnitude(go.transform.position - transform.position);
            if (distance < bulletBuff.blastRange)
            {
                // Damage falls off linearly with distance: blastValue 100, blastRange 10 and
                // distance 4 give (int)(100 * 6 / 10) = 60.
                if (go.GetComponent<HealthAI>())
                    go.GetComponent<HealthAI>().ChangeHealth((int)(bulletBuff.blastValue * (bulletBuff.blastRange - distance) / bulletBuff.blastRange));
            }
        }
    }


    //连锁
    private void SettleChainBuff(float value = 0)
    {
        if (chainLight != null)
        {

            GameObject[] roles = GameObject.FindGameObjectsWithTag("ENEMY");
            float distance = 0.0f;
            foreach (GameObject go in roles)
            {

                if (go == gameObject) continue;
                Vector3 dirv = go.transform.position - transform.position;
                distance = Vector3.Magnitude(dirv);
                // Takes the first ENEMY-tagged object in range whose RoleData has not yet recorded
                // this chain id.
                if (distance < bulletBuff.chainRange && go.GetComponent<RoleData>().IsChainLight(bulletBuff.chainIdentID))
                {
                    // The light starts 1.2 units above this object, faces the target, and carries
                    // chainValue as damage along with the merged BulletData and this object as its
                    // parent. The break limits each hit to one new link.
                    GameObject light = Instantiate(chainLight,
                        new Vector3(transform.position.x, transform.position.y + 1.2f, transform.position.z), Quaternion.identity) as GameObject;

                    light.transform.forward = dirv.normalized;

                    light.GetComponent<Bullet>().SetDamageValue((int)bulletBuff.chainValue);
                    light.GetComponent<Bullet>().SetBulletData(dirv * 2, bulletBuff);
                    light.GetComponent<Bullet>().SetJump(true);
                    light.GetComponent<Bullet>().SetParentNode(gameObject);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns false when chainID is already in chainHitID and true otherwise, including when the
    /// list is empty.
    /// </summary>
    public bool IsChainLight(int chainID)
    {
        for (int i = 0; i < chainHitID.Count; i++)
        {
            if (chainHitID[i] == chainID)
                return false;
        }

        return true;
    }

    //传送
    private void SettleTransmitBuff(float value)
    {
        // Reuses the damage from the last SetBulletBuff call; the tick fraction passed in is not
        // read.
        GetComponent<HealthAI>().ChangeHealth(continuousDamageValue);
    }
}

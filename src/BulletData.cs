/*
 * A serializable set of bullet effect parameters, grouped by its comments into freeze, poison,
 * blast, chain and transmit values. BulletBlaze keeps one and passes it to each target's RoleData.
 */
using UnityEngine;

[System.Serializable]
public class BulletData 
{
	//冰冻
	public float frozenValue = 0;
	public float frozenTime = 0;
	public float frozenHitRange = 0;
	//毒
	public float lastValue = 0;
	public float lastTime = 0;
	public float lastHitRange = 0;
	//爆炸
	public float blastValue = 0;
	public float blastRange = 0;
	//连锁
	public float chainValue = 0;
	public float chainRange = 0;
	public int chainCount = 0;
	public int chainIdentID = 0;
	//传递
	public float transmitValue = 0;
	public float transmitRange = 0;
	public float transmitTime = 0;
	public float tarnsmitHitRange = 0;
}

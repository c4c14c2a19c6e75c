using UnityEngine;

/// <summary>
/// Projectile of every shooter: flies by the velocity SetBulletData gives it while Global.isRun and
/// is removed after SetBulletLength's distance or removSelfTime seconds. Bullets on the PlayerBullet
/// layer (and chain hops) hit ENEMY, BOSS and FENCE; the others hit CURPLAYER, VIP, TOWER and
/// HEADQUARTER. Typed bullets also pass their effect to the target's RoleData.
/// </summary>
public class Bullet : MonoBehaviour
{
	public enum BULLET_TYPE
	{
		BULLETT_NORMAL = 0,
		BULLETT_FROZEN,					//冰冻
		BULLETT_LAST,					//毒
		BULLETT_BLAST,					//爆炸
		BULLETT_CHAIN,					//连锁
		BULLETT_TRANSMIT,				//传递 (RoleData.bulletBuffArry[5])
	}

	public BULLET_TYPE bulletType = BULLET_TYPE.BULLETT_NORMAL;
	public float removSelfTime = 3.0f;

	private int damageValue;
	private Vector3 speed = Vector3.zero;
	private BulletData bulletData = new BulletData();
	private float bulletLength = 0;		// 0: no distance limit
	private float lapsedLength;
	private float lapsedTime;
	private bool isJump = false;
	private GameObject parentNode;

	// Each chain shot gets its own id, so RoleData.IsChainLight lets later chains reach the same enemies.
	private static int chainIdentCount = 0;

	void Update()
	{
		if (!Global.isRun)
			return;

		Vector3 step = speed * Time.deltaTime;
		transform.position = transform.position + step;
		lapsedLength += step.magnitude;
		lapsedTime += Time.deltaTime;

		if ((bulletLength > 0 && lapsedLength >= bulletLength) || lapsedTime >= removSelfTime)
		{
			Destroy(gameObject);
		}
	}

	public void SetDamageValue(int value)
	{
		damageValue = value;
	}

	public void SetBulletData(Vector3 velocity, BulletData data)
	{
		speed = velocity;
		bulletData = data;
	}

	public void SetBulletLength(float length)
	{
		bulletLength = length;
	}

	/// <summary>
	/// Lightning: the bolt stands still, stretched along its forward axis to length; with isAttack the
	/// target is an enemy and is struck at once.
	/// </summary>
	public void SetLightingBullet(float length, GameObject target, bool isAttack)
	{
		speed = Vector3.zero;
		transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, length);
		if (isAttack && target)
		{
			HitTarget(target);
		}
	}

	public void SetJump(bool jump)
	{
		isJump = jump;
	}

	public void SetParentNode(GameObject parent)
	{
		parentNode = parent;
	}

	void OnTriggerEnter(Collider other)
	{
		string targetTag = other.gameObject.tag;
		if (targetTag == "UNDESTROY")
		{
			Destroy(gameObject);
			return;
		}

		if (targetTag == "DESTROY" || targetTag == "BOX")
		{
			if (other.GetComponent<Health>())
				other.GetComponent<Health>().ChangeHealth(damageValue);
			Destroy(gameObject);
			return;
		}

		bool isPlayerBullet = isJump || gameObject.layer == LayerMask.NameToLayer("PlayerBullet");
		if (isPlayerBullet && targetTag != "ENEMY" && targetTag != "BOSS" && targetTag != "FENCE")
			return;
		if (!isPlayerBullet && targetTag != "CURPLAYER" && targetTag != "VIP" && targetTag != "TOWER" && targetTag != "HEADQUARTER")
			return;

		// A chain hop passes through the enemy it starts from and the ones this chain already struck.
		RoleData roleData = other.GetComponent<RoleData>();
		if (isJump && (other.gameObject == parentNode || (roleData && !roleData.IsChainLight(bulletData.chainIdentID))))
			return;

		HitTarget(other.gameObject);
		Destroy(gameObject);
	}

	private void HitTarget(GameObject target)
	{
		if (target.GetComponent<HealthAI>())
		{
			target.GetComponent<HealthAI>().ChangeHealth(damageValue);
		}

		if (bulletType != BULLET_TYPE.BULLETT_NORMAL && target.GetComponent<RoleData>())
		{
			if (bulletType == BULLET_TYPE.BULLETT_CHAIN && !isJump)
			{
				bulletData.chainIdentID = ++chainIdentCount;
			}
			target.GetComponent<RoleData>().SetBulletBuff(bulletType, bulletData, damageValue);
		}
	}
}

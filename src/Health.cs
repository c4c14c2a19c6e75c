/*
 * Gives a breakable object two hits. The first hit turns every child mesh renderer gray. The
 * second plays explosion effects, leaves a scaled crater for DESTROY-tagged objects, drops goods
 * for BOX-tagged objects and destroys the object. Any call counts as one hit, whatever the damage
 * amount.
 */
using UnityEngine;
using System.Collections.Generic;

public class Health : MonoBehaviour {
	
	public GameObject explodeEffect01;
	public GameObject explodeEffect02;
	
	bool isChip = false;			// 碰撞屬性
	public Texture chipTexture;
	public List<int> dropList = new List<int>();
	public GameObject chipObject;

	int hitCount = 0;
	public GameObject prefabGoods;
	public GameObject prefabCrater;
	public MeshRenderer[] meshMat;

	public float craterScale = 1.0f;

	void Start()
	{
		// Replaces whatever was assigned in the inspector with the renderers found at Start.
		meshMat = gameObject.GetComponentsInChildren<MeshRenderer>();
	}

	void Update()
	{
		if(!Global.isRun)
			return;
	}

	public void ChangeHealth(int damage)
	{
		if(Global.gameGuide)
		{

		}

		hitCount += 1;
		if(hitCount >= 2)
		{
			ExplodeEffect();
			DropEquip();	// 掉道具
			Destroy(gameObject);
		}
		else
		if(hitCount >= 1)
		{
			foreach(MeshRenderer meshRenderer in meshMat)
			{
				if(meshRenderer != null)
					meshRenderer.material.color = Color.gray;
			}
		}
	}

	void ExplodeEffect()
	{
		if(explodeEffect01)
		{
			GameObject effect = Instantiate(explodeEffect01, transform.position + new Vector3(0, 1.5f, 0), Quaternion.identity) as GameObject;
			Destroy(effect, 0.5f);
		}
		
		if(explodeEffect02)
		{	
			GameObject effect = Instantiate(explodeEffect02, transform.position + new Vector3(0, 1.5f, 0), Quaternion.identity) as GameObject;
			Destroy(effect, 0.5f);
		}

		if(gameObject.tag == "DESTROY")
		{
			if(prefabCrater)
			{
				GameObject crater = Instantiate(prefabCrater, transform.position, Quaternion.identity) as GameObject;
				crater.transform.localScale = new Vector3(1, 1, 1) * craterScale;
			}
		}
	}
	
	void DropEquip()
	{
		if(gameObject.tag == "BOX")
		{
			if(prefabGoods)
			{
				if(dropList.Count > 0)
				{
					// One goods item is spawned per listed ID, named GuideGoods01, GuideGoods02
					// and so on; PadLeft turns 1 into 01 and leaves 10 as is.
					for(int i = 0; i < dropList.Count; i++)
					{
						GameObject goods = Instantiate(prefabGoods, transform.position + new Vector3(Random.Range(-0.1f, 0.1f), 0, Random.Range(-0.1f, 0.1f)), Quaternion.identity) as GameObject;
						goods.GetComponent<Goods>().SetEquipID(dropList[i], 0, false);
						goods.name = "GuideGoods" + (i + 1).ToString().PadLeft(2, '0');
					}
				}
				else
				{
					GameObject goods = Instantiate(prefabGoods, transform.position + new Vector3(Random.Range(-0.1f, 0.1f), 0, Random.Range(-0.1f, 0.1f)), Quaternion.identity) as GameObject;
					// The int range excludes 60, giving IDs 110001 to 110060.
					goods.GetComponent<Goods>().SetEquipID(110001 + Random.Range(0, 60), 0, false);
					goods.name = "GuideGoods01";
				}
			}
		}
	}
}

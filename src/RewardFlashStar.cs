/*
 * Spawns short-lived star sprites at random offsets around this object, topping up toward
 * existMaxCount every half second. Each star is a random prefab with a random scale, lifetime and
 * rising speed. Its RewardFlastStarItem reports back when destroyed, so curSpriteCount drops and
 * room opens for more stars.
 */
using UnityEngine;
using System.Collections.Generic;
public class RewardFlashStar : MonoBehaviour {

	/// <summary>
	/// Lower bound of each star's upward speed; speedMax is the upper bound.
	/// </summary>
	public float speedMin;
	//---------------------------------------------
	public List<GameObject> prefabFlashStarList = new List<GameObject>();
	public float leftOffset = -30f;
	public float rightOffset = 30f;
	public float topOffset = 30f;
	public float downOffset = -30f;
	public float speedMax = 5f;
	public float orignScaleMin = 0.5f;
	public float orignScaleMax  = 1.5f;
	public float existTimeMin = 0.5f;
	public float existTimeMax = 1.0f;
	
	public int existMaxCount = 15;
	
	//---------------------------------------------
	private float lapsedTime = 0f;
	private int curSpriteCount = 0;
	private int prefabMaxCount;
	/// <summary>
	/// Seconds between spawn waves.
	/// </summary>
	private float checkTime = 0.5f;
	
	private List<GameObject> curSpriteList = new List<GameObject>();
	
	private int randomCount = 0;
	private float randomSpeed;
	private int starIndex = 0;
	private float randomExistTime = 0f;
	private Vector3 randomPos = new Vector3 (0f, 0f, 0f);
	private float randomScale = 1f;
	private float posX = 0f;
	private float posY = 0f;
	// Use this for initialization
	void Start () {
		prefabMaxCount = prefabFlashStarList.Count;
		RandomStar();
	}
	
	// Update is called once per frame
	void Update () {
		lapsedTime += Time.deltaTime;
		if (lapsedTime > checkTime) {
			// Subtracting the interval rather than resetting to zero keeps the leftover time, so
			// waves stay on a steady 0.5 s rhythm.
			lapsedTime -= checkTime;
			RandomStar();
		}
	}
	
	//Random the star
	private void RandomStar () {
		// Integer Random.Range excludes its maximum, so with 15 allowed and 10 alive this spawns 0
		// to 4. A result of zero or below skips the loop.
		randomCount = Random.Range (0, existMaxCount - curSpriteCount);
		for (int i = 0; i < randomCount; ++i) {
			// This needs prefabFlashStarList to be non-empty.
			starIndex = Random.Range(0, prefabMaxCount);
			randomExistTime = Random.Range (existTimeMin, existTimeMax);
			randomScale = Random.Range (orignScaleMin, orignScaleMax);
			randomSpeed = Random.Range (speedMin, speedMax);
			posX = Random.Range (leftOffset, rightOffset);
			posY = Random.Range (downOffset, topOffset);
			// Null prefab slots are skipped and not counted.
			if (prefabFlashStarList[starIndex]) {
				GameObject item = NGUITools.AddChild(this.gameObject, prefabFlashStarList[starIndex]);
				item.transform.localScale = new Vector3 (randomScale, randomScale, randomScale);
				item.GetComponent<RewardFlastStarItem>().SetCallback(this.gameObject, randomSpeed);
				item.transform.localPosition = new Vector3 (posX, posY, 0f);
				// The star is destroyed after its random lifetime, and the item's OnDestroy then
				// calls ItemDestroyCallback.
				GameObject.Destroy(item, randomExistTime);
				curSpriteCount ++;
			}
		}
	}
	
	/// <summary>
	/// Items the destroy callback.
	/// </summary>
	public void ItemDestroyCallback () {
		// Frees a slot for the next wave.
		curSpriteCount--;
	}
}

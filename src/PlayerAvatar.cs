/*
 * Builds the player's look from the equipped items and links each part to movement and firing.
 * SetAvatar reads the "Item" table for equip slots 0, 1 and 4. It loads each slot's prefab from
 * Resources under "Prefab/", parents it to avatarRoot and hands it to PlayerFire and PlayerMove.
 * Start builds the parts hidden and spawns a creation effect. Update shows them after
 * showPlayerTime and sets RoleData.isCreate, which PlayerFire waits for before firing. HitFlash
 * gives the first part a red flashing controller, and Update restores a green one once
 * Global.sFlashTime has passed.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerAvatar : MonoBehaviour {
	
	public Transform avatarRoot;
	GameObject avatarPart01;
	GameObject avatarPart02;
	GameObject avatarPart03;
	
	public GameObject prefabCreateEffect;
	public float effectExistTime = 3.0f;
	
	public float showPlayerTime = 1.0f;
	public float showLapsedTime = 0.0f;
	
	float flashLapsedTime = 0f;
	bool  isFlash = false;
	
	void Start ()
	{	
		// Without an assigned root, parts hang directly under this object.
		if (avatarRoot == null) avatarRoot = gameObject.transform;
		
		SetAvatar();
		
		// A missing prefab or fewer than five equipped items leaves a part null; only the parts
		// SetAvatar produced are hidden.
		if (avatarPart01) avatarPart01.SetActive(false);
		if (avatarPart02) avatarPart02.SetActive(false);
		if (avatarPart03) avatarPart03.SetActive(false);
		
		if (prefabCreateEffect)
		{
			// The effect is not parented, so it stays where the player spawned and is destroyed
			// after effectExistTime seconds.
			GameObject effect = Instantiate(prefabCreateEffect, this.transform.position, Quaternion.identity) as GameObject;
			Destroy(effect,this.effectExistTime);
		}
	}
	
	void Update () 
	{
		
		// Runs until the delay is reached and then never again, unless showLapsedTime is reset
		// from outside; with showPlayerTime 1.0 and 0.02 s frames the parts appear on the 50th
		// frame.
		if (showLapsedTime < showPlayerTime)
		{
			showLapsedTime += Time.deltaTime;
			
			if (showLapsedTime >= showPlayerTime)
			{				
				GetComponent<RoleData>().isCreate = true;
				if (avatarPart01) avatarPart01.SetActive(true);
				if (avatarPart02) avatarPart02.SetActive(true);
				if (avatarPart03) avatarPart03.SetActive(true);
			}
		}
		
		if (isFlash)
		{
			flashLapsedTime += Time.deltaTime;
			
			// The controller is destroyed and re-added, not recoloured; Destroy only takes effect
			// at the end of the frame, so the new controller is set through the reference
			// AddComponent returns.
			if(flashLapsedTime > Global.sFlashTime){
				if (avatarPart01 && avatarPart01.GetComponent<CompoundObjectController>())
				{
					Destroy(avatarPart01.GetComponent<CompoundObjectController>());
					
					if (avatarPart01.GetComponent<HighlightableObject>())
					{
						Destroy(avatarPart01.GetComponent<HighlightableObject>());
					}
					CompoundObjectController controller = avatarPart01.AddComponent("CompoundObjectController") as CompoundObjectController;
					controller.flashingStartColor = Color.green;
					controller.flashingEndColor = Color.green;
				}
				
				// Cleared even when there is no first part, so HitFlash can start a new flash.
				isFlash = false;
			}
		}
	}
	
	public void SetAvatar()
	{
		FAccess_Data pAccess = null; 
		if(FAccess_Loader.Handle().GetAccessData("Item",ref pAccess) && pAccess != null ) 
		{
			// Only slots 0, 1 and 4 are read here, but all five must exist; with fewer, no part is
			// built and firing indices stay unchanged.
			if(Global.useEquipList.Count>=5){
				
				string useMain = pAccess.GetAccessPropValue<string>(Global.useEquipList[0].itemID,"PrefabName"); 
				ReplacePart01(useMain);
				
				string useSub = pAccess.GetAccessPropValue<string>(Global.useEquipList[1].itemID,"PrefabName"); 
				ReplacePart02(useSub);
				
				string useDefense = pAccess.GetAccessPropValue<string>(Global.useEquipList[4].itemID,"PrefabName"); 
				ReplacePart03(useDefense);
				
				// Runs only after all three replacements, including any that kept an old part
				// because its prefab was missing.
				GetComponent<HealthAI>().SetShader();
				
				if(GetComponent<PlayerFire>()){
					// Each FireID is an index into PlayerFire's prefab lists: slot 0 picks the
					// special (main) bullet and slot 1 the normal (sub) bullet.
					int mainFireID = pAccess.GetAccessPropValue<int>(Global.useEquipList[0].itemID,"FireID");
					
					GetComponent<PlayerFire>().SetspecialFire(mainFireID);
					
					int subFireID = pAccess.GetAccessPropValue<int>(Global.useEquipList[1].itemID,"FireID");
					
					GetComponent<PlayerFire>().SetNormalFire(subFireID);
				}
				
			}
			
			
		}
	}
	
	/// <summary>
	/// The order matters: the old part is destroyed only after the new prefab loads, so a missing
	/// prefab keeps the current part.
	/// </summary>
	public void ReplacePart01(string prefabName){
		
		string prefabPath = "Prefab/"+prefabName;
		
		GameObject prefab = Resources.Load<GameObject>(prefabPath);		
	
		if (!prefab)
		{
			Debug.Log(Global.prefabWarning);
			return;
		}
		
		GameObject part = Instantiate(prefab, this.transform.position, this.transform.localRotation) as GameObject;		
		part.transform.parent = avatarRoot;
		
		if (avatarPart01) Destroy (avatarPart01);
		avatarPart01 = part;
		
		avatarPart01.AddComponent("CompoundObjectController");
		
		if (avatarPart01.GetComponent<CompoundObjectController>()){
			avatarPart01.GetComponent<CompoundObjectController>().flashingStartColor = Color.green;
			avatarPart01.GetComponent<CompoundObjectController>().flashingEndColor = Color.green;
		}
				
		if(GetComponent<PlayerFire>()){
			// Transform enumeration visits direct children only, so a deeper "Barrel" is not
			// found.
			foreach (Transform child in avatarPart01.transform){
				
				if (child.name == "Barrel"){
					
					GetComponent<PlayerFire>().barrelObject = child.gameObject;
					GetComponent<PlayerFire>().subcannonsOjbect = child;
					
					GetComponent<PlayerFire>().SetBarrelPosition();
					
					break;
				}							
			}
		}
		
		if(GetComponent<PlayerMove>()){
			GetComponent<PlayerMove>().moveObject = avatarPart01;
		}
		
		// Only the part's root gets layer 9; its children keep their own layers.
		avatarPart01.layer = 9;
		
		// This runs after the child search, so barrel and muzzle end up as the whole part, and
		// SetBarrelPosition takes its recoil origin from the part's local position.
		GetComponent<PlayerFire>().barrelObject= avatarPart01;
		GetComponent<PlayerFire>().subcannonsOjbect = avatarPart01.transform;
		
		GetComponent<PlayerFire>().SetBarrelPosition();
	}
	
	public void ReplacePart02(string prefabName){
		string prefabPath = "Prefab/"+prefabName;
		
		GameObject prefab = Resources.Load<GameObject>(prefabPath);		
	
		if (!prefab)
		{
			Debug.Log(Global.prefabWarning);
			return;
		}
		
		GameObject part = Instantiate(prefab, this.transform.position, this.transform.localRotation) as GameObject;		
		part.transform.parent = avatarRoot;
		
		if (avatarPart02) Destroy (avatarPart02);
		avatarPart02 = part;
		
		avatarPart02.AddComponent("CompoundObjectController");
		
		if (avatarPart02.GetComponent<CompoundObjectController>()){
			avatarPart02.GetComponent<CompoundObjectController>().flashingStartColor = Color.green;
			avatarPart02.GetComponent<CompoundObjectController>().flashingEndColor = Color.green;
		}
		
		if(GetComponent<PlayerMove>()){
			// The second part is handed to PlayerMove separately from the main part.
			GetComponent<PlayerMove>().moveOb02 = avatarPart02;
		}
		
		avatarPart02.layer = 9;
	}
	
	public void ReplacePart03(string prefabName){
		string prefabPath = "Prefab/"+prefabName;
		
		GameObject prefab = Resources.Load<GameObject>(prefabPath);		
	
		if (!prefab)
		{
			Debug.Log(Global.prefabWarning);
			return;
		}
		
		GameObject part = Instantiate(prefab, this.transform.position, this.transform.localRotation) as GameObject;		
		part.transform.parent = avatarRoot;
		
		if (avatarPart03) Destroy (avatarPart03);
		avatarPart03 = part;
		
		avatarPart03.AddComponent("CompoundObjectController");
		
		if (avatarPart03.GetComponent<CompoundObjectController>()){
			avatarPart03.GetComponent<CompoundObjectController>().flashingStartColor = Color.green;
			avatarPart03.GetComponent<CompoundObjectController>().flashingEndColor = Color.green;
		}
			
		if(GetComponent<PlayerMove>()){
			
			List<GameObject> tireObjectList = new List<GameObject>();
			List<GameObject> trackObjectList = new List<GameObject>();
			
			// Direct children are matched by exact name, and every direct child is put on layer 9,
			// whether or not it is a tire or track.
			foreach (Transform child in avatarPart03.transform){
				
				if (child.name == "Tire"){
					tireObjectList.Add(child.gameObject);
				}
				else if (child.name == "Track")
				{
					trackObjectList.Add(child.gameObject);
				}
				
				child.gameObject.layer = 9;
			}
			
			// The lists are passed even when empty, for example when the prefab has no Tire or
			// Track children.
			GetComponent<PlayerMove>().AddTireObject(tireObjectList);
			GetComponent<PlayerMove>().AddTrackObject(trackObjectList);
		}
		
		avatarPart03.layer = 9;
	}
	
	
	public void HitFlash()
	{
		// A hit during a running flash is ignored and does not restart the timer.
		if(isFlash){
			return;
		}	
		
		if (avatarPart01 && avatarPart01.GetComponent<CompoundObjectController>())
		{
			Destroy(avatarPart01.GetComponent<CompoundObjectController>());
			
			if (avatarPart01.GetComponent<HighlightableObject>())
			{
				Destroy(avatarPart01.GetComponent<HighlightableObject>());
			}
			CompoundObjectController controller = avatarPart01.AddComponent("CompoundObjectController") as CompoundObjectController;
			// Only the red controller gets a zero delay; the green one in Update keeps the
			// component's default.
			controller.flashingDelay = 0f;
			controller.flashingStartColor = Color.red;
			controller.flashingEndColor = Color.red;
		}
		
		flashLapsedTime = 0f;		
		isFlash = true;
	}
}

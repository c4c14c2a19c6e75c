/*
 * Fires a bomb while the game runs and no bomb is active, when ButtonBombFire is held or L is
 * down. Each bomb spends one Global.currentBomb, sets Global.bombing and spawns prefabBombManager
 * at the world origin. With none left, it pauses the game and shows a toast with the Shop price
 * and count read in Start.
 */
using UnityEngine;

public class PlayerBomb : MonoBehaviour {
	
	GameObject bombButton = null;
	
	public  GameObject  prefabBombManager = null;
	
	bool bombInPc = false;
	
	int bombCast;
	int bombCount;
	void Start () {
		bombButton = GameObject.Find("ButtonBombFire");
		
		FAccess_Data pAccess = null; 
		if(FAccess_Loader.Handle().GetAccessData("Shop",ref pAccess) && pAccess!=null) 
		{
			bombCast = pAccess.GetAccessPropValue<int>(140004,"Buy");
			bombCount = pAccess.GetAccessPropValue<int>(140004,"Count");
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(!Global.isRun){
			return;
		}
		
		if(Input.GetKey(KeyCode.L)){
			bombInPc = true;
		}
		else
		{
			bombInPc = false;
		}
		
		if (Global.isRun)
		{
			if (!Global.bombing)
			{
				if ((prefabBombManager && bombButton && bombButton.GetComponentInChildren<Button>().isButtonDown) || bombInPc)
				{
					if(Global.gameGuide){
						return;
					}
					
					FireBomb();
				}
			}
		}
		
	}
	
	public void FireBomb(){
			
		if(Global.currentBomb>0){
			
			Global.currentBomb -= 1;
			
			// Setting bombing stops Update from firing again every frame while the input is held.
			Global.bombing = true;
			GameObject bombManager = Instantiate(prefabBombManager, new Vector3(0f,0f,0f), Quaternion.identity) as GameObject;	
		}
		else
		{
			Global.isRun = false;
			Global.isPopToast = true;
			ToastTips.self.ShowToast(ToastTips.TOAST_TYPE.TOASTT_BOMB,new string[]{bombCast.ToString(),bombCount.ToString()});
		}
	}
	
}

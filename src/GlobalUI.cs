/*
 * Owns the game's screen flow: each Show method creates a screen prefab under rootUI, destroys the
 * previous screen and records the new one in the static currentUI. lastUI holds the MainUIState of
 * the last screen that set it, and the Is methods answer from it. Most other public methods
 * forward a call to the matching component on currentUI and do nothing when the screen lacks it.
 * Other methods create the guide overlay, the pay and legal popups, labels under labelRoot, the
 * touch controls and the player object. Start picks the first screen and then publishes this
 * instance through the static self.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlobalUI : MonoBehaviour {

    /// <summary>
    /// Screen identifiers stored in lastUI; ShopUI and GameUI also receive the previous value when
    /// they are opened.
    /// </summary>
    public enum MainUIState {
		MainUIS_Default=0,
		MainUIS_CGUI,
		MainUIS_MainUI,
		MainUIS_MapUI,
		MainUIS_ShopUI,
		MainUIS_LoadUI,
		MainUIS_GameUI,
		MainUIS_DepotUI,
		MainUIS_EnchanceUI,
		MainUIS_AssembleUI,
        MainUIS_RewardUI,
        MainUIS_ExchangeUI
	}
    /// <summary>
    /// Kinds of in-game tip, passed unchanged to GameUI.AddGameTips by AddTipsToGame.
    /// </summary>
    public enum GAME_TIPS
    {
        GAMET_DEFAULT=0,
        GAMET_HEALTH,
        GAMET_EXP,
        GAMET_DEAD,
        GAMET_LEVELUP,
        GAMET_RESTORE,
        GAMET_LIFE,
        GAMET_SPEED,
        GAMET_ARMOR,
        GAMET_BULLET,
        GAMET_WASTE,
        GAMET_EQUIP,
        GAMET_TIME,
        GAMET_GOLD
    }
	public bool 			lockDepot=false	;
	public bool				lockPause=false	;
												
	public GameObject		exchangeUI		;
	public GameObject		prefabJoystick	;
	public GameObject		prefabMainGun	;	
	public GameObject		prefabNormalGun	;

	public GameObject		prefabBombs		;
	/// <summary>
	/// Touch-control instances made by ShowJoystick. Each one is created only while its field holds
	/// no live object, so repeated calls do not duplicate them.
	/// </summary>
	private GameObject		joystickUI		;
	private	GameObject		mainGunUI		;
	private GameObject		normalGunUI		;

	private GameObject		bombsUI			;
	public GameObject		prefabPlayer	;
	public GameObject		prefabCGUI		;
	public GameObject		prefabMainUI	;
	public GameObject		prefabMapUI		;
	public GameObject		prefabShopUI	;
	public GameObject		prefabDepotUI	;
	public GameObject		prefabGameUI	;
	public GameObject		prefabEnhanceUI	;
	public GameObject		prefabLoadUI	;
	public GameObject		prefabPayUI		;
	public GameObject		prefabLevelUpUI	;
	public GameObject		prefabAssembleUI;
    public GameObject       prefabExchangeUI;
    public GameObject       prefabRewardUI;
    public GameObject       prefabAchievementUI;
    public GameObject       prefabLegalUI;
                            					
	public GameObject		prefabMoveLabel	;
    public GameObject       prefabDepotView;
                        					
	public GameObject		rootUI			;
	/// <summary>
	/// Static, so it is shared by every GlobalUI instance. DestoryCurrentUI destroys this object
	/// whenever a new screen is shown.
	/// </summary>
	static		GameObject	currentUI		;
	public		GameObject	viewPortRoot	;
	/// <summary>
	/// Destroyed together with currentUI by DestoryCurrentUI when it holds an object.
	/// </summary>
	static		GameObject	currentViewPort	;
												
	public	static GlobalUI self			;
	public		GameObject	labelRoot		;
	public		GameObject	loginCamera		;
	public		GameObject	mapCamera		;
	public		GameObject	prefabGuideSets	;	
	GameObject				payUI			;
	GameObject				levelUpUI		;
									[HideInInspector]
											public MainUIState 	lastUI		;
	public	  GameObject		prefabStartEffect	;
	Vector3					startPos			= new Vector3 (0, 0, 0);
	public		float			startDelayTime		= 1.0f;		
	public		float			startEffectTime		= 1.0f;
											
	bool					startPlayer			= false;
	float					startLapsedTime		= 0.0f;
											
	public GUIStyle 		style 				= new GUIStyle();

	public	GameObject		guideSets			;
	/// <summary>
	/// Set when ShowGuideUI creates a guide and checked there to allow only one guide at a time. No
	/// method here sets it back to false.
	/// </summary>
	public	bool			isGuideExist		;
	GameObject				cgUI				;
	public	GameObject		snowCamera			;

    public bool isAchievmentUI;
    GameObject legalUI;

    public bool isShowAchievement;

    public GameObject prefabGameTips;
    public GameObject prefabTortalTips;

    
    // Use this for initialization
    void Start () {

        // Debug logging is switched on only when running inside the Windows editor.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            Debuger.EnableLog = true;
        }
        else
        {
            Debuger.EnableLog = false;
        }

		// A first game starts with the CG screen, and any other run starts with the main menu.
		if (Global.firstGame) {
			ShowCGUI();
		}
		else{
			ShowMainUI();
		}
        // self is assigned only after the first screen has been created.
        self = this;
    }
	// Update is called once per frame
	void Update(){
		if (!Global.isRun) {
			return;
		}
	}

	public void ShowSnowCamera(bool show){
		snowCamera.SetActive (show);
	}

	public void AttachCamera(){
		loginCamera 	=	 GameObject.Find ("LoginCamera");
		mapCamera 		=	 GameObject.Find ("MapCamera");
	}
	/// <summary>
	/// cutWay 1 activates only the login camera, 2 only the map camera, and any other value
	/// deactivates both. Nothing happens unless AttachCamera has found both cameras.
	/// </summary>
	public void ShotCutCamera(int cutWay){
		if (loginCamera && mapCamera) {
			loginCamera.SetActive (cutWay == 1);
			mapCamera.SetActive (cutWay == 2);
		}
	}
	
	/// <summary>
	/// Creates at most one guide overlay. Each guide type needs its Global flag, and some also need
	/// a specific currentSelectLevelID; when the checks fail, nothing is created. A created guide
	/// stops the game through Global.isRun.
	/// </summary>
	public void ShowGuideUI(GuideSets.GUIDE_TYPE type =	GuideSets.GUIDE_TYPE.GUIDET_GAME){
		if (isGuideExist) {
			return ;
		}
		if (prefabGuideSets) {

			bool shouldCreate	=	false;
			GuideSets.GUIDE_TYPE guideType = GuideSets.GUIDE_TYPE.GUIDET_GAME;
			switch (type) {
			case GuideSets.GUIDE_TYPE.GUIDET_GAME:
					// GUIDET_GAME can resolve to either of two guides. For example, with
					// currentSelectLevelID 150002 and missionGuide true, the first test fails and
					// the second one picks GUIDET_MISSION. The two tests need different level IDs,
					// so only one of them can match.
					if ( Global.gameGuide && Global.currentSelectLevelID	== 150001){
						guideType 			=	GuideSets.GUIDE_TYPE.GUIDET_GAME;
						shouldCreate	=	true;
					}
					if (Global.missionGuide && Global.currentSelectLevelID == 150002){
						guideType 			=	GuideSets.GUIDE_TYPE.GUIDET_MISSION;
						shouldCreate	=	true;
					}

				break;
			case GuideSets.GUIDE_TYPE.GUIDET_LEVELUP:
				if (Global.levelUpGuide && Global.currentSelectLevelID == 150002 ){
					guideType				=	GuideSets.GUIDE_TYPE.GUIDET_LEVELUP;
					shouldCreate		=	true;
				}
				break;
			case GuideSets.GUIDE_TYPE.GUIDET_BUFF:
				if( Global.buffGuide && Global.currentSelectLevelID == 150002){
					guideType				=	GuideSets.GUIDE_TYPE.GUIDET_BUFF;
					shouldCreate		=	true;
				}
				break;
			case GuideSets.GUIDE_TYPE.GUIDET_EQUIP:
				if( Global.equipGuide){
					guideType				=	GuideSets.GUIDE_TYPE.GUIDET_EQUIP;
					shouldCreate		=	true;
				}
				break;
			case GuideSets.GUIDE_TYPE.GUIDET_EXCHANGE:
				if( Global.exchangeGuide){
					guideType				=	GuideSets.GUIDE_TYPE.GUIDET_EXCHANGE;
					shouldCreate		=	true;
				}
				break;
			case GuideSets.GUIDE_TYPE.GUIDET_ACHIEVE:
				if( Global.achieveGuide){
					guideType				=	GuideSets.GUIDE_TYPE.GUIDET_ACHIEVE;
					shouldCreate		=	true;
				}
				break;
			case GuideSets.GUIDE_TYPE.GUIDET_SHOP:
				if( Global.shopGuide && Global.currentSelectLevelID == 150002){
					guideType				=	GuideSets.GUIDE_TYPE.GUIDET_SHOP;
					shouldCreate		=	true;
				}
				break;
			case GuideSets.GUIDE_TYPE.GUIDET_ENHANCE:
				if( Global.enhanceGuide  && Global.currentSelectLevelID == 150003){
					guideType				=	GuideSets.GUIDE_TYPE.GUIDET_ENHANCE;
					shouldCreate		=	true;
				}
				break;
			case GuideSets.GUIDE_TYPE.GUIDET_LIMITTIME:
				if( Global.limitTimeGuide){
					guideType				=	GuideSets.GUIDE_TYPE.GUIDET_LIMITTIME;
					shouldCreate		=	true;
				}
				break;
			default:
				break;
			}
			if (shouldCreate){
				// The overlay is added under viewPortRoot, not rootUI, so DestoryCurrentUI leaves
				// it in place when the screen changes.
				guideSets =	NGUITools.AddChild(viewPortRoot, prefabGuideSets);
				guideSets.GetComponent<GuideSets>().SetGuideType(guideType);
				guideSets.GetComponent<GuideSets>().ShowGuideRoot();
				// Setting isRun to false pauses the game while the guide shows, and isGuideExist
				// blocks any second guide.
				Global.isRun =	false;
				isGuideExist		=	true;
			}
		}
		
	}

	public static void SetCurrentUI(GameObject go){
		currentUI =	go;
	}
	/// <summary>
	/// Destroys the optional viewport first and then the current screen. Callers create the new
	/// screen before calling this, so the screen being replaced is never the new one.
	/// </summary>
	void DestoryCurrentUI(){
		if (currentViewPort) {
			NGUITools.Destroy(currentViewPort);
		}
		NGUITools.Destroy (currentUI);
	}

	/// <summary>
	/// The CG screen is tracked in its own cgUI field and is not made currentUI. Any earlier CG
	/// instance is destroyed first so that only one exists.
	/// </summary>
	public void ShowCGUI(){
		if (prefabCGUI) {
			if (cgUI) {
				Destroy(cgUI);
			}
			cgUI					=	(GameObject)Instantiate(prefabCGUI, new Vector3(0, 0,0), Quaternion.identity);
			// Setting transform.parent keeps the world transform, so localScale is reset to 1
			// afterwards to show the prefab at its authored scale under rootUI. Every Show method
			// repeats this step.
			cgUI.transform.parent 	=	rootUI.transform;
			cgUI.transform.localScale		=	new Vector3(1,1,1);
			
			// currentUI is not replaced here, so it still refers to the object this call destroys.
			DestoryCurrentUI();
			
			lastUI				=	MainUIState.MainUIS_CGUI;
		}
	}
	
	public void ShowCGUIGate(){
		if (cgUI && cgUI.GetComponent<CGUI> ()) {
			cgUI.GetComponent<CGUI>().ShowCGUIGate();
		}
	}

	/// <summary>
	/// Returning to the main menu also clears GameUI.cameraUI and resets the destroyed-enemy
	/// counter. ShowMapUI does the same.
	/// </summary>
	public void ShowMainUI() {
		if (prefabMainUI) {
			GameObject newUI 				= (GameObject)Instantiate(prefabMainUI,
															new Vector3(0, 0,0), Quaternion.identity);
			newUI.transform.parent 		= rootUI.transform;
			newUI.transform.localScale	=	new Vector3(1,1,1);

			DestoryCurrentUI();
			
			SetCurrentUI(newUI);
			
			lastUI							=	MainUIState.MainUIS_MainUI;
			GameUI.cameraUI					=													null;
			Global.destoryEnemeyCount		=	0;
		}
	}
    public void ShowMapUI()
    {
		if (prefabMapUI) {
			GameObject newUI 				= (GameObject)Instantiate(prefabMapUI,
                                                            new Vector3(0, 0, 0), Quaternion.identity);
			newUI.transform.parent		=													rootUI.transform;
			newUI.transform.localScale	=													new Vector3(1, 1, 1);
			
			DestoryCurrentUI();
			
			SetCurrentUI(newUI);
			
			lastUI							=													MainUIState.MainUIS_MapUI;
			GameUI.cameraUI					=													null;
			Global.destoryEnemeyCount		=													0;
		}
    }
	/// <summary>
	/// isFail is forwarded to ShopUI together with the screen it was opened from.
	/// </summary>
	public void ShowShopUI(bool isFail=false) {
		if (prefabShopUI) {
			GameObject newUI = (GameObject)Instantiate(prefabShopUI,
                                                         new Vector3(0, 0, 0), Quaternion.identity);
			newUI.transform.parent = rootUI.transform;
			newUI.transform.localScale = new Vector3(1, 1, 1);
			
			DestoryCurrentUI();
			
			SetCurrentUI(newUI);
			// This must run before lastUI is overwritten, because it passes the state of the
			// screen being left.
			newUI.GetComponent<ShopUI>()	.	SetLastUI (lastUI, isFail);
			lastUI							=													MainUIState.MainUIS_ShopUI	;
		}
	}

	/// <summary>
	/// Forwards to ShopUI only while the shop is the current screen; on other screens the call does
	/// nothing. Most methods below follow the same pattern for their own screen component.
	/// </summary>
	public void ShowShopPropTab() {
		if (currentUI && currentUI.GetComponent<ShopUI>()) {
			currentUI.GetComponent<ShopUI>().PropTabAction();
		}
	}

	public void ShopBuyGuideGifts(){
		if (currentUI && currentUI.GetComponent<ShopUI>()) {
			currentUI.GetComponent<ShopUI>().GuideBuyGifts();
		}
	}

    /// <summary>
    /// As with the CG screen, the load screen is not stored in currentUI.
    /// </summary>
    public void ShowLoadUI()
    {
		if (prefabLoadUI) {
			GameObject newUI = (GameObject)Instantiate(prefabLoadUI,
                                                            new Vector3(0, 0, 0), Quaternion.identity);
			newUI.transform.parent = rootUI.transform;
			newUI.transform.localScale=													new Vector3(1, 1, 1);
			
			DestoryCurrentUI();

			lastUI=													MainUIState.MainUIS_LoadUI;
		}
    }

    public void ShowGameUI()
    {
		if (prefabGameUI) {
			GameObject newUI = (GameObject)Instantiate(prefabGameUI,
                                                         new Vector3(0, 0, 0), Quaternion.identity);
			newUI.transform.parent = rootUI.transform;
			newUI.transform.localScale = new Vector3(1, 1, 1);

			DestoryCurrentUI();
			SetCurrentUI(newUI);
			// GameUI receives the screen it was opened from before lastUI switches to
			// MainUIS_GameUI.
			newUI.GetComponent<GameUI>().SetLastUI (lastUI);
			lastUI=													MainUIState.MainUIS_GameUI	;
		}
    }

	public void ShowGameMission() {
		if (currentUI && currentUI.GetComponent<GameUI>()) {
			currentUI.GetComponent<GameUI>().ShowMission();
		}
	}
	
	public void ShowGameShopButton() {
		if (currentUI && currentUI.GetComponent<GameUI>()) {
			currentUI.GetComponent<GameUI>().ShowShopButton();
		}
	}
	
	public void ShowGameRewardButton() {
		if (currentUI && currentUI.GetComponent<GameUI>()) {
			currentUI.GetComponent<GameUI>().ShowRewardButton();
		}
	}

	public void CloseUpOver() {
		if (currentUI && currentUI.GetComponent<GameUI>()) {
			currentUI.GetComponent<GameUI>().CloseUpCallback();
		}
	}
	
	public void HideGameUI() {
		if (currentUI && currentUI.GetComponent<GameUI>()) {
			currentUI.GetComponent<GameUI>().HideGameUI();
		}
	}

	public void ClearPlayerBuff() {
		if (currentUI && currentUI.GetComponent<GameUI>()) {
			currentUI.GetComponent<GameUI>().ClearPlayerBuff();
		}
	}

	public void DestroyGameUISuperGifts() {
		if (currentUI && currentUI.GetComponent<GameUI>()) {
			currentUI.GetComponent<GameUI>().DestroySuperGiftsButton();
		}
	}
			
    public void ShowDepotUI()
    {
		if (prefabDepotUI) {
			GameObject newUI = (GameObject)Instantiate(prefabDepotUI,
                                                         new Vector3(0, 0, 0), Quaternion.identity);
			newUI.transform.parent = rootUI.transform;
			newUI.transform.localScale = new Vector3(1, 1, 1);
			
			DestoryCurrentUI();
			SetCurrentUI(newUI);	
            lastUI=													MainUIState.MainUIS_DepotUI;
		}
    }

	public void RefrushDepotBag() {
		if (currentUI && currentUI.GetComponent<DepotUI> ()) {
			currentUI.GetComponent<DepotUI>().RefrushBagPage();
		}
	}

	public void RefrushDepotDiamond() {
		if (currentUI && currentUI.GetComponent<DepotUI> ()) {
			currentUI.GetComponent<DepotUI>().RefrushFortune();
		}
	}

	public void GuideUseGifts()	{
		if (currentUI && currentUI.GetComponent<DepotUI> ()) {
			currentUI.GetComponent<DepotUI>().GuideUseGifts();
		}
	}
	
	public void GuideDepotSelectSub() {
		if (currentUI && currentUI.GetComponent<DepotUI> ()) {
			currentUI.GetComponent<DepotUI>().SelectAction(1);
		}
	}
	
	public void ShowEnhanceUI() {
		if (prefabEnhanceUI) {
			GameObject newUI = (GameObject)Instantiate(prefabEnhanceUI,
                                                         new Vector3(0, 0, 0), Quaternion.identity);
			newUI.transform.parent = rootUI.transform;
			newUI.transform.localScale = new Vector3(1, 1, 1);
			
			DestoryCurrentUI();
			
			SetCurrentUI(newUI);	
            lastUI=													MainUIState.MainUIS_EnchanceUI;
		}
	}

	public void RefrushEnchanceDiamond() {
		if (currentUI && currentUI.GetComponent<EnhanceUI> ()) {
			currentUI.GetComponent<EnhanceUI>().RefrushFortune();
		}
	}
	
	/// <summary>
	/// EnhanceItemAction takes a GameObject, so the index is passed as the name of a temporary
	/// object, e.g. selectIndex 2 gives an object named "2". The object is destroyed right after
	/// the call.
	/// </summary>
	public void GuideEnhanceSelect(int selectIndex = 0) {
		if (currentUI && currentUI.GetComponent<EnhanceUI> ()) {
			GameObject tempObj	=	new GameObject();
			tempObj.name		=	selectIndex.ToString();
			currentUI.GetComponent<EnhanceUI>().EnhanceItemAction(tempObj);
			Destroy(tempObj);
		}
	}
	
	public void GuideEnhanceAutoPut() {
		if (currentUI && currentUI.GetComponent<EnhanceUI> ()) {
			currentUI.GetComponent<EnhanceUI>().GuideAutoPut();
		}
	}
	
	public void GuideEnhanceAutoEnhance(GameObject callback) {
		if (currentUI && currentUI.GetComponent<EnhanceUI> ()) {
			currentUI.GetComponent<EnhanceUI>().GuideAutoEnhance(callback);
		}
	}

	/// <summary>
	/// Opens the screen without changing lastUI, so IsMapUI and the other Is methods still describe
	/// the previous screen.
	/// </summary>
	public void ShowAssembleUI() {
		if (prefabAssembleUI) {
			GameObject newUI = (GameObject)Instantiate(prefabAssembleUI,
                                                         new Vector3(0, 0, 0), Quaternion.identity);
			newUI.transform.parent = rootUI.transform;
			newUI.transform.localScale = new Vector3(1, 1, 1);
			
			DestoryCurrentUI();
			
			SetCurrentUI(newUI);
		}
	}

    public void ShowExchangeUI() {
		if (prefabExchangeUI) {
			GameObject newUI = (GameObject)Instantiate(prefabExchangeUI,
                                                         new Vector3(0, 0, 0), Quaternion.identity);
			newUI.transform.parent = rootUI.transform;
			newUI.transform.localScale = new Vector3(1, 1, 1);
			
			DestoryCurrentUI();
			
			SetCurrentUI(newUI);	
			lastUI			=													MainUIState.MainUIS_ExchangeUI;
		}
	}

	public void GuideExchangeRaffle()	{
		if (currentUI && currentUI.GetComponent<ExchangeUI> ()) {
			currentUI.GetComponent<ExchangeUI>().GuideRaffle();
		}
	}
    
	public void ShowRewardUI() {
		if (prefabRewardUI) {
			GameObject newUI = (GameObject)Instantiate(prefabRewardUI,
                                                         new Vector3(0, 0, 0), Quaternion.identity);
			newUI.transform.parent = rootUI.transform;
			newUI.transform.localScale = new Vector3(1, 1, 1);
			DestoryCurrentUI();
			
			SetCurrentUI(newUI);
		}
	}

	public void ShowRewardLevelUpTab() {
		if (currentUI && currentUI.GetComponent<RewardUI>()) {
			currentUI.GetComponent<RewardUI>().LevelUpAction();
		}
	}

	public void ReceiveGuideLevelUpReward() {
		if (currentUI && currentUI.GetComponent<RewardUI>()) {
			currentUI.GetComponent<RewardUI>().ReceiveLevelUpReward(2);
		}
	}

    public void ShowAchievementUI()
    {
		if (prefabAchievementUI) {
			GameObject newUI = (GameObject)Instantiate(prefabAchievementUI,
                                                         new Vector3(0, 0, 0), Quaternion.identity);
			newUI.transform.parent = rootUI.transform;
			newUI.transform.localScale = new Vector3(1, 1, 1);
			DestoryCurrentUI();
			
			SetCurrentUI(newUI);
		}
    }

	public void RefrushAchievementUI() {
		if (currentUI && currentUI.GetComponent<AchievementUI>()) {
			currentUI.GetComponent<AchievementUI>().RefrushUI();
			currentUI.GetComponent<AchievementUI>().RefrushTapPage();
		}
	}

	public void ShowGameAchievementButton() {
		if (currentUI && currentUI.GetComponent<GameUI>()) {
			currentUI.GetComponent<GameUI>().ShowAchievementButton();
		}
	}

	public void ReceiveGuideAchievementReward() {
		if (currentUI && currentUI.GetComponent<AchievementUI>()) {
			currentUI.GetComponent<AchievementUI>().ReceiveAchievementReward();
		}
	}

	/// <summary>
	/// The isAchievment flag is stored even when no pay prefab is assigned. Each call creates a new
	/// popup and overwrites payUI with it.
	/// </summary>
	public void PopPayUI(bool isAchievment = false) {
        isAchievmentUI = isAchievment;
		if (prefabPayUI) {
			payUI 								= (GameObject)Instantiate(prefabPayUI,
                                                         new Vector3(0, 0, 0), Quaternion.identity);
			payUI.transform.parent 				= rootUI.transform;
			payUI.transform.localScale =													new Vector3(1, 1, 1);
		}
	}

	/// <summary>
	/// Uses Unity's object truth test, so a destroyed popup counts as absent.
	/// </summary>
	public bool isExistPayUI() {
		if (payUI) {
			return true;
		}
		return false;
	}

    public void PopLegalUI(GameObject go)
    {
		if (prefabLegalUI) {
			legalUI 								= (GameObject)Instantiate(prefabLegalUI,
				new Vector3(0, 0, 0), Quaternion.identity);
			legalUI.transform.parent 				= rootUI.transform;
			legalUI.transform.localScale =													new Vector3(1, 1, 1);
			// The requesting object is handed to the legal popup after it is created.
			legalUI.GetComponent<LegalUI>().SetRequestObject(go);
		}
    }
    
    public void PopLevelUpUI()
    {
	}

	public void PopTowerBagUI(GameObject towerBase) {
		// Checks the GAMEUI tag instead of looking for a GameUI component, and then calls that
		// component directly.
		if (currentUI && currentUI.tag == "GAMEUI") {
			currentUI.GetComponent<GameUI>().ShowTowerBagUI(towerBase);
		}
	}

	public void ToastBuyEnhanceCallback(){
		if (currentUI && currentUI.GetComponent<EnhanceUI>()) {
			currentUI.GetComponent<EnhanceUI>().ToastEnhanceCallback();
		}
	}

    /// <summary>
    /// Creates a floating damage label. The x and y of pos are kept with z set to 1, and the label
    /// is then raised 20 local units. For example, value 35 gives the text "-35".
    /// </summary>
    public void AddHurtLabel(Vector3 pos, int value)
    {
		if (prefabMoveLabel && labelRoot) {
			GameObject labelObj					=	NGUITools.AddChild(labelRoot, prefabMoveLabel);
			labelObj.transform.position			=													new Vector3(pos.x, pos.y, 1.0f);
			labelObj.transform.localPosition	+=													new Vector3(0, 20, 0);
			labelObj.GetComponent<UILabel>().text	=													"-" + value.ToString();
		}
    }
    /// <summary>
    /// Destroys every child of labelRoot, including the hurt labels and tips created in this class.
    /// </summary>
    public void ClearLabelRoot()
    {
		foreach (Transform child in labelRoot.transform) {
			Destroy(child.gameObject);
		}
    }
						
	public bool IsMapUI()
	{
		if (lastUI == MainUIState.MainUIS_MapUI) {
			return true;
		}
		return false;
	}
						
	public bool IsGameUI()
	{
		if (lastUI == MainUIState.MainUIS_GameUI) {
			return true;
		}
		return false;
	}

	public bool IsEnchanceUI()
	{
		if (lastUI == MainUIState.MainUIS_EnchanceUI) {
			return true;
		}
		return false;
	}
	
	public bool IsDepotUI()
	{
		if (lastUI == MainUIState.MainUIS_DepotUI) {
			return true;
		}
		return false;
	}
						
	/// <summary>
	/// Returns false when the current screen has no GameUI.
	/// </summary>
	public bool IsRelifeState() {
		bool isRelife	=	false;
		if (currentUI && currentUI.GetComponent<GameUI> ()) {
			isRelife = currentUI.GetComponent<GameUI>().IsRelifeState();
		}
		return isRelife;
	}

	/// <summary>
	/// Refreshes the shop or the map, whichever screen is current; both checks run independently.
	/// </summary>
	public void RefrushShopDiamonde() {
		if (currentUI && currentUI.GetComponent<ShopUI> ()) {
			currentUI.GetComponent<ShopUI>().RefrushUI();
		}
		if (currentUI && currentUI.GetComponent<MapUI> ()) {
			currentUI.GetComponent<MapUI>().RefrushUI();
		}
	}
	public void RefrushMapUI()
	{
		if (currentUI && currentUI.GetComponent<MapUI> ()) {
			currentUI.GetComponent<MapUI>().RefrushUI();
		}
	}

	/// <summary>
	/// With no lives left, no player is created: the game is stopped and the countdown is shown at
	/// pos. Otherwise the optional isRunGame flag restarts the game, any existing player buffs are
	/// cleared, and a new player is created at pos.
	/// </summary>
	public void CreateNewPlayer(Vector3 pos, bool  isRunGame=false, bool isAddBuff=false) {
		if (Global.currentLife <=0) {	
			Global.isRun	=														false;
			if (currentUI && currentUI.GetComponent<GameUI>())	{
				currentUI.GetComponent<GameUI>().ShowCountdownUI(pos);
			}
			return ;	
		}
		if (isRunGame) {
			Global.isRun			=														true;
		}

        self.ClearPlayerBuff();

		if (prefabPlayer) {
			GameObject playerObj	=													(GameObject)Instantiate(
                                     prefabPlayer, pos, Quaternion.identity );
			// Starting health comes from the equipped data's useLife.
			playerObj.GetComponent<HealthAI>().SetPlayerHealth(Global.useEquipData.useLife);
			// Camera.main must exist here. The camera follows the new player only if it has a
			// CameraMove.
			if (Camera.main.GetComponent<CameraMove>()) {
				Camera.main.GetComponent<CameraMove>().SetMount(playerObj);
			}
			// The revive buffs add Global.addSpeedValue to speed and then apply armor and magnet,
			// each only when the needed component is present.
			if (isAddBuff) {
				if (playerObj.GetComponent<PlayerMove>())	{
					playerObj.GetComponent<PlayerMove>().AddSpeed(Global.addSpeedValue);
				}
				if (playerObj && playerObj.GetComponent<HealthAI>()) {
					playerObj.GetComponent<HealthAI>().AddArmor();
				}
				if (playerObj && playerObj.GetComponent<HealthAI>()) {
					playerObj.GetComponent<HealthAI>().AddMagnet();
				}
			}
		}

	}
	public void RefrushRelifeByPay() {
		if (currentUI && currentUI.GetComponent<GameUI>()) {
			currentUI.GetComponent<GameUI>().RefrushCountdownByPay();
		}
	}
	
	public void DepotFlushTips(bool isShow) {
		if (currentUI && currentUI.GetComponent<GameUI>()) {
			currentUI.GetComponent<GameUI>().SetDepotTips(isShow);
		}
	}
	
	public void AchievementFlushTips(bool isShow) {
		if (currentUI && currentUI.GetComponent<GameUI>()) {
			currentUI.GetComponent<GameUI>().SetAchievementTips(isShow);
		}
	}
	
	public void RewardFlushTips(bool isShow) {
		if (currentUI && currentUI.GetComponent<GameUI>()) {
			currentUI.GetComponent<GameUI>().SetRewardTips(isShow);
		}
	}
    
    /// <summary>
    /// Creates the joystick and the three fire buttons, each only when its prefab is assigned and
    /// no instance exists yet. The object names are set explicitly, and each button is placed at a
    /// fixed world position.
    /// </summary>
    public void ShowJoystick() {
		if (prefabJoystick && !joystickUI) {
			joystickUI	=				(GameObject)Instantiate(
				prefabJoystick, Vector3.zero, Quaternion.identity);	
			joystickUI.name			=								"JoystickPrefab";
		}
		
		if (prefabMainGun && !mainGunUI) {
			mainGunUI	=				(GameObject)Instantiate(
				prefabMainGun, Vector3.zero, Quaternion.identity);
			mainGunUI.name			=								"ButtonSpecialFire";
			mainGunUI.transform.position	=	new Vector3(0.93f,  0.0f, 0.0f);
		}
		if( prefabNormalGun && !normalGunUI){
			normalGunUI	=				(GameObject)Instantiate(
				prefabNormalGun, Vector3.zero, Quaternion.identity);	
			normalGunUI.name		=						"ButtonNormalFire";
			normalGunUI.transform.position	=	new Vector3(1.04f, -0.08f, 0.00f);
		}
		if (prefabBombs		&& !bombsUI) {
			bombsUI		=					(GameObject)Instantiate(
				prefabBombs,	Vector3.zero, Quaternion.identity);
			bombsUI.name			=								"ButtonBombFire";
			bombsUI.transform.position	=	new Vector3(1.06f,  0.21f, 0.00f);
		}
	}
    
    /// <summary>
    /// Destroys whichever controls exist. The fields keep their references, and ShowJoystick relies
    /// on Unity's null test of destroyed objects to make them again.
    /// </summary>
    public void DestroyJoystick() {
        if (joystickUI) {
			Destroy(joystickUI);
		}
		
		if (mainGunUI) {
			Destroy(mainGunUI);
		}
		if (normalGunUI) {
			Destroy(normalGunUI);
		}
		if (bombsUI) {
			Destroy(bombsUI);
		}
    }

	public void ShowLevelSettlement() {
		if (currentUI && currentUI.GetComponent<GameUI>()) {
			currentUI.GetComponent<GameUI>().PopSettlementDialog();
		}
	}

	public void AddTipsToGame(GAME_TIPS type, string info) {
		if (currentUI && currentUI.GetComponent<GameUI>()) {
			currentUI.GetComponent<GameUI>().AddGameTips(type, info);
		}
	}

    /// <summary>
    /// The text is always logged. The label is added under labelRoot and removed after 4 seconds.
    /// </summary>
    public void ShowGameTips(string info = "")
    {

        Debug.Log(info);
		if ( prefabGameTips ) {
            GameObject gameTips			=								NGUITools.AddChild(labelRoot, prefabGameTips);
            gameTips.GetComponent<UILabel>().text =							info;
            Destroy(gameTips, 4.0f);
		}
    }

    public void ShowTortalTips()
    {
		if (prefabTortalTips) {
			Destroy(NGUITools.AddChild(labelRoot, prefabTortalTips), 4.0f);
		}
    }

	public void ShowGameStateTips(string info) {
		if (currentUI && currentUI.GetComponent<GameUI>()) {
			currentUI.GetComponent<GameUI>().ShowGameStateTips(info);
		}
	}

	/// <summary>
	/// Gathers the children into a list first and then destroys them, so the transform is not
	/// iterated while objects are removed. Does nothing when labelRoot is unset.
	/// </summary>
	public void DestroyBloodBar() {	
		if (labelRoot) {
			List<GameObject> children = new List< GameObject >();
			foreach (Transform child in labelRoot.transform) {
				children.Add(child.gameObject);
			}
			for(int i=0; i<children.Count; i++) {
				Destroy(children[i]);
			}
		}
	}
	public void ShowBossAttackWarning() {
		if (currentUI && currentUI.GetComponent<GameUI>()) {
			currentUI.GetComponent<GameUI>().ShowBossAttackWarning();
		}
	}
	
	public void HideBossAttackWarning() {
		if (currentUI && currentUI.GetComponent<GameUI>()) {
			currentUI.GetComponent<GameUI>().HideBossAttackWarning();
		}
	}

	/// <summary>
	/// Converts the 1-based guide choice to Global.currentSelectIndex, e.g. 3 becomes 2, then
	/// selects that item and refreshes its details. Values above 3 are ignored.
	/// </summary>
	public void GuideSelectEquip(int guideSelect) {
		if (guideSelect <= 3 && currentUI.GetComponent<DepotUI>()) {
			Global.currentSelectIndex	=	guideSelect - 1;
			currentUI.GetComponent<DepotUI>().SelectItemByIndex(Global.currentSelectIndex);
			currentUI.GetComponent<DepotUI>().ChangeItemShowInfo();
		}
	}

	public void GuideEquipButton() {
		if (currentUI.GetComponent<DepotUI>()) {
			currentUI.GetComponent<DepotUI>().ReplaceEquip();
		}
	}

	public void GuideGameNextLevelButton() {
		if (currentUI.GetComponent<GameUI>()) {
			currentUI.GetComponent<GameUI>().NextLevel();
		}
	}

	public void SetSpeedBuff(float time) {
		if (currentUI.GetComponent<GameUI>()) {
			currentUI.GetComponent<GameUI>().SetPlayerSpeedBuff(time);
		}
	}
	
	public void SetArmorBuff(float time) {
		if (currentUI.GetComponent<GameUI>()) {
			currentUI.GetComponent<GameUI>().SetPlayerArmorBuff(time);
		}
	}

	public void SetTimeBuff(float time) {
		if (currentUI.GetComponent<GameUI>()) {
			currentUI.GetComponent<GameUI>().SetPlayerTimeBuff(time);
		}
	}

	public void SetMagnetBuff(float time) {
		if (currentUI.GetComponent<GameUI>()) {
			currentUI.GetComponent<GameUI>().SetPlayerMagnetBuff(time);
		}
	}

	/// <summary>
	/// Toggles the exchangeUI object that already exists in the scene, which is separate from the
	/// screen ShowExchangeUI creates.
	/// </summary>
	public void SetExchangeUI(bool isShowExchange) {
		if (exchangeUI) {
			exchangeUI.SetActive(isShowExchange);
		}
	}

	/// <summary>
	/// activeSelf reflects only this object's own flag and ignores whether its parents are active.
	/// </summary>
	public bool IsExistExchangeUI() {
		if (exchangeUI && exchangeUI.activeSelf) {
			return true;
		}
		return false;

    }
    private void OnGUI()
    {

    }

}

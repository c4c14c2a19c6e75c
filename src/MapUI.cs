/*
 * Drives the level-select map: it places one clickable marker per level under a scene root, then
 * animates the map camera, chapter name bar and star badges through two frame-driven state
 * machines in Update, first an intro sequence and then a page turn whenever the player swipes.
 * Every tween shares the single lapsedTime counter, and each step resets it to zero when it
 * finishes, so only one tween may run at a time. Start must finish before Update does anything,
 * because Update waits on Global.isRun, which Start sets. Clicking a marker writes the chosen
 * level into Global and opens the level info panel.
 */
using UnityEngine;
using System.Collections;

public class MapUI : MonoBehaviour {

	public GameObject levelInfoRoot;
	public GameObject prefabLevel;

	private bool isFinger = false;
	private float originPosX;
	private float rootPosX;
	private GameObject mapScene;
	public GameObject prefabFreeLevel;
	public GameObject sceneLevelRoot;
	public GameObject posLevelRoot;
	private int currentPage;
	private bool moveMap = false;
	private Vector3 mapOrigin;
	private Vector3 mapTarget;
	private Vector3 mapCameraTarget;
	private GameObject levelChapter;
	private GameObject levelChaterRoot;
	private Vector3 chapterOrigin;
	private Vector3 chapterTarget;
	private float mapMoveTime = 0.625f;
	public float chapterMoveUpTime = 0.3f;
	public float chapterMoveDownTime = 0.3f;
	public GameObject prefabChapterSign;
	public GameObject chapterSignRoot;
	public int chapterMax = 10;
	public float chapterSignLenth = 50;
	public System.Collections.Generic.List<GameObject> chapterSignList = new System.Collections.Generic.List<GameObject>();
	private GameObject clearLevelSign;
	public GameObject prefabUnlockLevelArrow;

	private float lapsedTime = 0.0f;
	public float cameraRotateTime = 0.5f;
	public Vector3 cameraOrigin = new Vector3(0.0f, 120.0f, -26.0f);
	public Vector3 cameraTarget = new Vector3(0.0f, 133.0f, -28.0f);

	public Quaternion originRotate = Quaternion.Euler(35.0f, 100.0f, 0.0f);
	public Quaternion targetRotate = Quaternion.Euler(45.0f, 100.0f, 0.0f);

	public UILabel goldLabel;
	public UILabel diamondeLabel;

	public GameObject levelLabel;
	public GameObject expLabel;
	public GameObject expBar;

	public GameObject blackScreen;
	public Camera mapCamera;

	private enum SHOW_MAP
	{
		SHOWM_DEFAULT,
		SHOWM_MOVEMAP,
		SHOWM_DELAY,
		SHOWM_ROTATECAMERA,
		SHOWM_MOVEDOWNCHAPTER,
		SHOWM_END,
	}
	private enum TURN_PAGE
	{
		TURNP_DEFAULT,
		TURNP_MOVEUPCHAPTER,
		TURNP_MOVEMAP,
		TURNP_MOVEDOWNCHAPTER,
		TURNP_END,
	}

	private TURN_PAGE turnPageState = TURN_PAGE.TURNP_DEFAULT;
	private SHOW_MAP showMapState = SHOW_MAP.SHOWM_DEFAULT;
	public float delayTime = 0.5f;

	private bool isShowMapUI = false;

	private bool isMoveClearSign;
	private Vector3 clearSignOrigin;
	private Vector3 clearSignTraget;
	public float moveClearSignTime = 0.3f;
	public GameObject levelStarRoot;
	public System.Collections.Generic.List<GameObject> levelStarList = new System.Collections.Generic.List<GameObject>();
	private System.Collections.Generic.List<Transform> levelSignList = new System.Collections.Generic.List<Transform>();
	public GameObject mapCameraRoot;
	public GameObject mapBackground;

	private bool isResetData = false;

	public GameObject arrowSign;

	IEnumerator Start()
	{
		GlobalUI.self.ShowSnowCamera(false);
		if (Application.loadedLevelName != "MapScene_Login")
		{
			// The map scene is loaded asynchronously and awaited, so every GameObject.Find below
			// runs against the loaded map.
			yield return Application.LoadLevelAsync("MapScene_Login");
			isResetData = true;
		}
		GameObject mapGo = GameObject.Find("MapSceneNew");
		if (mapGo && mapGo.GetComponent<MapSceneUI>())
		{
			mapGo.GetComponent<MapSceneUI>().ShotCutMapCamera();
		}
		if (Camera.main.GetComponent<CameraMove>())
		{
			Camera.main.GetComponent<CameraMove>().SetMount(null);
		}
		Camera.main.transform.localPosition = new Vector3(0.0f, 20.0f, -26.0f);
		Camera.main.transform.rotation = Quaternion.Euler(new Vector3(35.0f, 0.0f, 0.0f));
		RefrushUI();
		mapScene = GameObject.Find("Scene");
		sceneLevelRoot = GameObject.Find("Cylinder");
		posLevelRoot = GameObject.Find("LevelRoot");
		levelChapter = GameObject.Find("UI_LevelNameBar");
		levelChaterRoot = GameObject.Find("LevelNameBarRoot");
		clearLevelSign = GameObject.Find("ClearLevelSign");
		mapCamera = Camera.main;
		mapCameraRoot = GameObject.Find("CameraRoot");
		mapBackground = GameObject.Find("MapBG");
		if (levelChapter)
		{
			// The bar's authored position becomes the resting target, and it starts 5 units higher
			// so that MoveDownChapter can slide it into place.
			chapterTarget = levelChapter.transform.localPosition;
			chapterOrigin = chapterTarget+new Vector3(0.0f,5.0f,0.0f);
			levelChapter.transform.localPosition = chapterOrigin;
		}
		SetLevelInfo();

		// Ten levels per page, zero-based: unlockLevel 23 gives (22)/10 = page 2. A remembered
		// selection such as 150023 takes precedence: 23 - 1 = 22, so also page 2.
		currentPage = (Global.unlockLevel-1)/10;
		if (Global.lastSelectLevelID != 0)
		{
			currentPage = ((Global.lastSelectLevelID%1000)-1)/10;
		}
		// Page p is centred at x = (p+1)*50, so page 2 sits at 150. Origin and target are equal,
		// so the intro camera move finishes without travel.
		mapOrigin = new Vector3((currentPage+1)*50.0f,100.0f,0);
		mapCameraRoot.transform.localPosition = new Vector3((currentPage+1)*50.0f,100.0f,0);
		mapTarget = new Vector3((currentPage+1)*50.0f,100.0f,0);
		if (prefabChapterSign)
		{
			chapterSignList.Clear();
			// Centres the row of signs on zero: with 10 signs 50 apart, leftOffset is 225, so the
			// signs run from -225 to 225.
			float leftOffset = (chapterMax-1)*0.5f*chapterSignLenth;
			for (int i = 0; i < chapterMax; i++)
			{
				GameObject go = NGUITools.AddChild(chapterSignRoot, prefabChapterSign);
				go.transform.localPosition = new Vector3(chapterSignLenth*i-leftOffset,-200.0f,0);
				chapterSignList.Add(go);
			}
		}
		// When the unlocked level is the first of a chapter (1, 11, 21...), the clear sign moves
		// to that chapter's star point. For example, unlockLevel 21 gives chapter 3. This
		// overrides the position SetLevelInfo gave it.
		if (Global.unlockLevel%10 == 1)
		{
			int chapterNumber = (Global.unlockLevel-1)/10+1;
			GameObject clearSign = GameObject.Find("LeveStarPoint0"+chapterNumber.ToString());
			if (clearSign && clearLevelSign)
			{
				clearLevelSign.transform.localPosition = clearSign.transform.localPosition+new Vector3(0.0f,0.0f,0.0f);
			}
		}
		isShowMapUI = true;
		// Lives are raised to at least 1 on entering the map.
		if (Global.currentLife <= 0)
		{
			Global.currentLife = 1;
		}
		Global.isRun = true;
		if (curFirghterValueLabel)
		{
			curFirghterValueLabel.text = Global.useEquipData.useScore.ToString();
		}
		showWait = true;
		if (gameShopButton && !Global.shopGuide)
		{
			gameShopButton.SetActive(true);
		}
	}

	public void RefrushUI()
	{
		if (goldLabel)
		{
			goldLabel.text = Global.currentGold.ToString();
		}
		if (diamondeLabel)
		{
			diamondeLabel.text = Global.currentDiamond.ToString();
		}
		if (levelLabel)
		{
			levelLabel.GetComponent<UILabel>().text = Global.currentLevel.ToString();
		}
		if (expLabel)
		{
			expLabel.GetComponent<UILabel>().text = Global.currentExp.ToString()+"/"+Global.levelUpExp.ToString();
		}
		if (expBar)
		{
			// Float ratio for the slider: 30 of 120 exp gives 0.25.
			float expValue = ((float)Global.currentExp/(float)Global.levelUpExp);
			expBar.GetComponent<UISlider>().value = expValue;
		}
	}

	void Update()
	{
		// Nothing runs until Start has set Global.isRun.
		if (!Global.isRun)
		{
			return;
		}
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (GlobalUI.self.IsExistExchangeUI()== false)
			{
				BackAction();
			}
		}
		// Intro sequence: move the camera, wait delayTime, hide the black screen, tilt the camera,
		// drop the chapter bar, then show stars. The early return blocks all input until it ends.
		if (isShowMapUI)
		{
			switch (showMapState)
			{
				case SHOW_MAP.SHOWM_DEFAULT:
					showMapState = SHOW_MAP.SHOWM_MOVEMAP;
					break;
				case SHOW_MAP.SHOWM_MOVEMAP:
					if (MoveMapCamera())
					{
						showMapState = SHOW_MAP.SHOWM_DELAY;
						lapsedTime = 0;
						ResetChapterSign();
						// Guards against currentPage being outside the built sign list, for
						// example when no sign prefab was assigned.
						if (chapterSignList.Count > currentPage)
						{
							chapterSignList[currentPage].GetComponent<UISprite>().spriteName = "ChapterSelect01";
						}
					}
					break;
				case SHOW_MAP.SHOWM_DELAY:
					lapsedTime += Time.deltaTime;
					if (lapsedTime > delayTime)
					{
						showMapState = SHOW_MAP.SHOWM_ROTATECAMERA;
						lapsedTime = 0;
						if (blackScreen)
						{
							blackScreen.SetActive(false);
						}
					}
					break;
				case SHOW_MAP.SHOWM_ROTATECAMERA:
					if (RotateCamera())
					{
						showMapState = SHOW_MAP.SHOWM_MOVEDOWNCHAPTER;
						lapsedTime = 0.0f;
					}
					break;
				case SHOW_MAP.SHOWM_MOVEDOWNCHAPTER:
					if (MoveDownChapter())
					{
						showMapState = SHOW_MAP.SHOWM_END;
						lapsedTime = 0.0f;
						SetLevelStar();
					}
					break;
				case SHOW_MAP.SHOWM_END:
					isShowMapUI = false;
					lapsedTime = 0.0f;
					break;
			}
			return;
		}
		// Page turn sequence started by ChangePage or SelectLevelAction(): hide stars, raise the
		// bar, move the camera, lower the bar, show stars.
		if (moveMap)
		{
			switch(turnPageState)
			{
				case TURN_PAGE.TURNP_DEFAULT:
					turnPageState = TURN_PAGE.TURNP_MOVEUPCHAPTER;
					HideLevelStar();
					break;
				case TURN_PAGE.TURNP_MOVEUPCHAPTER:
					if (MoveUpChapter())
					{
						turnPageState = TURN_PAGE.TURNP_MOVEMAP;
						lapsedTime = 0.0f;
						// The name bar root stays hidden when the turn came from
						// SelectLevelAction(), which sets isShowStatBar.
						levelChaterRoot.SetActive(!isShowStatBar);
					}
					break;
				case TURN_PAGE.TURNP_MOVEMAP:
					if (MoveMapCamera())
					{
						turnPageState = TURN_PAGE.TURNP_MOVEDOWNCHAPTER;
						lapsedTime = 0.0f;
						ResetChapterSign();
						if (chapterSignList.Count > currentPage)
						{
							chapterSignList[currentPage].GetComponent<UISprite>().spriteName = "ChapterSelect01";
						}
					}
					break;
				case TURN_PAGE.TURNP_MOVEDOWNCHAPTER:
					if (MoveDownChapter())
					{
						turnPageState = TURN_PAGE.TURNP_END;
						lapsedTime = 0.0f;
						SetLevelStar();
					}
					break;
				case TURN_PAGE.TURNP_END:
					lapsedTime = 0.0f;
					moveMap = false;
					// Re-bases the drag origin at the current pointer, so a still-held drag must
					// travel another 100 pixels before it turns another page.
					originPosX = Input.mousePosition.x;
					turnPageState = TURN_PAGE.TURNP_DEFAULT;
					break;
			}
		}
		// Clear-sign tween. It shares lapsedTime, and when it completes it hands off to the game
		// UI and resets game data. Vector3.Lerp clamps t, so the final Lerp call leaves the sign
		// at the target.
		if (isMoveClearSign)
		{
			lapsedTime += Time.deltaTime;
			if (lapsedTime >= moveClearSignTime)
			{
				clearLevelSign.transform.localPosition =  clearSignTraget;
				lapsedTime = 0.0f;
				isMoveClearSign = false;
				clearLevelSign.GetComponent<ClearLevelSign>().SetSignMove(false);
				GlobalUI.self.ShowLoadUI();
				GlobalUI.self.ShowGameUI();
				Global.ResetGameData();
			}
			clearLevelSign.transform.localPosition = Vector3.Lerp(clearSignOrigin, clearSignTraget, lapsedTime/moveClearSignTime);
		}
		if (Input.GetKeyDown (KeyCode.Mouse0))
		{
			isFinger = true;
			originPosX = Input.mousePosition.x;
		}
		if (Input.GetKeyUp (KeyCode.Mouse0))
		{
			isFinger = false;
		}
		if (!GlobalUI.self.isExistPayUI())
		{
			// Taps are ignored while the pay UI or the level info panel is open. "MapLevel" is the
			// name SetLevelInfo gives every marker.
			if (Input.GetMouseButtonUp(0) && !levelInfoRoot.activeSelf)
			{
	            Ray mCamRay = Camera.main.ScreenPointToRay (Input.mousePosition);
	            RaycastHit hit;
	            if (Physics.Raycast(mCamRay.origin, mCamRay.direction, out hit ))
	            {
	            	if (hit.collider.name == "MapLevel")
					{
						SelectLevelAction(hit.collider.gameObject.GetComponent<LevelItem>().GetLevelID(),hit.collider.gameObject);
					}
					Debuger.Log(hit.collider.name);
	            }
			}
			if (isFinger && mapScene && !levelInfoRoot.activeSelf)
			{
				ChangePage();
			}
		}
	}

	void OnDestroy()
	{
		// Markers and the arrow are parented under posLevelRoot, a scene object found by name, so
		// this component destroys them itself.
		for (int i = 0; i < levelSignList.Count; i++)
		{
			if (levelSignList[i] && levelSignList[i].gameObject)
			{
				Destroy(levelSignList[i].gameObject);
			}
		}
		levelSignList.Clear();
		if (arrowSign)
		{
			Destroy(arrowSign);
		}
	}

	void ResetChapterSign()
	{
		for (int i = 0; i < chapterSignList.Count; i++)
		{
			chapterSignList[i].GetComponent<UISprite>().spriteName = "ChapterNormal01";
		}
	}

	/// <summary>
	/// A horizontal drag of more than 100 pixels turns one page. Dragging right goes to the
	/// previous page, and the camera target moves 50 left. Dragging left goes to the next page, up
	/// to chapterMax-1. The origin resets even at a boundary.
	/// </summary>
	void ChangePage()
	{
		if (moveMap)
		{
			return;
		}
		if (Input.mousePosition.x - originPosX > 100)
		{
			originPosX = Input.mousePosition.x;
			if (currentPage <= 0)
			{
				return;
			}
			currentPage--;
			moveMap = true;
			mapTarget = new Vector3(mapCameraRoot.transform.localPosition.x-50.0f ,100.0f ,0);
			mapOrigin = mapCameraRoot.transform.localPosition;
			isShowStatBar = false;
		}
		if (Input.mousePosition.x - originPosX < -100)
		{
			originPosX = Input.mousePosition.x;
			if (currentPage >= chapterMax-1)
			{
				return;
			}
			currentPage++;
			moveMap = true;
			mapTarget = new Vector3(mapCameraRoot.transform.localPosition.x+50.0f,100.0f,0);
			mapOrigin = mapCameraRoot.transform.localPosition;
			isShowStatBar = false;
		}
	}

	/// <summary>
	/// Read when the raise-bar step completes: true hides the chapter name bar root for that turn.
	/// </summary>
	bool isShowStatBar = false;
	/// <summary>
	/// Runs the page-turn sequence without moving the camera, because target equals origin. The
	/// chapter bar animates, and the stars are re-placed at the end.
	/// </summary>
	void SelectLevelAction()
	{
		if (moveMap)
		{
			return;
		}
		moveMap = true;
		mapTarget = mapCameraRoot.transform.localPosition;
		mapOrigin = mapCameraRoot.transform.localPosition;
		isShowStatBar = true;
	}

	/// <summary>
	/// Builds one marker per child of sceneLevelRoot. The zero-based level comes from the child's
	/// last three name characters, so a child named ...012 becomes level 11. Markers are appended
	/// in child enumeration order, and SetLevelStar indexes levelSignList by that order.
	/// </summary>
	void SetLevelInfo()
	{
		if (sceneLevelRoot && posLevelRoot)
		{
			foreach (Transform child in sceneLevelRoot.transform)
			{
				int level = int.Parse(child.name.Substring(child.name.Length - 3))-1;
				if (sceneLevelRoot && prefabFreeLevel)
				{
					// The clear sign goes on zero-based level unlockLevel-2, the arrow on
					// unlockLevel-1, and levels at zero-based index unlockLevel or higher are
					// locked. With unlockLevel 5, the sign is on index 3, the arrow is on index 4,
					// and index 5 onward is locked.
					if (level == Global.unlockLevel-2)
					{
						if (clearLevelSign)
						{
							clearLevelSign.transform.localPosition = child.localPosition;
						}
					}
					if (level == Global.unlockLevel-1 && prefabUnlockLevelArrow)
					{
						arrowSign = NGUITools.AddChild(posLevelRoot, prefabUnlockLevelArrow);
						arrowSign.transform.localPosition = child.localPosition+new Vector3(0.0f,2.0f,0.0f);
					}

					GameObject level_go = NGUITools.AddChild(posLevelRoot, prefabFreeLevel);
					level_go.transform.localPosition = child.localPosition;
					level_go.name = "MapLevel";
					level_go.transform.Rotate(new Vector3(0.0f,180.0f,0.0f));
					levelSignList.Add(level_go.transform);
					bool isLock = false;
					if (level >= Global.unlockLevel)
					{
						isLock = true;
					}
					if (level_go.GetComponent<LevelItem>())
					{
						level_go.GetComponent<LevelItem>().SetInfo(isLock, level,this.gameObject);
					}
				}
			}
		}
	}

	public void SelectLevelAction(int levelID, GameObject go)
	{
		// Levels above Global.unlockLevel are refused.
		if (levelID > Global.unlockLevel)
		{
			return;
		}
		// Builds the level ID by offsetting levelID from 150001: levelID 5 gives 150005. Start
		// later recovers the page from this value with %1000.
		Global.currentSelectLevelID = 150001+levelID-1;
		Global.lastSelectLevelID = Global.currentSelectLevelID;
		if (levelInfoRoot)
		{
			levelInfoRoot.SetActive(true);
			levelInfoRoot.GetComponent<LevelInfo>().ShowMissionInfo();
		}
	}

	/// <summary>
	/// Each tween below follows the same pattern. It advances lapsedTime, snaps to its end value
	/// and returns true once its duration is reached, and otherwise interpolates and returns false.
	/// If its object is missing it returns true at once, so the state machine can move on.
	/// </summary>
	bool MoveUpChapter()
	{
		if (levelChapter)
		{
			lapsedTime += Time.deltaTime;
			if (lapsedTime >= chapterMoveUpTime)
			{
				levelChapter.transform.localPosition =  chapterOrigin;
				return true;
			}
			levelChapter.transform.localPosition = Vector3.Lerp(chapterTarget, chapterOrigin, lapsedTime/chapterMoveUpTime);
			return false;
		}
		return true;
	}

	bool MoveDownChapter()
	{
		if (levelChapter)
		{
			lapsedTime += Time.deltaTime;
			if (lapsedTime >= chapterMoveDownTime)
			{
				levelChapter.transform.localPosition =  chapterTarget;
				return true;
			}
			levelChapter.transform.localPosition = Vector3.Lerp(chapterOrigin, chapterTarget, lapsedTime/chapterMoveDownTime);
			return false;
		}
		return true;
	}

	bool MoveMap()
	{
		if (mapScene)
		{
			lapsedTime += Time.deltaTime;
			if (lapsedTime >= mapMoveTime)
			{
				mapScene.transform.localPosition =  mapTarget;
				return true;
			}
			mapScene.transform.localPosition = Vector3.Lerp(mapOrigin, mapTarget, lapsedTime/mapMoveTime);
			return false;
		}
		return true;
	}

	bool MoveMapCamera()
	{
		if (mapCameraRoot)
		{
			lapsedTime += Time.deltaTime;
			if (lapsedTime >= mapMoveTime)
			{
				mapCameraRoot.transform.localPosition =  mapTarget;
				return true;
			}
			mapCameraRoot.transform.localPosition = Vector3.Lerp(mapOrigin, mapTarget, lapsedTime/mapMoveTime);
			return false;
		}
		return true;
	}

	bool RotateCamera()
	{
		if (mapCamera)
		{
			lapsedTime += Time.deltaTime;
			if (lapsedTime >= cameraRotateTime)
			{
				mapCamera.transform.localPosition = cameraTarget;
				mapCamera.transform.rotation = targetRotate;
				return true;
			}
			mapCamera.transform.localPosition = Vector3.Lerp(cameraOrigin, cameraTarget, lapsedTime/cameraRotateTime);
			mapCamera.transform.rotation = Quaternion.Lerp(originRotate, targetRotate, lapsedTime/cameraRotateTime);
			return false;
		}
		return true;
	}

	void BackAction()
	{
		GlobalUI.self.ShowMainUI();
	}

	void BuyDiamond()
	{
		GlobalUI.self.PopPayUI(false);
	}

	void HideLevelStar()
	{
		levelStarRoot.SetActive(false);
	}

	/// <summary>
	/// Places up to ten star badges over the current page's markers. Each marker's position, raised
	/// by 1 unit, is projected to screen space through the main camera and back into world space
	/// through the UI camera, with z fixed at 1. Levels with no entry in Global.levelStarData show
	/// 0 stars.
	/// </summary>
	void SetLevelStar()
	{
		levelStarRoot.SetActive(true);
		// The root is zeroed before the projection so the world positions are computed without the
		// final offset. Setting y to -35 afterwards shifts every badge down together.
		levelStarRoot.transform.localPosition = new Vector3(0,0,0);
		Camera uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		for (int i = 0; i < 10; i++)
		{
			int levelIndex = currentPage*10+i;
			if (levelIndex < levelSignList.Count && i < levelStarList.Count && uiCamera)
			{
				Vector3 uiPos = uiCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(levelSignList[currentPage*10+i].position+new Vector3(0.0f,1.0f,0.0f)));
				levelStarList[i].transform.position = new Vector3(uiPos.x, uiPos.y, 1.0f);
				if (levelIndex < Global.levelStarData.Count)
				{
					levelStarList[i].GetComponent<LevelStar>().SetStarLevel(Global.levelStarData[levelIndex]);
				}
				else
				{
					levelStarList[i].GetComponent<LevelStar>().SetStarLevel(0);
				}
			}
		}
		levelStarRoot.transform.localPosition = new Vector3(0.0f,-35.0f,0.0f);
	}

	#region HANDLE_GUIDE

	public UILabel curFirghterValueLabel;
	public GameObject gameShopButton;

	float showWaitLapsedTime;
	bool showWait;
	void ShopEnter()
	{
		GlobalUI.self.ShowShopUI(false);
	}
	#endregion
}

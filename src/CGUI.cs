/*
 * Runs the opening CG. Start loads the CG scene asynchronously and hides the foreground once it is
 * loaded. ShowCGUIGate runs only once: it hides the skip button, shows the closed gate and
 * disables the CGManager object. CateCloseCallback then shows the loading dots and starts loading
 * MapScene_Login. Update waits for that load plus just over one more second, then destroys this
 * object and shows the main UI, cycling the loading dots every 0.3 s meanwhile.
 */
using UnityEngine;
using System.Collections;

public class CGUI : MonoBehaviour 
{
    void Update()
    {
        if (isWaitMapScene)
        {
            if (asynScene.isDone)
            {
                // The timer starts only after isDone, so the main UI appears about one second
                // after loading finishes, not one second after the request.
                forceWaitLapsedTime += Time.deltaTime;
                if (forceWaitLapsedTime > 1f)
                {
                    isWaitMapScene = false;
                    Debuger.Log("LoadOver");
                    GateOpen();
                    GlobalUI.self.ShowMainUI();
                }
            }
        }
        if (loadRoot)
        {
            loadLapsedTime += Time.deltaTime;
            if (loadLapsedTime > 0.3f)
            {
                // Subtracting 0.3 instead of zeroing keeps leftover time, so a long frame does not
                // stretch the step.
                loadLapsedTime -= 0.3f;
                // With three dots, steps light dots 0, 1 and 2, and the fourth hides all and
                // resets, so one cycle is four steps, 1.2 s.
                if (loadPointIndex >= loadPointList.Count)
                {
                    loadPointIndex = 0;
                    for (int i = 0; i < loadPointList.Count; ++i)
                    {
                        loadPointList[i].SetActive(false);
                    }
                }
                else
                {
                    if (loadPointIndex < loadPointList.Count)
                    {
                        loadPointList[loadPointIndex].SetActive(true);
                        loadPointIndex++;
                    }
                }
            }
        }
    }
	public GameObject foreGround;
	public GameObject closeGateRoot;
	public GameObject logoFlyRoot;
	public GameObject topGateOpenRoot;
	public GameObject downGateOpenRoot;
	
    private bool isWaitMapScene = false;
    private AsyncOperation asynScene;
    private float forceWaitLapsedTime;
    private bool isShowUI;
    public GameObject skipButtom;
    public GameObject loadRoot;
    private float loadLapsedTime;
    private int loadPointIndex;
    public System.Collections.Generic.List<GameObject> loadPointList = new System.Collections.Generic.List<GameObject>();
	
	IEnumerator  Start(){
		AsyncOperation async = Application.LoadLevelAsync("CG");
		yield return async;
		if(foreGround) foreGround.SetActive(false);
	}
	
	public void ShowCGUIGate(){///摄像机移动到一定位置之后再显示门
        if (isShowUI)
        {
            return;
        }
        isShowUI = true;
        if (skipButtom)
        {
            skipButtom.SetActive(false);
        }

		if(closeGateRoot){
			closeGateRoot.SetActive(true);
		    GameObject.FindGameObjectWithTag("CGManager").SetActive(false);
		}
	}
	
	public void CateCloseCallback(){
        if (loadRoot)
        {
            loadRoot.SetActive(true);
        }
        LoadNewScene();
    }

    public void LoadNewScene()
    {//开始读取地图，标示读取ok后才播放特效
        Debuger.Log("Load");
        asynScene = Application.LoadLevelAsync("MapScene_Login");
        isWaitMapScene = true;
    }
	
	void GateOpen(){///销毁CG界面,里面包含了门动画
		Destroy(this.gameObject);
	}
	
	public void RemoveSelf(){///结束CG动画且没有显示精灵开门动画.
		Destroy(this.gameObject);
	}
}

/*
 * Drives an on-screen GUITexture button and publishes its state in isButtonDown for other scripts
 * to poll each frame. Start sizes and places the button from the screen width and height, and
 * copies that rectangle to the optional scaleGui overlay. In the Windows editor, Update reads the
 * mouse. On other platforms it follows one touch finger at a time and swaps between the normal and
 * pressed textures. While the game runs and the button is unlocked, the overlay pulses when
 * Global.sCurrentEnemyMax falls in the range chosen by type.
 */
using UnityEngine;

public class Button : MonoBehaviour
{
	public float rectScale = 0.125f;
	
	public bool isButtonDown;
	private int touchFingerID = -1;
	
	void Start ()
    {
		gui = GetComponent<GUITexture>();
		// The square's side is a fraction of the screen width, so it keeps its shape on any
		// screen; for example, 1280x720 with rectScale 0.125 gives an inset of (-275.2, 64.8, 160,
		// 160).
		gui.pixelInset = new Rect(- Screen.width * 0.215f, Screen.height * 0.09f, Screen.width * rectScale, Screen.width * rectScale);
		
		// The overlay is optional, and it takes the same inset so that it sits exactly over the
		// button.
		if (scaleGui != null)
		{
			scaleGui.enabled = false;
			scaleGui.pixelInset = gui.pixelInset;
			scaleGuiTans = scaleGui.transform;
		}
	}
	
	private float pulseAlpha = 0.5f;
	private float pulseHeight;
	/// <summary>
	/// Alpha falls at 0.8 per second from 0.5, so each pulse lasts 0.625 s; over that time the
	/// height grows to 0.05, with the width at 0.6 of it, and then both reset.
	/// </summary>
	private void PlayScaleGui()
	{
		scaleGui.enabled = true;
		
		pulseAlpha -= Time.deltaTime * 0.8f;
		pulseHeight += Time.deltaTime * 0.1f * 0.8f;
		
		if (pulseAlpha <= 0)
		{
			pulseAlpha = 0.5f;
			pulseHeight = 0;
		}
		scaleGui.color = new Color(1f, 1f, 1f, pulseAlpha);
		
		scaleGuiTans.localScale = new Vector3(pulseHeight * 0.6f, pulseHeight, 1);
	}
	
	void Update ()
    {
		// isButtonDown keeps its last value while the game is paused or the button is locked.
		if (!Global.isRun || lockButton)
		{
			if (scaleGui != null)
			{
				scaleGui.enabled = false;
			}
			return;
		}
		
		if (scaleGui != null)
		{
			// Type 0 pulses for 5 to 11 enemies, and type 1 for 12 or more.
			if (type == 0 && Global.sCurrentEnemyMax > 4 && Global.sCurrentEnemyMax < 12)
			{
				PlayScaleGui();
			}
			else if (type == 1 && Global.sCurrentEnemyMax >= 12)
			{
				PlayScaleGui();
			}
			else
			{
				scaleGui.enabled = false;
			}
		}
		
		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			// Once the cursor passes over the button, this flag stays set until a release or until
			// the cursor moves into the left half of the screen.
			if (gui && this.GetComponent<GUITexture>().HitTest(Input.mousePosition))
			{
				isEnterGUITexture = true;
			}
			
			if (Input.mousePosition.x < Screen.width * 0.5f)
			{
				isButtonDown = false;
				isEnterGUITexture = false;
			}
			
			if (Input.GetMouseButton(0) && isEnterGUITexture)
			{
				isButtonDown = true;
				Vector2 vTouchPoint = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			}
			
			if (Input.GetMouseButtonUp(0))
			{
				isButtonDown = false;
				isEnterGUITexture = false;
			}
		}
		else
		{
			int iTouchCount = Input.touchCount;
			bool bPressed = false;
			
			for (int i = 0; i < iTouchCount; ++i)
			{
				Touch aTouch = Input.GetTouch(i);
				
				// When no finger is held, only a touch that begins on the button can claim it.
				if (touchFingerID == -1)
				{
					if (gui.HitTest(aTouch.position) && aTouch.phase == TouchPhase.Began)
					{
						bPressed = true;
						touchFingerID = aTouch.fingerId;
						break;
					}
				}
				else
				{
					// A claimed finger keeps the button down only while it stays over it, so
					// sliding off releases the button.
					if (touchFingerID == aTouch.fingerId && gui.HitTest(aTouch.position))
					{
						bPressed = true;
						touchFingerID = aTouch.fingerId;
						break;
					}
				}
			}
			
			isButtonDown = bPressed;
			
			// Clearing the finger ID means the next press must begin on the button again.
			if (!isButtonDown)
			{
				touchFingerID = -1;
				GetComponent<GUITexture>().texture = buttonNormalTexture;
			}
			else
			{
				GetComponent<GUITexture>().texture = buttonPressTexture;
			}
		}
	}
	
	/// <summary>
	/// Returns the centre of the inset rectangle, so Start must have run first; the inset above
	/// gives (-195.2, 144.8, 0).
	/// </summary>
	public Vector3 getOriginPos()
	{
		return new Vector3(gui.pixelInset.x + gui.pixelInset.width * 0.5f, gui.pixelInset.y + gui.pixelInset.height * 0.5f, 0);
	}
	
	public GUITexture scaleGui;
	private Transform scaleGuiTans;
	
	private GUITexture gui;
	private bool isEnterGUITexture;
	public bool lockButton;
		
	public Texture buttonNormalTexture;
	public Texture buttonPressTexture;
	
	public int type;
}

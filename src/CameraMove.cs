/*
 * Keeps the camera at a fixed x and z offset from a followed object, after clamping that object's
 * position to a border rectangle. Start takes the offset from the camera's initial local position
 * and places the camera relative to an object named StartPoint. After that, SetMount chooses what
 * Update tracks each frame. The camera's y position is never changed.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour 
{
	GameObject curMount;
	float offsetX;
	/// <summary>
	/// Start overwrites this with the camera's starting local z, so this initial value has no
	/// effect once Start runs.
	/// </summary>
	float offsetZ = -3.5f;
	public float cameraDownBorder = -5.0f;
	public float cameraUpBorder = 5.0f;
	public float cameraLeftBorder = -2.0f;
	public float cameraRightBorder = 2.0f;
	
	// Use this for initialization
	void Start ()
	{

		if(Global.sStepCountX%2 != 1 && Global.sStepCountY%2 == 1)
		{
		}
		
		offsetX = gameObject.transform.localPosition.x;
		offsetZ = gameObject.transform.localPosition.z;
		GameObject startPoint = GameObject.Find("StartPoint");
		if (startPoint)
		{
			// Whenever StartPoint exists, this placement is immediately replaced by the clamped
			// one below.
			gameObject.transform.position = new Vector3(startPoint.transform.position.x + offsetX, gameObject.transform.position.y, startPoint.transform.position.z + offsetZ);
		}
		if (startPoint)
		{
			if (Input.GetMouseButtonDown(0))
			{			
				Ray ray1 = Camera.main.ScreenPointToRay (new Vector3 (0, 0, 0));
				Ray ray2 = Camera.main.ScreenPointToRay (new Vector3 (Screen.width, 0, 0));
				Ray ray3 = Camera.main.ScreenPointToRay (new Vector3 (0, Screen.height, 0));
				Ray ray4 = Camera.main.ScreenPointToRay (new Vector3 (Screen.width, Screen.height, 0));
			}
			float valueZ = 0;
			float valueX = 0;
			// Clamps z to between cameraDownBorder and cameraUpBorder: with the defaults, a start
			// point at z 7 gives 5, and one at z -6 gives -5.
			if (startPoint.transform.position.z > cameraUpBorder)
			{
				valueZ = cameraUpBorder;
			}
			else
			if (startPoint.transform.position.z < cameraDownBorder)
			{
				valueZ = cameraDownBorder;
			}
			else
			{
				valueZ = startPoint.transform.position.z;
			}
					
			if (startPoint.transform.position.x < cameraLeftBorder)
			{
				valueX = cameraLeftBorder;
			}
			else
			if (startPoint.transform.position.x > cameraRightBorder)
			{
				 valueX = cameraRightBorder;
			}
			else
			{
				valueX = startPoint.transform.position.x;
			}
						
			// Offsets are added after clamping, so the camera itself can sit beyond the borders by
			// the offset amount.
			gameObject.transform.position = new Vector3(valueX + offsetX, gameObject.transform.position.y, valueZ + offsetZ);
		}
	}
	// Update is called once per frame
	void Update ()
	{
		if (!Global.isRun)
		{
			return;
		}
		// Nothing moves until SetMount supplies a target, and a null or destroyed mount leaves the
		// camera where it was.
		if (curMount)
		{
			gameObject.transform.position = new Vector3(curMount.transform.position.x + offsetX, gameObject.transform.position.y, curMount.transform.position.z + offsetZ);
		}
		if (curMount)
		{
			if (Input.GetMouseButtonDown(0))
			{			
				Ray ray1 = Camera.main.ScreenPointToRay (new Vector3 (0, 0, 0));
				Ray ray2 = Camera.main.ScreenPointToRay (new Vector3 (Screen.width, 0, 0));
				Ray ray3 = Camera.main.ScreenPointToRay (new Vector3 (0, Screen.height, 0));
				Ray ray4 = Camera.main.ScreenPointToRay (new Vector3 (Screen.width, Screen.height, 0));
			}
			float valueZ = 0;
			float valueX = 0;
			if (curMount.transform.position.z > cameraUpBorder)
			{
				valueZ = cameraUpBorder;
			}
			else
			if (curMount.transform.position.z < cameraDownBorder)
			{
				valueZ = cameraDownBorder;
			}
			else
			{
				valueZ = curMount.transform.position.z;
			}
					
			if (curMount.transform.position.x < cameraLeftBorder)
			{
				valueX = cameraLeftBorder;
			}
			else
			if (curMount.transform.position.x > cameraRightBorder)
			{
				 valueX = cameraRightBorder;
			}
			else
			{
				valueX = curMount.transform.position.x;
			}
						
			gameObject.transform.position = new Vector3(valueX + offsetX, gameObject.transform.position.y, valueZ + offsetZ);
		}
	}
	
	public void SetMount(GameObject mount)
	{
		curMount = mount;
	}
	
	void OnGUI()
	{
	}
}

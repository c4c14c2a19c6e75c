using UnityEngine;

/// <summary>
/// On "MapSceneNew" in the scene MapScene_Login; MapUI asks it to switch from the login camera to
/// the map camera.
/// </summary>
public class MapSceneUI : MonoBehaviour {
	public void ShotCutMapCamera() {
		GlobalUI.self.AttachCamera();
		GlobalUI.self.ShotCutCamera(2);
	}
}

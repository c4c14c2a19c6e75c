/*
 * Draws three text boxes on screen each GUI pass, describing the sample scene, its movement keys
 * and its trigger volume.
 */
using UnityEngine;

public class BasicCharacterControllerGUI : MonoBehaviour 
{	
	void OnGUI()
	{
		GUILayout.TextArea("This is a small Sample Scene, showing how you might seamlessly transition from a Dynamic Gameplay camera into a cutscene.");
		GUILayout.Space(10);
		GUILayout.TextArea("W, A, S and D : Move Character.");		
		GUILayout.TextArea("Move into the RED trigger volume to trigger the small sequence.");
	}
}

/*
 * Writes the chosen color to the scene's ambient light every frame, also in edit mode.
 */
using UnityEngine;

namespace JaltaVan
{
	[ExecuteInEditMode]
	public class AmbientLightAdjuster : MonoBehaviour 
	{
		public Color ambientLightColor = Color.red;
		
		void Update()
		{
			RenderSettings.ambientLight = ambientLightColor;
		}
	}
}

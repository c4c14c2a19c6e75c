/*
 * On Awake, activates the element of obj chosen by the static curWeather, which must already hold
 * a valid index.
 */
using UnityEngine;

public class SnowCamera : MonoBehaviour {

	public GameObject[] obj;
	public static int curWeather;
	void Awake(){
		obj [curWeather].SetActive (true);
	}
	


}

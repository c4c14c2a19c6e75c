/*
 * Lowers the assigned sequence's playback rate by one per second, only during the first five
 * seconds of updates.
 */
using UnityEngine;
using JaltaVan;

public class AlterPlaybackForASequence : MonoBehaviour 
{
	public USSequencer sequence;
	float runningTime = 0.0f;
	
	// Update is called once per frame
	void Update () 
	{
		runningTime += Time.deltaTime;
		
		if(!sequence || runningTime > 5.0f)
			return;
			
		sequence.PlaybackRate -= Time.deltaTime * 1.0f;
	}
}

/*
 * Plays the assigned sequence once after a delay in seconds, and exposes play and pause calls that
 * forward to it when one is set.
 */
using UnityEngine;

namespace JaltaVan
{
	public class AutoPlaySequence : MonoBehaviour 
	{
		public USSequencer sequence;
		public float delay = 1.0f;
		
		float currentTime = 0.0f;
		bool hasPlayed = false;
		
		// Use this for initialization
		void Start () 
		{
			if(!sequence)
			{
				Debug.LogError("You have added an AutoPlaySequence, however you haven't assigned it a sequence", this.gameObject);
				return;
			}
		}
		
		// Update is called once per frame
		void Update () 
		{
			if(hasPlayed)
				return;
			
			currentTime += Time.deltaTime;
			
			// Time keeps building while no sequence is assigned, so a sequence assigned after the
			// delay plays on the next update.
			if(currentTime >= delay && sequence)
			{
				sequence.Play();	
				hasPlayed = true;
			}
		}
		
		public void Pause()
		{
			if(sequence)
				sequence.Pause();	
		}
		
		public void Play()
		{
			if(sequence)
				sequence.Play();
		}
	}
}

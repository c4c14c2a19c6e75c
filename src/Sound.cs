/*
 * Plays background music clips from musicList through the attached AudioSource. The instance that
 * ran Start most recently is reachable as Sound.self.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sound : MonoBehaviour 
{
	public enum SOUND_MUSIC
	{
		SOUNDM_MEMU,                   // 主菜单
		SOUNDM_GAME,                   // 游戏界面
	}
	

	public static Sound self;
	public List<AudioClip> musicList = new List<AudioClip> ();
	private int currentMusicIndex = -1;
	// Use this for initialization
	void Start () 
	{
		self = this;
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	public void PlaySoundByIndex(int soundIndex, bool loopMode = true)
	{
		// An index past the end of the list changes nothing, but it is still recorded in
		// currentMusicIndex.
		if (soundIndex<musicList.Count) 
		{
			GetComponent<AudioSource>().clip = musicList[soundIndex];
			// Play and the loop setting are applied only when the source is not already playing.
			if (GetComponent<AudioSource>().isPlaying == false) 
			{
				GetComponent<AudioSource>().Play ();
				GetComponent<AudioSource>().loop = loopMode;
			}
		}
		currentMusicIndex = soundIndex; 	
	}

	public void StopSound()
	{
		if (GetComponent<AudioSource>().isPlaying == true) 
		{
			GetComponent<AudioSource>().Stop ();
		}
		currentMusicIndex = -1;
	}

	public void SoundAction()
	{
		// Muting works through volume, so the clip keeps playing, silent, at volume 0.
		if (Global.isMusic) 
		{
			GetComponent<AudioSource>().volume = 1;
		}
		else
		{
			GetComponent<AudioSource>().volume = 0;
		}
	}
}

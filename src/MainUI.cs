using UnityEngine;

// The main menu (GlobalUI.prefabMainUI): enter the map, the music and effect switches, more games and exit.
public class MainUI : MonoBehaviour {
	public GameObject musicOn;
	public GameObject effectOn;

	// Use this for initialization
	void Start () {
		Sound.self.StopSound();
		Sound.self.PlaySoundByIndex((int)Sound.SOUND_MUSIC.SOUNDM_MEMU);
		Sound.self.SoundAction();
		RefrushUI();
	}

	private void RefrushUI() {
		musicOn.SetActive(Global.isMusic);
		effectOn.SetActive(Global.isEffect);
	}

	private void EnterAction() {
		GlobalUI.self.ShowMapUI();
	}

	private void MusicAction() {
		Global.isMusic = !Global.isMusic;
		Sound.self.SoundAction();
		GameObject.Find("GlobalData").GetComponent<Global>().SaveData();
		RefrushUI();
	}

	private void EffectAction() {
		Global.isEffect = !Global.isEffect;
		GameObject.Find("GlobalData").GetComponent<Global>().SaveData();
		RefrushUI();
	}

	private void MoreGameAction() {
		MM.MoreGame("");
	}

	private void ExitAction() {
		MM.ExitAlert("");
	}
}

using UnityEngine;

/// <summary>
/// The sound settings: the players (aP[0] music, aP[1] effects), the music clips, the music
/// playing (-1 none), on/off, the volumes (0 to 100) and the number of volume steps.
/// </summary>
public class Data_Sound {
	public AudioSource[] aP = new AudioSource[2];
	public AudioClip[] bgm;
	public int bgmID = -1;
	public bool bgmOn = true;
	public int bgmVolume = 100;
	public bool seOn = true;
	public int seVolume = 100;
	public int volumeStep = 5;

	/// <summary>
	/// Takes the players from the object "GameData".
	/// </summary>
	public void load(){
		aP = GameObject.Find("GameData").GetComponents<AudioSource>();
	}
}

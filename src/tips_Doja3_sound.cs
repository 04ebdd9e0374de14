using UnityEngine;

/// <summary>
/// Plays, stops and sets the volume of a player (an AudioSource of Data_Sound.aP).
/// </summary>
public class tips_Doja3_sound {
	public void play(AudioSource p, bool on){
		if(on){
			p.Play();
		}
	}
	public void play(AudioSource p, AudioClip c, bool on){
		p.clip = c;
		play(p, on);
	}
	public void stop(AudioSource p){
		p.Stop();
	}
	/// <summary>
	/// v from 0 to 100.
	/// </summary>
	public void volume(AudioSource p, int v){
		p.volume = v / 100f;
	}
	/// <summary>
	/// step of steps.
	/// </summary>
	public void volume(AudioSource p, int step, int steps){
		p.volume = (float)step / steps;
	}
}

/*
 * Plays sound effects and gameplay music on two AudioSources, and each call first checks its saved
 * PlayerPrefs switch. All effects share playSource, so starting one replaces the clip it held.
 * Music uses gamePlaySource and the MUSIC key instead of SOUND.
 */
using UnityEngine;

public class sounds : MonoBehaviour {

	public AudioClip timeBonus;
	public AudioClip repairBonus;
	public AudioClip crash;
	public AudioClip gameover;
	public AudioClip gameplay;
	public AudioClip finishTimePuls;
	public AudioClip plastic;

	public AudioSource playSource;
	public AudioSource gamePlaySource;

	public void play_TimeBonus(bool play) {
		// When SOUND is 0 (the default is 1) the call does nothing at all, so passing false then
		// does not stop a clip that is already playing.
		if(PlayerPrefs.GetInt("SOUND",1)==1){
			playSource.clip = timeBonus;
			if(play)
				playSource.Play();
			else
				playSource.Stop();	
		}

	}
	public void play_Plastic(bool play) {
		if(PlayerPrefs.GetInt("SOUND",1)==1){
			playSource.clip = plastic;
			if(play)
				playSource.Play();
			else
				playSource.Stop();		
		}
	}

	
	public void play_repairBonus(bool play) {
		if(PlayerPrefs.GetInt("SOUND",1)==1){
			playSource.clip = repairBonus;
			if(play)
				playSource.Play();
			else
				playSource.Stop();	
		}
	}


	public void play_crash(bool play) {
		if(PlayerPrefs.GetInt("SOUND",1)==1){
			playSource.clip = crash;
			if(play)
				playSource.Play();
			else
				playSource.Stop();	
		}
	}
	
	public void play_gameover(bool play) {
		if(PlayerPrefs.GetInt("SOUND",1)==1){
			playSource.clip = gameover;
			if(play)
				playSource.Play();
			else
				playSource.Stop();	
		}
	}

	public void play_gameplay(bool play) {
		// This is gated on MUSIC rather than SOUND, so the two switches act independently.
		if(PlayerPrefs.GetInt("MUSIC",1)==1){
			gamePlaySource.clip = gameplay;
			if(play)
				gamePlaySource.Play();
			else
				gamePlaySource.Stop();	
		}
	}
	
	public void play_finishTimePuls(bool play) {
		if(PlayerPrefs.GetInt("SOUND",1)==1){
			playSource.clip = finishTimePuls;
			if(play)
				playSource.Play();
			else
				playSource.Stop();	
		}
	}
}

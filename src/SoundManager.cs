/*
 * Plays music and sound effects through two AudioSources and a serializable set of clips. Each
 * method returns quietly when its source or clip is missing. The Toggle methods mute the sources
 * rather than stopping them, so settings can silence output while playback continues.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : Singleton<SoundManager> {

	// Sound source
	public AudioSource audioMusic;
	public AudioSource audioSound;

	// Sound files
	public SoundFiles sounds;

	// Use this for initialization
	void Start () {
	}

	public void ToggleMusic(bool isOn)
	{
		if (audioMusic == null){
			return;
		}

		audioMusic.mute = !isOn;
	}

	public void ToggleSound(bool isOn)
	{
		if (audioSound == null){
			return;
		}

		audioSound.mute = !isOn;
	}

	public void PlayMusic(AudioClip musicClip, bool isLoop)
	{
		if (musicClip == null || audioMusic == null){
			return;
		}

		// A repeated request for the clip already playing with the same loop setting is ignored,
		// so the track does not restart.
		if (musicClip == audioMusic.clip && isLoop == audioMusic.loop && audioMusic.isPlaying){
			return; // this is the same
		}

		audioMusic.clip = musicClip;
		audioMusic.loop = isLoop;
		audioMusic.Play();
	}

	public void StopMusic()
	{
		if (audioMusic == null)
		{
			return;
		}

		audioMusic.loop = false;
		audioMusic.Stop();
	}

	public void PlaySound(AudioClip soundClip)
	{
		if (soundClip == null || audioSound == null)
		{
			return;
		}

		// PlayOneShot lets effects overlap on one source rather than cutting each other off.
		audioSound.PlayOneShot(soundClip, 1.0f);
	}

	public void PlayButtonClick()
	{
		if (sounds == null){
			return;
		}

		PlaySound(sounds.buttonClick);
	}

	public void PlayWinOrLoseGame(bool isControlWhite, bool isWhiteWin)
	{
		// Win
		if (isControlWhite == isWhiteWin)
		{
			PlaySound(sounds.win);
		}
		else
		{
			PlaySound(sounds.lose);
		}
	}

	[System.Serializable]
	public class SoundFiles
	{
		public AudioClip buttonClick;
		public AudioClip bgMusic;

		public AudioClip gameBegin;
		public AudioClip select;
		public AudioClip move;
		public AudioClip capture;
		public AudioClip check;
		public AudioClip draw;
		public AudioClip lose;
		public AudioClip win;

		public AudioClip getGold;

		public AudioClip error;
		public AudioClip illegal;
	}
}

/*
 * Plays game sound through two sources, one for loops and one-shots and one for single effects,
 * and fades both toward a user volume. Start mutes both, and Update then steps their volume by 0.1
 * per second, so going from 0 to 1 takes about ten seconds. Clips are found by the position of an
 * AudioFile in audioDictionary, which indexes the parallel audioLibrary list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AudioController : MonoBehaviour {

	public float userVolumeLevel;

	public AudioSource loopSource;
	public AudioSource randomSource;
	public List<AudioFile> audioDictionary = new List<AudioFile>();
	public List<AudioClip> audioLibrary = new List<AudioClip>();

	// Use this for initialization
	void Start () {
		loopSource.volume = 0;
		randomSource.volume = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if (userVolumeLevel != loopSource.volume) fadeVolume ();
		else if (userVolumeLevel != randomSource.volume) fadeVolume ();
	}

	public void playRandomSound()
	{
		// The integer Range excludes its upper bound, so this picks library entries 4 through 9.
		int index = Random.Range(4, 10);
		randomSource.clip = audioLibrary[index];
		randomSource.Play ();
	}


	public void playRandomSound(AudioFile file)
	{
		randomSource.volume = 0;
		randomSource.Stop ();
		// The file must be in audioDictionary; otherwise IndexOf gives -1 and the lookup throws.
		randomSource.clip = audioLibrary[audioDictionary.IndexOf(file)];
		randomSource.Play ();
		// Jumps straight to the user level instead of fading up from zero.
		randomSource.volume = userVolumeLevel;

	}

	public bool isRandomPlaying()
	{
		return randomSource.isPlaying;
	}

	public void stopRandom()
	{
		randomSource.Stop();
	}

	private void fadeVolume()
	{
		// The direction comes from the volume of the first AudioSource on this GameObject, and
		// both sources step together by the same amount.
		if (userVolumeLevel > GetComponent<AudioSource>().volume)
		{
			loopSource.volume = loopSource.volume + 0.1f*Time.deltaTime;
			randomSource.volume = randomSource.volume + 0.1f*Time.deltaTime;
		}

		if (userVolumeLevel < GetComponent<AudioSource>().volume)
		{
			loopSource.volume = loopSource.volume - 0.1f*Time.deltaTime;
			randomSource.volume = randomSource.volume - 0.1f*Time.deltaTime;
		}
	}

	private void fadeVolume(AudioSource source, float newVolumeLevel)
	{
		if (source.volume > newVolumeLevel) {
			source.volume = source.volume - 0.1f*Time.deltaTime;
		} else {
			source.volume = source.volume + 0.1f*Time.deltaTime;
		}
	}

	public void setUserVolume(float newUserVolumeLevel)
	{
		userVolumeLevel = newUserVolumeLevel;
	}
	public void play(AudioFile audioName)
	{
		loopSource.PlayOneShot (audioLibrary[audioDictionary.IndexOf(audioName)]);
	}
	
	public void playLoop(AudioFile audioName)
	{
		loopSource.clip = audioLibrary[audioDictionary.IndexOf(audioName)];
		loopSource.loop = true;
		loopSource.Play();
	}

	public void stopLoop()
	{
		// Only the loop flag is cleared, so the current clip plays to its end before stopping.
		loopSource.loop = false;
	}
}

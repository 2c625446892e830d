/*
 * Plays looping background music through an AudioSource it creates on its own object, starting at
 * volume 0. Each play method stops the source, swaps the clip and calls resumeMusic. resumeMusic
 * plays only when PlayerInfo reports music on, and then enables a fade-in that Update carries out.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
	private const float musicVolume = 1f;
	
	public AudioClip musicMenuClip;	
	public AudioClip[] musicInGameClip;
	
	private AudioSource soundSource;
	
	private bool mustFadeMusic;
	
	private void Awake ()
	{	
		soundSource = gameObject.AddComponent<AudioSource>();
		soundSource.loop = true;
		soundSource.playOnAwake = false;
		
		mustFadeMusic = false;
		soundSource.volume = 0;
		
		soundSource.rolloffMode = AudioRolloffMode.Logarithmic;
	}
	
	// Use this for initialization
	void Start () {
		soundSource.clip = musicMenuClip;
		resumeMusic();
	}
	
	// Update is called once per frame
	void Update () {
		// mustFadeMusic is never cleared after Awake, so volume only rises: from 0 it reaches 1
		// after about 100 frames.
		if (mustFadeMusic)
			if (soundSource.volume < 1f)
				soundSource.volume += 0.01f;
	}

	void OnDestroy() {
		soundSource.Stop ();
		Destroy (soundSource.gameObject);
	}
		
	
	public void playIngameMusic() 
	{
		soundSource.Stop ();
		// Only element 0 of musicInGameClip is used, and an empty array throws here.
		soundSource.clip = musicInGameClip[0];
		resumeMusic ();
	}
	
	public void playMenuMusic() 
	{
		soundSource.Stop ();
		soundSource.clip = musicMenuClip;
		resumeMusic ();
	}
	
	public void playInterMusic() 
	{
		soundSource.Stop ();
		soundSource.clip = musicMenuClip;
		resumeMusic ();
	}
	
	public void pauseMusic() 
	{
		soundSource.Pause ();
	}
	
	public void resumeMusic()
	{
		// With music off, the new clip is assigned but not played.
		if (PlayerInfo.Instance.isMusicOn())
		{
			soundSource.Play ();
			mustFadeMusic = true;
		}
	}
	
	public void stopMusic()
	{
		soundSource.Stop ();
	}
}

using UnityEngine;

/// <summary>
/// The options screen: its toggle buttons show and change the music, sound and recolor settings.
/// </summary>
public class OptionsScene : MonoBehaviour
{
	public Button musicButton;
	public Button soundButton;
	public Button recolorButton;

	void Start()
	{
		musicButton.setActive(PlayerInfo.Instance.isMusicOn());
		soundButton.setActive(PlayerInfo.Instance.isSoundOn());
		recolorButton.setActive(PlayerInfo.Instance.isRecolorOn());
	}

	// A tap flips a toggle button; the change is applied here.
	void Update()
	{
		if (musicButton.isActivated() != PlayerInfo.Instance.isMusicOn())
		{
			PlayerInfo.Instance.setMusicOn(musicButton.isActivated());
			MusicManager lMusic = Camera.main.GetComponent<TuesdayCamera>().musicManager;
			if (musicButton.isActivated())
			{
				lMusic.resumeMusic();
			}
			else
			{
				lMusic.pauseMusic();
			}
		}
		if (soundButton.isActivated() != PlayerInfo.Instance.isSoundOn())
		{
			PlayerInfo.Instance.setSoundOn(soundButton.isActivated());
			PlayerInfo.Instance.mustDisableSound();
		}
		if (recolorButton.isActivated() != PlayerInfo.Instance.isRecolorOn())
		{
			PlayerInfo.Instance.setRecolorOn(recolorButton.isActivated());
		}
	}
}

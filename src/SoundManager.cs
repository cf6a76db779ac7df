/*
 * Keeps a single sound manager across scenes and plays clips on separate AudioSources. It
 * randomizes pitch for effects and raises the pitch on quick successive matches. Mute states come
 * from PlayerPrefs on Awake.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public AudioSource efxSource;
	public AudioSource efxSource2;
	public AudioSource musicSource;
	public AudioSource matchSoundSource;
	public AudioSource bonusSoundSource;
	public static SoundManager instance = null;

	public float lastMatchTime;
	public float currentMatchTime;

	public float lowPitchRange = .9f;
	public float highPitchRange = 1.1f;
	public float lastPitch = 0.9f;
	public float pitchIncrease = 0.05f;


	private void Awake()
	{
		// The first instance is kept and later duplicates are destroyed.
		if (instance == null)
		{
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);
		GetPlayerSettings();
	}


	public void PlaySingle (AudioClip clip)
	{
		
		efxSource.clip = clip;
		efxSource.Play ();
	}

	public void PlaySecondaryFX(AudioClip clip)
    {
		efxSource2.clip = clip;
		efxSource2.Play();
	}

	public void PlayBonusSound(AudioClip clip)
    {
		bonusSoundSource.clip = clip;
		bonusSoundSource.Play();
	}

	/// <summary>
	/// The random pitch stays on efxSource, so a later PlaySingle plays at whatever pitch this call
	/// last set.
	/// </summary>
	public void PlayRandomized(AudioClip clip)
	{
		float randomPitch = UnityEngine.Random.Range(lowPitchRange, highPitchRange);

		efxSource.pitch = randomPitch;
		efxSource.clip = clip;
		efxSource.Play();
	}


	public void PlayMatchSound(AudioClip clip)
    {
		lastMatchTime = currentMatchTime;
		currentMatchTime = Time.time;

		// Matches more than 2 seconds apart get a fresh pitch between 0.9 and 1.1. Closer matches
		// each add 0.05, e.g. 1.00, then 1.05, then 1.10. A pitch past 2.0 wraps to 1.0.
		if (currentMatchTime - lastMatchTime > 2f)
        {

			float randomPitch = UnityEngine.Random.Range(lowPitchRange, highPitchRange);

			matchSoundSource.pitch = randomPitch;
			lastPitch = randomPitch;
			matchSoundSource.clip = clip;
			matchSoundSource.Play();
			
        }
        else
        {
			
			
			float newPitch = lastPitch + pitchIncrease;

			if (newPitch > 2f)
            {
				newPitch = 1f;
            }
			matchSoundSource.pitch = newPitch;
			lastPitch = newPitch;
			matchSoundSource.clip = clip;
			matchSoundSource.Play();
		}
		
	}

	/// <summary>
	/// Missing keys are written as 1 (on) and the sources keep their mute setting from the scene; 0
	/// mutes and any other value unmutes.
	/// </summary>
	public void GetPlayerSettings()
    {
		if (PlayerPrefs.HasKey("SoundFXOn") == false)
        {
			PlayerPrefs.SetInt("SoundFXOn", 1);
			PlayerPrefs.Save();
        }
        else
        {
            if (PlayerPrefs.GetInt("SoundFXOn") == 0)
            {
				efxSource.mute = true;
				efxSource2.mute = true;
				matchSoundSource.mute = true;
				bonusSoundSource.mute = true;
            }
            else
            {
				efxSource.mute = false;
				efxSource2.mute = false;
				matchSoundSource.mute = false;
				bonusSoundSource.mute = false;
			}
		}
		
		if (PlayerPrefs.HasKey("MusicOn") == false) {
			PlayerPrefs.SetInt("MusicOn", 1);
			PlayerPrefs.Save();
		}
		else
        {
            if (PlayerPrefs.GetInt("MusicOn") == 0)
            {
				musicSource.mute = true;
            }
            else
            {
				musicSource.mute = false;
			}
		}

		
	}

}

/*
 * Plays one sound effect at a time through a single AudioSource on a "SoundEffect" object that
 * persists across scenes. The static Play finds or creates that object, stops whatever is playing,
 * and starts a coroutine for the requested sound. Each coroutine loads its clip from
 * Resources/Audio, resets the source's settings, and plays it unless isMute is set. isMute is read
 * from the "SoundOn" preference.
 */
using UnityEngine;

public enum Sound {click, badselection, foundword, failedgame, wongame, carscreech}

public class SoundEffect : MonoBehaviour {
	
	public static bool isMute = false;
	
	private static float timeOfSound = 0;

	private static SoundEffect instance;
	public  AudioSource _audio;
	
	/// <summary>
	/// Searches the scene by name on every access. When no object is found, it instantiates the
	/// prefab and names it "SoundEffect" so later Find calls locate it. It also keeps the object
	/// through scene loads.
	/// </summary>
	static public SoundEffect Instance{
		get{	
			GameObject objSoundEffect = GameObject.Find("SoundEffect");
			if(objSoundEffect == null){
				isMute = (PlayerPrefs.GetInt("SoundOn",0) == 1);
				objSoundEffect = (GameObject)MonoBehaviour.Instantiate(Resources.Load("SoundEffect"));
				objSoundEffect.name = "SoundEffect";
				objSoundEffect.transform.localPosition = new Vector3(0,0,0);
				instance = objSoundEffect.GetComponent<SoundEffect>();
				instance._audio = objSoundEffect.GetComponent<AudioSource>();
				MonoBehaviour.DontDestroyOnLoad(instance.gameObject);
			}
			
			return instance;
		}
	}
	
	void Awake()
	{
		isMute = (PlayerPrefs.GetInt("SoundOn",0) == 1);
	}

	// Update is called once per frame
	private void Update () {
		
	}

	static public float Play(Sound soundName){
		if(Instance != null && Instance._audio)
		{
			// Stopping first makes the new clip replace the current one, since the single source
			// plays only one clip.
			Instance._audio.Stop();
		}
		
		switch(soundName)
		{
			case Sound.click:
			Instance.StartCoroutine(Instance.Click());
			break;
			
			case Sound.badselection:
			Instance.StartCoroutine(Instance.BadSelection());
			break;
			
			case Sound.foundword:
			Instance.StartCoroutine(Instance.FoundWord());
			break;
			
			case Sound.failedgame:
			Instance.StartCoroutine(Instance.FailedGame());
			break;

			case Sound.wongame:
			Instance.StartCoroutine(Instance.WonGame());
			break;

			case Sound.carscreech:
			Instance.StartCoroutine(Instance.CarScreech());
			break;

		}
		
		return timeOfSound;
	}


	static public void Stop()
	{
		if(Instance != null && Instance._audio)
		{
			Instance._audio.Stop();	
		}
	}


	/// <summary>
	/// Called before every play because Click lowers the volume to 0.5. Without this reset, a click
	/// would leave the next sound at half volume.
	/// </summary>
	public void setAudioDefaults(){
		_audio.loop = false;
		_audio.volume = 1;
		_audio.bypassEffects = false;
		// When set, the AudioListener's global volume does not scale these effects.
		_audio.ignoreListenerVolume = true;
		_audio.dopplerLevel = 0;
		_audio.rolloffMode = AudioRolloffMode.Linear;
		_audio.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
	}
	
	private System.Collections.IEnumerator Click()
	{
		_audio.clip = (AudioClip)Resources.Load("Audio/click");

		setAudioDefaults();
		// Set after setAudioDefaults, which would otherwise put it back to 1.
		_audio.volume = 0.5f;
		
		if( isMute == false ){
			_audio.Play();	
		}
		
		yield return new WaitForSeconds(timeOfSound);
	}

	private System.Collections.IEnumerator BadSelection()
	{
		_audio.clip = (AudioClip)Resources.Load("Audio/badselection");

		setAudioDefaults();
		if(isMute == false)
		{
			_audio.Play();	
		}
		
		yield return new WaitForSeconds(timeOfSound);
	}
	
	private System.Collections.IEnumerator FoundWord()
	{
		_audio.clip = (AudioClip)Resources.Load("Audio/foundword");

		setAudioDefaults();
		if(isMute == false)
		{
			_audio.Play();	
		}
		
		yield return new WaitForSeconds(timeOfSound);
	}
	
	private System.Collections.IEnumerator FailedGame()
	{
		_audio.clip = (AudioClip)Resources.Load("Audio/failedgame");

		setAudioDefaults();
		if(isMute == false)
		{
			_audio.Play();	
		}
		
		yield return new WaitForSeconds(timeOfSound);
	}

	private System.Collections.IEnumerator WonGame()
	{
		_audio.clip = (AudioClip)Resources.Load("Audio/wongame");

		setAudioDefaults();
		if(isMute == false)
		{
			_audio.Play();	
		}
		
		yield return new WaitForSeconds(timeOfSound);
	}

	private System.Collections.IEnumerator CarScreech()
	{
		_audio.clip = (AudioClip)Resources.Load("Audio/carscreech");

		setAudioDefaults();
		if(isMute == false)
		{
			_audio.Play();	
		}
		
		yield return new WaitForSeconds(timeOfSound);
	}
}

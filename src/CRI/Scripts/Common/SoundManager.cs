using UnityEngine;
using System.Collections;
using System.Collections.Generic;



/**
 * @brief Manager sound of the game
 */

public class SoundManager : MonoBehaviour
{
	Transform mainCamTransfom;
	
	private float volume = 1.0f;
		
	private bool _isUseBGM;
	private bool _isUseSE;
	
	private Dictionary<string, AudioClip> audioClips;
	private Dictionary<string, AudioClip> audioBGMs;
	
	private string _currentBMG = string.Empty;
	public string CurrentBMG { get { return _currentBMG; } }

	// Singleton Pattern:
	static SoundManager _instance;
	
	public static SoundManager Instance { get { return _instance; } }

	void Awake()
	{
		_instance = this;
		//create the main camera if it's not present
		
		if (Camera.main != null) {
			mainCamTransfom = Camera.main.transform;
		} else {
			Camera sceneCam = FindObjectOfType(typeof(Camera)) as Camera;
			if (sceneCam == null) {
				return;
			} else {
				sceneCam.tag = "MainCamera";
				sceneCam.gameObject.AddComponent<AudioListener>();
				mainCamTransfom = sceneCam.transform;
			}
		}
		
		audioClips = new Dictionary<string, AudioClip>();
		audioBGMs = new Dictionary<string, AudioClip>();
		
		UpdateSetting();
		audioClips.Add("se_shipping_coin1", Resources.Load("Sound/SE/se_shipping_coin1") as AudioClip);
	}

	#region ver2.3
	public bool IsUseBGM {
		get {
			return _isUseBGM;
		}
	}
	
	public bool IsUseSE {
		get {
			return _isUseSE;
		}
	}
	#endregion
	
	public void UpdateSetting()
	{
		string str = PlayerPrefs.GetString("_isUseBGM");
		_isUseBGM = str == "True" || str == string.Empty ? true : false;

		str = PlayerPrefs.GetString("_isUseSE");
		_isUseSE = str == "True" || str == string.Empty ? true : false;
	}

	/// <summary>
	/// Play sound for the game (SE)
	/// </summary>
	public void SE(string name)
	{
		if (_isUseSE) {
			if (!audioClips.ContainsKey(name)) {
				audioClips.Add(name, Resources.Load("Sound/SE/" + name) as AudioClip);
			}
			AudioManager.Play(audioClips[name], mainCamTransfom, volume);
		}
	}

	/// <summary>
	/// Cache SE sound
	/// </summary>
	public void CacheSE(string name)
	{
		if (!audioClips.ContainsKey(name)) {
			audioClips.Add(name, Resources.Load("Sound/SE/" + name) as AudioClip);
		}
	}

	/// <summary>
	/// Plays the BGM.
	/// </summary>
	/// <param name="name">Name.</param>
	public void BGM(string name)
	{
		BGM(name, false);
	}
	
	/// <summary>
	/// Plays the BGM.
	/// </summary>
	/// <param name="name">Name.</param>
	/// <param name="isReset">If set to <c>true</c> is reset.</param>
	public void BGM(string name, bool isReset)
	{
		if (isReset) {
			PlayBGM(name);
		} else {
			if (name != _currentBMG) {
				PlayBGM(name);
			} else {
				if (_isPausingBGM) {
					ResumeBGM();
				}
			}
		}
		
	}
	
	void PlayBGM(string name)
	{
		_currentBMG = name;

		if (_isUseBGM) {
			if (!audioBGMs.ContainsKey(name)) {
				audioBGMs.Add(name, Resources.Load("Sound/BGM/" + name) as AudioClip);
			}
			AudioManager.PlayBGM(audioBGMs[name], volume);
			_isPausingBGM = false;
		}
	}
	
	bool _isPausingBGM = false;
	/// <summary>
	/// Pauses the BGM.
	/// </summary>
	public void PauseBGM()
	{
		AudioManager.PauseBGM();
		_isPausingBGM = true;
	}
	
	/// <summary>
	/// Resumes the BGM.
	/// </summary>
	public void ResumeBGM()
	{
		if (_isUseBGM) {
			if (!AudioManager.ResumeBGM()) {
				PlayBGM(_currentBMG);
			}
			_isPausingBGM = false;
		}
	}

	/// <summary>
	/// Stops the BGM.
	/// </summary>
	public void StopBGM()
	{
		AudioManager.StopBGM();
	}
	
	/// <summary>
	/// Sets the use BGM.
	/// </summary>
	/// <param name="isPlay">If set to <c>true</c> is play.</param>
	public void SetUseBGM(bool isPlay)
	{
		PlayerPrefs.SetString("_isUseBGM", isPlay.ToString());
		_isUseBGM = isPlay;
		if (isPlay) {
			if (!_isPausingBGM) {
				StartCoroutine("PlayDelayBGM");
			}
		} else {
			StopBGM();
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Plays the mix BGM.
	/// </summary>
	/// <param name="name">Name.</param>
	/// <param name="volume">Volume.</param>
	public void PlayMixBGM(string name, float volume)
	{
		if (_isUseBGM) {
			if (!audioBGMs.ContainsKey(name)) {
				audioBGMs.Add(name, Resources.Load("Sound/BGM/" + name) as AudioClip);
			}
			AudioManager.PlayMixBGM(audioBGMs[name], volume);
		}
	}
	
	/// <summary>
	/// Changes the volume BGM.
	/// </summary>
	/// <param name="name">Name.</param>
	/// <param name="volume">Volume.</param>
	public void ChangeVolumeBGM(string name, float volume)
	{
		AudioManager.ChangeVolumeBGM(name, volume);
	}

	/// <summary>
	/// Stops the BGM.
	/// </summary>
	/// <param name="name">Name.</param>
	public void StopBGM(string name)
	{
		AudioManager.StopBGM(name);
	}

	IEnumerator PlayDelayBGM()
	{
		yield return null;
		PlayBGM(_currentBMG);
	}

	/// <summary>
	/// Sets the use SE.
	/// </summary>
	/// <param name="isPlay">If set to <c>true</c> is play.</param>
	public void SetUseSE(bool isPlay)
	{
		_isUseSE = isPlay;
		PlayerPrefs.SetString("_isUseSE", isPlay.ToString());
		PlayerPrefs.Save();
	}

	//3.5 -add SE when ganagain, but slow when too much
	float _lastTimeForCoin = 0;
	int _coinCountForEffect = 0;
	/// <summary>
	/// SE when ganagain >= 80 coins
	/// </summary>
	public void PlayEffectCoin(string soundName, bool getAllMode)
	{
		if (_isUseSE) {
			if (Time.time - _lastTimeForCoin > 0.5f) {
				_coinCountForEffect = 0;
				nSoundAtTime = 0;
			}
			StartCoroutine(PlaySoundEffect(soundName, getAllMode));
		}
	}
	
	int MAX_SOUND_AT_TIME = 10;
	float MIN_DELAY = 0.005f;
	int nSoundAtTime = 0;
	IEnumerator PlaySoundEffect(string soundName, bool getAllMode)
	{
		if (!audioClips.ContainsKey(soundName)) {
			audioClips.Add(soundName, Resources.Load("Sound/SE/" + soundName) as AudioClip);
		}
		float currentPitch;

		if (getAllMode) {
			currentPitch = 1.0f + _coinCountForEffect * 0.0003f;
		} else {
			currentPitch = 1.0f + _coinCountForEffect * 0.045f;
		}
		
		if (currentPitch > 1.7f) {
			currentPitch = 1.7f;
		}

		if (nSoundAtTime <= MAX_SOUND_AT_TIME) 
		{
			if (Time.time - _lastTimeForCoin >= MIN_DELAY) {
				_lastTimeForCoin = Time.time;
				_coinCountForEffect ++;
				nSoundAtTime++;
				AudioManager.Play(audioClips[soundName], mainCamTransfom, volume, currentPitch);
				yield return new WaitForSeconds(0.1f);
				nSoundAtTime--;
			}
		} else {
			yield return null;
		}
	}

	public void SE(string name, int times)
	{
		if (_isUseSE) {
			if (!audioClips.ContainsKey(name)) {
				audioClips.Add(name, Resources.Load("Sound/SE/" + name) as AudioClip);
			}
			StartCoroutine(LoopSE(audioClips[name], times));
		}
	}

	IEnumerator LoopSE(AudioClip audio, int times)
	{
		float length = audio.length;
		do {				
			AudioManager.Play(audio, mainCamTransfom, volume);
			yield return new WaitForSeconds(length);
		} while (--times > 0);
		yield return null;
	}
}

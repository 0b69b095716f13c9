/*
 * Plays sound effects and background music through AudioSource components added to the main
 * camera. The sources are kept in two static dictionaries keyed by clip name, so each clip reuses
 * one source. Effects play as one-shots. Music loops: PlayBGM keeps a single current track that
 * StopBGM, PauseBGM and ResumeBGM act on, while PlayMixBGM layers tracks without changing the
 * current one.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : Object {
		// If you have problems with supporting 100 simultanious sounds then adjust this value. But remember that audiosources are ressource heavy
		private const int MAX_SUPPORT_SE = 100;
		/// <summary>
		/// MAX_SUPPORT_SE is only the dictionary's starting capacity; more clip names still fit.
		/// </summary>
		private static Dictionary<string, AudioSource> _audioSounds = new Dictionary<string, AudioSource> (MAX_SUPPORT_SE);

	/************************************
		BGM
	************************************/
		private static string _currentBGM = string.Empty;
		private static Dictionary<string, AudioSource> _audioMusics = new Dictionary<string, AudioSource>();
	
	/************************************
		  SE
	************************************/		
	public static void Play(AudioClip clip, Transform emitter) {
		Play(clip, emitter, 1.0f, 1.0f);
	}
	
	public static void Play(AudioClip clip, Transform emitter, float volume) {
		Play (clip, emitter, volume, 1.0f);
	}

		public static void Play(AudioClip clip, Transform emitter, float volume, float pitch) {
			// A source destroyed along with its camera compares equal to null, so a new one is
			// added to the current main camera.
			if (!_audioSounds.ContainsKey (clip.name) || _audioSounds [clip.name] == null) {
				_audioSounds [clip.name] = Camera.main.gameObject.AddComponent<AudioSource>();
			}
			// Volume and pitch are set on the clip's shared source, so overlapping plays of one
			// clip share them.
			_audioSounds [clip.name].volume = volume;
			_audioSounds [clip.name].pitch = pitch;
			_audioSounds [clip.name].PlayOneShot (clip);
		}
	
	/************************************
		  BGM
	************************************/
	public static void PlayBGM(AudioClip clip, float volume = 1.0f) {
		if (_audioMusics == null || clip == null)
			return;

		if (!_audioMusics.ContainsKey (clip.name) || _audioMusics [clip.name] == null) {
			if (Camera.main != null && Camera.main.gameObject != null) {
				_audioMusics [clip.name] = Camera.main.gameObject.AddComponent<AudioSource>();
			} else {
				return;
			}
		}
	
		// Only the previous current track is stopped; layers started by PlayMixBGM keep playing.
		if (_currentBGM != string.Empty && _audioMusics[_currentBGM] != null) {
			_audioMusics[_currentBGM].Stop();
		}
	
		_currentBGM = clip.name;
		_audioMusics[_currentBGM].clip = clip;
		_audioMusics[_currentBGM].volume = volume;
		_audioMusics[_currentBGM].loop = true;
		_audioMusics[_currentBGM].Play();
	}
	
	public static void PlayMixBGM(AudioClip clip, float volume = 0.5f) {
		string name = clip.name;
		
		if (!_audioMusics.ContainsKey(name)) {
			_audioMusics.Add(name, Camera.main.gameObject.AddComponent<AudioSource>());
		}
		
		AudioSource source = _audioMusics [name];
		
		// A track already playing only changes volume, so repeat calls don't restart it.
		if (source.isPlaying) {
			source.volume = volume;
		} else {
			source.clip = clip;
			source.volume = volume;
			source.loop = true;
			source.Play();
		}
	}
	
	public static void ChangeVolumeBGM(string name, float volume) {
		if (_audioMusics.ContainsKey (name)){
			_audioMusics[name].volume = volume;
		}
	}
	
	public static void StopBGM() {
		// _currentBGM is kept after stopping, so ResumeBGM can play the track again.
		StopBGM(_currentBGM);
	}

	public static void StopBGM(string name) {
		if (name != string.Empty && _audioMusics.ContainsKey(name) && _audioMusics[name].isPlaying) {
			_audioMusics[name].Stop();
		}
	}
	
	public static void StopAllBGM() {
		foreach (AudioSource source in _audioMusics.Values) {
			if (source.isPlaying){
				source.Stop ();
			}
		}
	}
	
	public static void PauseBGM() {
		if (_currentBGM != string.Empty && _audioMusics[_currentBGM].isPlaying) {
			_audioMusics[_currentBGM].Pause();
		}
	}
	
	/// <summary>
	/// Returns true whenever a current track has been set, whether or not it was paused.
	/// </summary>
	public static bool ResumeBGM() {
		if (_currentBGM != string.Empty) {
			if (!_audioMusics[_currentBGM].isPlaying) {
				_audioMusics[_currentBGM].Play();
			}
			return true;
		}
		
		return false;
	}
}

/*
 * Central audio service kept alive across scene loads: one AudioSource plays looping background
 * music loaded from Resources by path, another plays short effects, and temporary GameObjects
 * carry one-shot and looping effects. Music changes go through named coroutines that fade the
 * volume up to 0.6 or down to zero, and TranslateMusic chains a fade-out into PlayNextMusic
 * through the OnMusicDownEnd delegate. The isPlayMusic and isPlaySound flags gate most playback,
 * and SwitchMusic and the ad pause/resume pair toggle music with fades timed in real time. Looping
 * effects are tracked in loopClips so they can be paused, resumed or destroyed together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : MarsSingelton<AudioManager>
{
		public delegate void MusicDelegate ();
		
		public AudioSource musicSource;
		public AudioSource sfxSource;
		public MusicDelegate OnMusicDownEnd;
		
		/// <summary>
		/// Bounds for the random pitch in PlayPitchedSfx and PlayRandomSfx; the float Random.Range
		/// includes both ends, so pitch falls between 0.95 and 1.05.
		/// </summary>
		public float lowPitchRange = .95f;
		public float highPitchRange = 1.05f;
		
		private bool canSwitchOnAd = false;		//When ad,can be user to switch music.
		private bool isTranslateMusic = false;	//Switch music, if the music had been changing, used to stop other music coroutine
		private bool isPlayMusic = true;
		private bool isPlaySound = true;
		
		/// <summary>
		/// Path queued by TranslateMusic and loaded by PlayNextMusic once the fade-out finishes.
		/// </summary>
		private string nextMusicPath;
		/// <summary>
		/// Path of the track last requested; PlayMusic and TranslateMusic compare against it to
		/// skip a repeat request, and StopMusic clears it.
		/// </summary>
		private string currentMusicPath;
		
		List<LoopClip> loopClips = new List<LoopClip>();
	
		void Awake ()
		{
				DontDestroyOnLoad (gameObject);
				isTranslateMusic = false;
		}

		public void InitAudioSetting ()
		{
				isPlayMusic = true;
				isPlaySound = true;
		}

		#region setMusic&Sfx
		public void MakeMusic (bool _isOpen)
		{
				this.isPlayMusic = _isOpen;
		}
	
		public bool GetIsMusicOn ()
		{
				return isPlayMusic;
		}
	
		public void MakeSoundEffect (bool _isOpen)
		{
				isPlaySound = _isOpen;
		}
	
		public bool GetIsSoundEffectOn ()
		{
				return isPlaySound;
		}
		#endregion
	
		#region playMusic
		public void PlaySingleSfx (AudioClip clip)
		{
				sfxSource.clip = clip;
				// Pitch goes back to 1 because the pitched and random variants leave a random
				// pitch on the shared sfxSource.
				sfxSource.pitch = 1;
				PlaySfx ();
		}

		public void PlayPitchedSfx (AudioClip clip)
		{
				sfxSource.clip = clip;
				sfxSource.pitch = Random.Range (lowPitchRange, highPitchRange);
				PlaySfx ();
		}

		public void PlayRandomSfx (params AudioClip[] clips)
		{
				// Integer Random.Range excludes the upper bound, so three clips give index 0, 1 or
				// 2.
				int randomIndex = Random.Range (0, clips.Length);
				sfxSource.clip = clips [randomIndex];
				sfxSource.pitch = Random.Range (lowPitchRange, highPitchRange);
				PlaySfx ();
		}
	
		public void PlayMusic (string musicPath)
		{
				// An empty current path lets any request through; a matching path returns early so
				// the same track is not restarted.
				if (string.IsNullOrEmpty (currentMusicPath)) {
						currentMusicPath = musicPath;
				}  else if (currentMusicPath.Equals (musicPath)) {
						return;
				}

				currentMusicPath = musicPath;
	
				// The fades are started by name, so StopCoroutine with the same string can cancel
				// them; stopping the fade-out keeps it from stopping the new track or firing
				// OnMusicDownEnd.
				StopCoroutine ("MakeMusicDown");
				AudioClip clip = LoadMusic (musicPath);
				musicSource.clip = clip;
				musicSource.loop = true;
				// The source starts silent for MakeMusicUp to raise; the clip is assigned even
				// when music is off, so ResumeMusic can later play it.
				musicSource.volume = 0;
				PlayMusic ();
				StartCoroutine ("MakeMusicUp");
		}

		public void StopMusic ()
		{
				// Clearing the path lets a later PlayMusic of the same track start again.
				currentMusicPath = string.Empty;
				StartCoroutine ("MakeMusicDown");
		}
	
		/// <summary>
		/// Fades the current track out, then PlayNextMusic loads nextMusicPath. A second call
		/// mid-change to another path cancels both fades and the queued callback, so only the latest
		/// path plays.
		/// </summary>
		public void TranslateMusic (string musicPath)
		{
				if (isTranslateMusic) {			// just for situation every fast, and gama map music is not 75s
						// The same destination already queued behind a running fade-out needs
						// nothing more.
						if (OnMusicDownEnd != null && string.Equals (nextMusicPath, musicPath)) {
								return;
						}
						// A different destination drops the pending callback and both fades, so
						// they cannot act on the new track.
						OnMusicDownEnd = null;
						StopCoroutine ("MakeMusicDown");
						StopCoroutine ("MakeMusicUp");
				}

				isTranslateMusic = true;
				nextMusicPath = musicPath;

				// Asking for the track already current returns here with isTranslateMusic left set
				// and no fade started.
				if (!string.IsNullOrEmpty (currentMusicPath) && currentMusicPath.Equals (nextMusicPath)) {
						return;
				}

				currentMusicPath = nextMusicPath;
				OnMusicDownEnd = null;
				// MakeMusicDown invokes PlayNextMusic when the volume reaches zero and then clears
				// the delegate.
				OnMusicDownEnd += PlayNextMusic;
				StartCoroutine ("MakeMusicDown");
		}

		private void PlayNextMusic ()
		{
				// Clearing the flag makes the next TranslateMusic start a fresh change instead of
				// cancelling one.
				isTranslateMusic = false;
				AudioClip clip = LoadMusic (nextMusicPath);
				musicSource.clip = clip;
				musicSource.loop = true;
				musicSource.volume = 0;
				PlayMusic ();
				StartCoroutine ("MakeMusicUp");
		}
	
		IEnumerator MakeMusicUp ()
		{
				// Volume rises 2 per second of scaled time, so from 0 it reaches 0.6 in about 0.3
				// seconds; the assignment after the loop trims any overshoot.
				while (musicSource.volume < 0.6f) {
						musicSource.volume += 2f * Time.deltaTime;
						yield return null;
				}
		
				musicSource.volume = 0.6f;
		}
	
		IEnumerator MakeMusicDown ()
		{
				// Falls 4 per second of scaled time, so 0.6 reaches zero in about 0.15 seconds.
				while (musicSource.volume > 0) {
						musicSource.volume -= 4f * Time.deltaTime;
						yield return null;
				}
		
				musicSource.Stop ();
		
				if (OnMusicDownEnd != null) {
						OnMusicDownEnd ();
				}

				OnMusicDownEnd = null;
		}
	
		public AudioClip LoadMusic (string _path)
		{
				AudioClip _sfx = (AudioClip)Resources.Load (_path, typeof(AudioClip));
				return _sfx;
		}
		#endregion
	
		#region ObjSfx
		public GameObject PlayObjSfx (AudioClip _sfx)
		{
				GameObject _go = null;
				// Null is returned when effects are off; otherwise the object destroys itself
				// after the clip's length.
				if (isPlaySound) {
						_go = new GameObject ("audiosource " + _sfx.name);
						AudioSource _source = _go.AddComponent ("AudioSource") as AudioSource;
						_source.clip = _sfx;
						_source.loop = false;
						_source.Play ();
						GameObject.Destroy (_go, _sfx.length);
				}
				return _go;
		}
	
		/// <summary>
		/// Unlike the other overloads, this one plays without checking isPlaySound.
		/// </summary>
		public void PlayObjSfx (AudioClip _sfx, float _volume)
		{
				GameObject _go = new GameObject ("sudiosource " + _sfx.name);
				AudioSource _source = _go.AddComponent ("AudioSource") as AudioSource;
				_source.clip = _sfx;
				_source.volume = _volume;
				_source.loop = false;
				_source.Play ();
				GameObject.Destroy (_go, _sfx.length);
		}
	
		public void PlayObjSfx (AudioClip _sfx, float _delay, bool _ignoreTimeScale)
		{
				if (isPlaySound) {
						StartCoroutine (StartPlayObjSfx (_sfx, _delay, _ignoreTimeScale));
				}
		}
	
		public LoopClip PlayLoopSfx (AudioClip _sfx)
		{
				if (isPlaySound) {
						// The caller keeps the returned LoopClip to stop it later with
						// RemoveLoopClip; null comes back when effects are off.
						LoopClip _loopclip = new LoopClip ();
						_loopclip.clipGO = new GameObject ("loop audoisource " + _sfx.name);
						_loopclip.source = _loopclip.clipGO.AddComponent ("AudioSource") as AudioSource;
						_loopclip.source.clip = _sfx;
						_loopclip.source.loop = true;
						_loopclip.source.Play ();
						loopClips.Add (_loopclip);
						return _loopclip;
				}
				return null;
		}
	
		public void RemoveLoopClip (LoopClip _loopclip)
		{
				GameObject.Destroy (_loopclip.clipGO);
				loopClips.Remove (_loopclip);
		}
	
		public void PauseLoopClip ()
		{
				for (int i=0; i< loopClips.Count; i++) {
						loopClips [i].source.Pause ();
				}
		}
		public void ResumeLoopClip ()
		{
				for (int i=0; i< loopClips.Count; i++) {
						loopClips [i].source.Play ();
				}
		}
	
		public void ResetLoopClips ()
		{
				for (int i=0; i< loopClips.Count; i++) {
						GameObject.Destroy (loopClips [i].clipGO);
				}
				loopClips.Clear ();
		}
	
		public IEnumerator StartPlayObjSfx (AudioClip _sfx, float _delay, bool _ignoreTimeScale)
		{
				// WaitForSeconds follows Time.timeScale, so the realtimeSinceStartup loop is used
				// when the delay must pass even while the game is paused or slowed.
				if (!_ignoreTimeScale) {
						yield return new WaitForSeconds (_delay);
				} else {
						float _currentTime = 0;
						float _beginTime = Time.realtimeSinceStartup;
						while (_currentTime < _delay) {
								_currentTime = Time.realtimeSinceStartup - _beginTime;
								yield return null;
						}
				}
				// PlayObjSfx checks isPlaySound again, so turning effects off during the delay
				// suppresses the sound.
				PlayObjSfx (_sfx);
		}
		#endregion

		public void PlayRandomObjSfx (params AudioClip[] clips)
		{
				int randomIndex = Random.Range (0, clips.Length);
				PlayObjSfx (clips [randomIndex]);
		}
	
		#region ResumeMusic
		public void SwitchMusic ()
		{               
				// Flips the stored setting itself; each direction stops the opposite fade so the
				// two never fight over the volume.
				isPlayMusic = !isPlayMusic;
		
				if (isPlayMusic) {
						StopCoroutine ("PauseMusic");
						StartCoroutine ("ResumeMusic");
				} else {
						StopCoroutine ("ResumeMusic");
						StartCoroutine ("PauseMusic");
				}
		}
	
		public void PauseMusicOnAD ()
		{
				// Pauses only when music is on and records that it did, so ResumeMusicOnAD turns
				// back on only music it turned off.
				if (isPlayMusic) {
						canSwitchOnAd = true;
						SwitchMusic ();
				}
		}
	
		public void ResumeMusicOnAD ()
		{
				if (canSwitchOnAd) {
						canSwitchOnAd = false;
						SwitchMusic ();
				}
		}
	
		IEnumerator ResumeMusic ()
		{
				musicSource.volume = 0;
				musicSource.Play ();
				float _curTime = Time.realtimeSinceStartup;
				while (musicSource.volume < 0.6f) {
						// Adds the real seconds since the previous frame, so the volume climbs one
						// unit per real second regardless of Time.timeScale and reaches 0.6 in
						// about 0.6 seconds.
						musicSource.volume += (Time.realtimeSinceStartup - _curTime);
						_curTime = Time.realtimeSinceStartup;
						yield return null;

				}
				musicSource.volume = 0.6f;
		}
	
		IEnumerator PauseMusic ()
		{
				float _curTime = Time.realtimeSinceStartup;
				while (musicSource.volume > 0) {
						musicSource.volume -= (Time.realtimeSinceStartup - _curTime);
						_curTime = Time.realtimeSinceStartup;
						yield return null;
				}
		
				musicSource.volume = 0;
				// Pause rather than Stop keeps the playback position for ResumeMusic.
				musicSource.Pause ();
		}
	
		public void SwitchSfx ()
		{
				isPlaySound = !isPlaySound;
		}
	
		private void PlayMusic ()
		{
				if (isPlayMusic) {
						musicSource.Play ();
				}
		}
	
		private void PlaySfx ()
		{
				if (isPlaySound) {
						sfxSource.Play ();
				}
		}
		#endregion
}

/// <summary>
/// Pairs a looping effect's host GameObject with its AudioSource so both can be reached from the
/// tracked list.
/// </summary>
public class LoopClip
{
		public GameObject clipGO;
		public AudioSource source;
}

/*
 * Singleton base for audio. Effects play as one-shots on an AudioSource on the given object, which
 * is added if missing. Music loops on a source added in Awake, and Update applies masterVolume
 * globally and musicVolume to that source every frame.
 */
using UnityEngine;

namespace Base {
	public abstract class BaseSoundManager <T> : BaseSingleton<T> where T : BaseSoundManager<T> {
		protected AudioSource musicAudioSource;
		public float effectsVolume = 1f;
		public float musicVolume = 0.2f;
		public float masterVolume = 1f;
		
		protected override void Awake () {
			base.Awake();
			musicAudioSource = gameObject.AddComponent<AudioSource>();
		}
		public virtual void PlaySound (GameObject g, AudioClip sound, float randomPitch = 0f) {
			if (masterVolume > 0f && effectsVolume > 0f) {
				AudioSource audioSource = g.GetComponent<AudioSource>();
				if (audioSource == null) {
					audioSource = g.AddComponent<AudioSource>();
				}
				audioSource.volume = effectsVolume;
				// Pitch is spread evenly around 1 by ±randomPitch/2. For example, 0.2 gives a
				// pitch between 0.9 and 1.1.
				audioSource.pitch = 1 + (Random.value * randomPitch - randomPitch / 2);
				audioSource.PlayOneShot(sound);
			}
		}
		protected virtual void Update () {
			if (masterVolume > 0f && musicAudioSource != null) {
				musicAudioSource.volume = musicVolume;
			}
			AudioListener.volume = masterVolume;
			if (musicAudioSource != null) {
				musicAudioSource.volume = musicVolume;
			}
		}
		public virtual void PlayMusic (AudioClip music) {
			// Asking for the clip that is already set does nothing, so music is not restarted.
			if (masterVolume > 0f && musicVolume > 0f && musicAudioSource.clip != music) {
				musicAudioSource.clip = music;
				musicAudioSource.loop = true;
				musicAudioSource.Play();
			}
		}
		public virtual void StopMusic () {
			musicAudioSource.Stop();
			// The clip is let go, so asking for it again plays it.
			musicAudioSource.clip = null;
		}
	}
}

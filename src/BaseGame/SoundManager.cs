/*
 * Holds the music and click sources and their two switches, which are read from PlayerPrefs at
 * Start. The click plays only when sound is on.
 */
using UnityEngine;

namespace BaseGame {
	public class SoundManager : MonoBehaviour {
		public AudioSource bgMusic;
		public AudioSource buttonClick;
		public bool isPlaySound;
		public bool isPlayMusic;

		public static SoundManager GetInstance() {
			return FindObjectOfType<SoundManager>();
		}

		// The same keys and defaults SettingController reads and saves.
		void Start() {
			// Missing keys default to 1, so a fresh install has both sound and music on.
			isPlaySound = PlayerPrefs.GetInt("sound_enabled", 1) == 1;
			isPlayMusic = PlayerPrefs.GetInt("music_enabled", 1) == 1;
			PlayBgMusic();
		}

		public void PlayButtonClick() {
			if (isPlaySound) {
				buttonClick.Play();
			}
		}

		public void PlayBgMusic() {
			if (isPlayMusic) {
				bgMusic.Play();
			} else {
				bgMusic.Stop();
			}
		}
	}
}

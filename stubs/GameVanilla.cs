// Stand-in for the GameVanilla game kit: its sound manager and the game scene's booster items.
using UnityEngine;

namespace GameVanilla.Core {
	public class SoundManager : MonoBehaviour {
		public static SoundManager instance;

		void Awake() {
			instance = this;
		}

		public void PlaySound(string soundName, bool loop) {
			if (PlayerPrefs.GetInt("sound_enabled", 1) == 1) {
				Debug.Log("Sound " + soundName);
			}
		}
	}
}

namespace GameVanilla.Game.Scenes {
	public class GameScene : MonoBehaviour {
		public int[] boosters = new int[4];

		public void ReloadItem() {
			for (int i = 0; i < boosters.Length; i++) {
				boosters[i] = PlayerPrefs.GetInt("num_boosters_" + i);
			}
		}
	}
}

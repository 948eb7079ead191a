/*
 * Binds two toggles to sound and music settings kept in PlayerPrefs and pushed into
 * BaseGame.SoundManager, and offers quit and level-select actions.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingController : MonoBehaviour {
    public Toggle tgSound;
    public Toggle tgMusic;

    /// <summary>
    /// Stays false until Start has copied the saved values into the toggles, so any change call
    /// made before then returns without writing settings.
    /// </summary>
    private bool isInit;
    // Use this for initialization
    void Start () {
		// Missing keys default to 1, so sound and music start enabled.
		tgSound.isOn = (PlayerPrefs.GetInt("sound_enabled",1)==1);
		tgMusic.isOn = (PlayerPrefs.GetInt("music_enabled", 1) == 1);
        isInit = true;
	}
	
	public void OnChangeSound () {
        if (!isInit)
        {
            return;
        }
        if (tgSound.isOn)
        {
            PlayerPrefs.SetInt("sound_enabled", 1);
            BaseGame.SoundManager.GetInstance().isPlaySound = true;
            BaseGame.SoundManager.GetInstance().PlayButtonClick();
        }
        else
        {
            PlayerPrefs.SetInt("sound_enabled", 0);
            BaseGame.SoundManager.GetInstance().isPlaySound = false;
        }
        // Writes the change to disk now rather than waiting for quit.
        PlayerPrefs.Save();
	}

	public void OnChangeMusic() {
        if (!isInit)
        {
            return;
        }
        if (tgMusic.isOn)
        {
            PlayerPrefs.SetInt("music_enabled", 1);
            BaseGame.SoundManager.GetInstance().isPlayMusic = true;
            BaseGame.SoundManager.GetInstance().PlayBgMusic();
        }
        else
        {
            PlayerPrefs.SetInt("music_enabled", 0);
            BaseGame.SoundManager.GetInstance().isPlayMusic = false;
            // PlayBgMusic runs in both branches, after isPlayMusic has been updated.
            BaseGame.SoundManager.GetInstance().PlayBgMusic();
        }
        PlayerPrefs.Save();
    }

	public void ExitGameAction() {
		Application.Quit();
    }

	public void MenuAction() {
		BaseGame.MainController.GetInstance().goToScecen("LevelSelect");
    }

}

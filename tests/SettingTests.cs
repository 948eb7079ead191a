/*
 * Checks the settings panel. The toggles start from the saved choices, each change is saved and
 * applied at once, and the menu and exit buttons load LevelSelect and quit.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SettingTests : SceneTest {
	[Fact]
	public void OpensWithSavedChoicesAndSavesNothing() {
		PlayerPrefs.SetInt("sound_enabled", 0);
		Open();
		Assert.False(scene.setting.tgSound.isOn);
		Assert.True(scene.setting.tgMusic.isOn);
		Assert.True(scene.sound.bgMusic.isPlaying);
		Assert.False(scene.sound.buttonClick.isPlaying);
		// Opening reads the saved choices but writes no prefs file.
		Assert.False(File.Exists("PlayerPrefs.txt"));
	}

	[Fact]
	public void SoundToggleSavesAndSwitchesSound() {
		Open();
		scene.setting.tgSound.isOn = false;
		Assert.Equal(0, PlayerPrefs.GetInt("sound_enabled", 1));
		Assert.False(scene.sound.isPlaySound);
		Assert.False(scene.sound.buttonClick.isPlaying);
		scene.setting.tgSound.isOn = true;
		Assert.True(scene.sound.isPlaySound);
		// Turning sound back on is expected to play the click and to write the choice to disk.
		Assert.True(scene.sound.buttonClick.isPlaying);
		Assert.Contains("sound_enabled=1", File.ReadAllText("PlayerPrefs.txt"));
	}

	[Fact]
	public void MusicToggleSavesAndStopsOrStartsMusic() {
		Open();
		scene.setting.tgMusic.isOn = false;
		Assert.Equal(0, PlayerPrefs.GetInt("music_enabled", 1));
		Assert.False(scene.sound.bgMusic.isPlaying);
		scene.setting.tgMusic.isOn = true;
		// The defaults are opposite, 1 when checking off and 0 when checking on, so a key that was
		// never written fails both checks.
		Assert.Equal(1, PlayerPrefs.GetInt("music_enabled", 0));
		Assert.True(scene.sound.bgMusic.isPlaying);
	}

	[Fact]
	public void MenuLoadsLevelSelect() {
		Open();
		scene.setting.MenuAction();
		Assert.Equal("LevelSelect", SceneManager.loadedScene);
	}

	[Fact]
	public void ExitQuits() {
		Open();
		bool quit = false;
		// The handler is removed after the call because the quitting event is static and outlives
		// this test.
		Action onQuit = () => quit = true;
		Application.quitting += onQuit;
		scene.setting.ExitGameAction();
		Application.quitting -= onQuit;
		Assert.True(quit);
	}
}

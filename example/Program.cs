/*
 * Drives the scene from the console: it builds it, runs one player-loop step, prints it, then
 * reads lines whose first word picks one action on the setting, wheel or leaderboard, or sets
 * network reachability. A known word is followed by a longer loop run and a fresh print; any other
 * word prints the tap list and skips both.
 */
using System;
using UnityEngine;

// The start: builds the scene, runs the player loop and takes one typed tap a line.
Scene scene = new Scene();
bool quit = false;
// The flag is checked only before each read, so a quit raised during a tap ends the loop after
// that tap's run and print.
Application.quitting += () => quit = true;
PlayerLoop.Run(PlayerLoop.step);
Console.WriteLine(scene);
string line;
while (!quit && (line = Console.ReadLine()) != null) {
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	float force = 0;
	// An empty or all-space line splits to no words, matches no case and falls to the tap list.
	switch (words.Length == 0 ? "" : words[0]) {
	case "sound": scene.setting.tgSound.isOn = !scene.setting.tgSound.isOn; break;
	case "music": scene.setting.tgMusic.isOn = !scene.setting.tgMusic.isOn; break;
	case "menu": scene.setting.MenuAction(); break;
	case "exit": scene.setting.ExitGameAction(); break;
	case "spin": scene.wheel.SpinAction(); break;
	// A missing or unparseable number, as in "force x", fails the guard and falls to default.
	case "force" when words.Length > 1 && float.TryParse(words[1], out force): scene.wheel.SpinWithForce(force); break;
	case "leaderboard": scene.leaderboard.ShowLeaderBoard(); break;
	case "signin": scene.leaderboard.DoAuthenticate(); break;
	case "signout": scene.leaderboard.OnLogOut(); break;
	case "rank": scene.leaderboard.GetTopStarRank(); scene.leaderboard.GetTopLevelRank(); break;
	case "activate": scene.leaderboard.ActivateGameService(); break;
	case "offline": Application.internetReachability = NetworkReachability.NotReachable; break;
	case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
	default: Console.WriteLine("Taps: sound, music, menu, exit, spin, force N, leaderboard, signin, signout, rank, activate, offline, online"); continue;
	}
	// Long enough for a spin to come to rest and its result popup to close.
	PlayerLoop.Run(15f);
	Console.WriteLine(scene);
}
// Reached when input ends or the quit flag is set.
PlayerPrefs.Save();

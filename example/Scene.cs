/*
 * Builds the lucky-spin screen in code and wires its parts together. It creates a main object with
 * the leaderboard, sound and main controllers, a settings object with two toggles, the wheel with
 * its body and sound, a shop with four booster labels, and two hidden popups. Public fields hand
 * these objects to tests, and ToString reads them back as one status line.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does what loading the scenes does in Unity: makes their objects and sets their fields, the
/// private [SerializeField] ones by name. The player loop then starts them.
/// </summary>
public class Scene {
	public LeaderboardController leaderboard;
	public BaseGame.SoundManager sound;
	public SettingController setting;
	public LuckySpinWheel wheel;
	public GameObject resultPopup, moneyPopup;
	public Text resultText, moneyText;
	public ListGameItemController shop;

	public Scene() {
		GameObject main = new GameObject("MainController");
		leaderboard = main.AddComponent<LeaderboardController>();
		// The GameVanilla sound manager is added but not kept. AddComponent runs its Awake, which
		// records it as that class's static instance.
		main.AddComponent<GameVanilla.Core.SoundManager>();
		sound = main.AddComponent<BaseGame.SoundManager>();
		sound.bgMusic = main.AddComponent<AudioSource>();
		sound.buttonClick = main.AddComponent<AudioSource>();
		BaseGame.MainController controller = main.AddComponent<BaseGame.MainController>();
		// Popup gives back a closed popup whose label is a Text on the same object. The main
		// controller gets both the popup and the label.
		moneyPopup = Popup("MoneyPopup", out moneyText);
		controller.moneyPopup = moneyPopup.GetComponent<PopupController>();
		controller.lblMoney = moneyText;

		GameObject settings = new GameObject("Setting");
		setting = settings.AddComponent<SettingController>();
		setting.tgSound = settings.AddComponent<Toggle>();
		setting.tgMusic = new GameObject("Music").AddComponent<Toggle>();
		// The handlers ignore the new bool. The Toggle setter raises them only when isOn really
		// changes, so setting the same value does nothing.
		setting.tgSound.onValueChanged += on => setting.OnChangeSound();
		setting.tgMusic.onValueChanged += on => setting.OnChangeMusic();

		GameObject wheelObject = new GameObject("LuckySpinWheel");
		wheelObject.AddComponent<Rigidbody2D>();
		AudioSource fidget = wheelObject.AddComponent<AudioSource>();
		wheel = wheelObject.AddComponent<LuckySpinWheel>();
		wheel.FidgetSound = fidget;
		shop = new GameObject("ListGameItem").AddComponent<ListGameItemController>();
		// Four labels, indexed 0 to 3, match the num_boosters_0 to num_boosters_3 keys that the
		// shop writes into them.
		shop.lblBoosters = Enumerable.Range(0, 4).Select(i => new GameObject("Booster" + i).AddComponent<Text>()).ToArray();
		wheel._listItemGame = shop;
		resultPopup = Popup("PopupResult", out resultText);
		Set("popupResult", resultPopup);
		Set("lblMoneyResult", resultText);
		Set("imgItems", resultPopup.AddComponent<Image>());
		Set("listImgItem", Enumerable.Range(0, 5).Select(i => new Sprite()).ToArray());
		Set("centerSpin", new GameObject("CenterSpin"));
	}

	static GameObject Popup(string name, out Text label) {
		GameObject popup = new GameObject(name);
		popup.AddComponent<PopupController>();
		label = popup.AddComponent<Text>();
		// It starts closed. PlayerLoop.Run skips inactive objects, so the popup's behaviours don't
		// start or update until it is shown.
		popup.SetActive(false);
		return popup;
	}

	/// <summary>
	/// The wheel's fields are private, so they are written through reflection. A misspelt name
	/// makes GetField return null, and the SetValue call then throws NullReferenceException.
	/// </summary>
	void Set(string field, object value) {
		typeof(LuckySpinWheel).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(wheel, value);
	}

	/// <summary>One line of what the screens show.</summary>
	public override string ToString() {
		// {8:0} prints whole degrees after (z % 360 + 360) % 360 folds the angle into [0, 360).
		// For z = -1600 this gives -160, then 200, then 200. Each popup reads open or closed from
		// its active flag.
		return string.Format("sound {0} | music {1} ({2}) | boosters {3} | result '{4}' {5} | money '{6}' {7} | wheel {8:0}° | scene {9}",
			On(setting.tgSound.isOn), On(setting.tgMusic.isOn), sound.bgMusic.isPlaying ? "playing" : "stopped",
			string.Join(" ", shop.lblBoosters.Select(label => label.text)), resultText.text, Open(resultPopup), moneyText.text, Open(moneyPopup),
			(wheel.gameObject.transform.rotation.eulerAngles.z % 360 + 360) % 360, SceneManager.loadedScene);
	}

	static string On(bool on) {
		return on ? "on" : "off";
	}

	static string Open(GameObject popup) {
		return popup.activeSelf ? "open" : "closed";
	}
}

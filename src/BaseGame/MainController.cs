/*
 * Pays coins into the saved total, shows the money popup, and switches scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace BaseGame {
	public class MainController : MonoBehaviour {
		public PopupController moneyPopup;
		public Text lblMoney;

		public static MainController GetInstance() {
			return FindObjectOfType<MainController>();
		}

		// Pays the coins into num_coins and shows how many were won.
		public void ShowMoneyPopup(int money) {
			// A missing key reads as 0, so a first win of 300 stores 300. SetInt alone doesn't
			// call Save.
			PlayerPrefs.SetInt("num_coins", PlayerPrefs.GetInt("num_coins") + money);
			lblMoney.text = "+" + money;
			moneyPopup.ShowPopup();
		}

		public void goToScecen(string sceneName) {
			SceneManager.LoadScene(sceneName);
		}
	}
}

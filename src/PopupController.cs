/*
 * Opens and closes a popup by switching its own object's active flag.
 */
using UnityEngine;

public class PopupController : MonoBehaviour {
	public void ShowPopup() {
		gameObject.SetActive(true);
	}

	public void ClosePopup() {
		gameObject.SetActive(false);
	}
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop list of the four boosters. Label i shows num_boosters_i.
/// </summary>
public class ListGameItemController : MonoBehaviour {
	public Text[] lblBoosters;

	public void SetPurchasableBoostersData() {
		for (int i = 0; i < lblBoosters.Length; i++) {
			lblBoosters[i].text = PlayerPrefs.GetInt("num_boosters_" + i).ToString();
		}
	}
}

/*
 * Reports whether any network is reachable, not whether a server answers.
 */
using UnityEngine;

public class MPHelper {
	public static bool checkInternetAvail() {
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}

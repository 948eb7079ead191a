// Stand-in for Unity Ads (UnityEngine.Advertisements): every placement is ready and its ad ends with
// result, Finished unless a test sets it.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		public static ShowResult result = ShowResult.Finished;

		public static bool IsReady(string placementId) {
			return true;
		}

		public static void Show(string placementId, ShowOptions options) {
			Debug.Log("Unity Ads: " + placementId + " " + result);
			options.resultCallback(result);
		}
	}
}

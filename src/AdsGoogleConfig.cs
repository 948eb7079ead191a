/// <summary>
/// Holds the AdMob app id and rewarded-video unit id as static strings.
/// </summary>
public class AdsGoogleConfig {
	public static string appId = "ADMOB_APP_ID";
	public static string adUnitIdRewar = "ADMOB_REWARDED_VIDEO_ID";
}

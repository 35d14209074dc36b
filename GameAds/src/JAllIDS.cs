/*
 * Holds the game's ad unit identifiers and outbound web addresses as public static fields, so
 * other code reads them without creating an instance. Nothing here loads, checks or uses them.
 */
namespace GameAds
{
	public class JAllIDS
	{
		public JAllIDS()
		{
		}
		

		/// <summary>
		/// Xml id only add before sting xml
		/// </summary>
		public static	string gamexmlid = "ludosuperhero";
		/// <summary>
		/// These fields are not readonly, so any runtime assignment changes the value for every
		/// later reader.
		/// </summary>
		public static	string bannerId = "YOUR_ADMOB_BANNER_UNIT_ID";
		public static	string InterstitialAdId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
		public static	string HeyzapId = "YOUR_HEYZAP_PUBLISHER_ID";
		public static	string unityId = "YOUR_UNITY_ADS_GAME_ID";
		public static	string cloudId = "YOUR_CLOUD_PROJECT_ID";
		
		public static		string XmlUrl = "http://games.example/mobilegames/datagames/ludosuperhero.xml";
		public static	string moregameUrl = "https://play.google.com/store/apps/developer?id=Example+Developer";
		public static string facebookPage = "https://www.facebook.com/example-page";
		public static		string picsUrl = "https://pics.example/allurl-mg/";

		public static string youtubesubUrl = "https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID";
		/// <summary>
		/// Store page address used when rating on iOS.
		/// </summary>
		public static		string rateUrlIOS = "https://itunes.apple.com/us/app/example-app/id0000000000";
	}
}

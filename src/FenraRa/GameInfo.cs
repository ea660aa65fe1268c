/*
 * Compile-time constants for the app: its identifiers, feature switches, store links for each
 * platform, and Android push and login settings. As const values they are copied into any code
 * that reads them, so changing one needs that code recompiled.
 */
namespace FenraRa{
	using System;
	using System.Security.Cryptography;

	public static class GameInfo {

		public const string ApplicationId = "YOUR_APPLICATION_ID";
		public const string ChannelId = "YOUR_CHANNEL_ID";

		/// <summary>
		/// As const bools, checks against these switches are settled at compile time.
		/// </summary>
		public const bool UseSCC = false;
		public const bool UseRanking = false;
		public const bool UsePresent = false;
		public const bool UsePush = true;
		
		public const string BundleId = "com.lantezo.LGWONDER";

		// iOS
		public const string IosMarketAppLink 		= "itms-app://itunes.apple.com/en/app/line/id443904275";
		public const string IosMarketBrowserLink 	= "https://itunes.apple.com/en/app/line/id443904275";
		public const bool 	IosEnableAppController 	= true;
		
		// Android
		public const string AndroidMarketAppLink 		= "market://details?id=jp.renlaren.line.android";
		public const string AndroidMarketBrowserLink 	= "https://play.google.com/store/apps/details?id=jp.renlaren.line.android";

		public const string AndroidPushTitle      = "Wonder5 Masters LINE";
		/// <summary>
		/// Held as a string, not a number, so any numeric use must parse it first.
		/// </summary>
		public const string AndroidCacheHitTime   = "3000";
		
		public const string AndroidWelcomeViewClass = "com.lantezo.lgcore.login.WelcomeViewActivity";
		public const bool   AndroidUsePushSample    = true;
	}
	
}

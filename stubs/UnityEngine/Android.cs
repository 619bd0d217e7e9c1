/*
 * Stand-in for the Java side of the ad SDK that Aux_UnityAndroid reaches through the game's
 * UnityPlayer activity. It makes no network call: a rewarded video is always loaded, shows at once
 * and closes when played to its end; an interstitial shows and closes; the banner's state is kept.
 * Like the real side, it answers through UnitySendMessage to the object "Aux_UnityAndroid".
 */
using System;

namespace UnityEngine.Host
{
	public static class AndroidActivity
	{
		const string Receiver = "Aux_UnityAndroid";
		public const float VideoLength = 5f;
		public const float InterstitialLength = 3f;

		public static bool BannerShown { get; private set; }
		public static int VideosPlayed { get; private set; }
		public static int InterstitialsShown { get; private set; }
		static double s_VideoEnds;
		static double s_InterstitialEnds;

		public static bool VideoShowing { get { return Time.s_Realtime < s_VideoEnds; } }
		public static bool InterstitialShowing { get { return Time.s_Realtime < s_InterstitialEnds; } }

		internal static void Reset()
		{
			BannerShown = false;
			VideosPlayed = 0;
			InterstitialsShown = 0;
			s_VideoEnds = s_InterstitialEnds = 0;
		}

		internal static object Call(string method, object[] args)
		{
			switch (method)
			{
				case "hasAdVideo":
					return true;
				case "showAdVideo":
					VideosPlayed++;
					s_VideoEnds = Time.s_Realtime + VideoLength;
					Engine.PostMessage(Receiver, "onAdVideoShown", string.Empty, 0f);
					Engine.PostMessage(Receiver, "onAdVideoClosed", string.Empty, VideoLength);
					return null;
				case "showAdInter":
					InterstitialsShown++;
					s_InterstitialEnds = Time.s_Realtime + InterstitialLength;
					Engine.PostMessage(Receiver, "onAdInterClosed", string.Empty, InterstitialLength);
					return true;
				case "showAdBanner":
					BannerShown = (bool)args[0];
					return null;
				default:
					Debug.Log("AndroidJavaObject: no method " + method);
					return null;
			}
		}
	}
}

// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network is reached; a shown ad is
// printed, and a rewarded video ends Finished unless a test sets another result.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		internal static ShowResult result = ShowResult.Finished;
		static bool initialized;

		public static void Initialize(string gameId) => initialized = true;
		public static bool IsReady(string placementId = null) => initialized;
		public static void Show() => Debug.Log("Advertisement shown");

		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("Advertisement " + placementId + " shown: " + result);
			options.resultCallback(result);
		}
	}
}

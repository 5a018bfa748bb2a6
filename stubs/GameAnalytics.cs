// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): the events are printed, not sent.
using UnityEngine;

namespace GameAnalyticsSDK
{
	public enum GAProgressionStatus { Start, Complete, Fail }

	public static class GameAnalytics
	{
		public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01) =>
			Debug.Log("GameAnalytics progression " + progressionStatus + " " + progression01);

		public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, int score) =>
			Debug.Log("GameAnalytics progression " + progressionStatus + " " + progression01 + " " + score);

		public static void NewDesignEvent(string eventName) => Debug.Log("GameAnalytics design " + eventName);

		public static void NewDesignEvent(string eventName, float eventValue) => Debug.Log("GameAnalytics design " + eventName + " " + eventValue);
	}
}

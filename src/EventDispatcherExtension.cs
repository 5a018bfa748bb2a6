using UnityEngine;

/// <summary>
/// EventDispatcher Extensions
/// </summary>

public static class EventDispatcherExtension
{
	// 이벤트 수신 전용 리스너 등록용 익스텐션
	public static void RegisterListener(this MonoBehaviour listener, EventID eventID, System.Action<object> callback)
	{
		// The callback goes to the shared dispatcher instance; the extended object is only the
		// call target.
		EventDispatcher.Instance.RegisterListener(eventID, callback);
	}
	// 이벤트 발신 전용
	public static void PostEvent(this MonoBehaviour listener, EventID eventID, object param)
	{
		EventDispatcher.Instance.PostEvent(eventID, param);
	}
	// 파라미터가 없는 이벤트는 널로 치환되는 Extension
	public static void PostEvent(this MonoBehaviour sender, EventID eventID)
	{
		// Callbacks for events posted through this overload receive null and must accept it.
		EventDispatcher.Instance.PostEvent(eventID, null);
	}
}

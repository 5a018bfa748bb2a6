using UnityEngine;

public class Test : MonoBehaviour
{
	/// <summary>
	/// Throws a null reference until a SingleInstanceTest has run Awake.
	/// </summary>
	void Update()
	{
		// SingleInstanceTest Script가 붙어있는 Object를
		// 인스턴스를 통해 쉽게 찾을 수 있다
		print(SingleInstanceTest.Instance.gameObject.name);
	}
}

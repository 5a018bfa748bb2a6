/*
 * Publishes the most recently awakened component through the static Instance field.
 */
using UnityEngine;

public class SingleInstanceTest : MonoBehaviour
{
	public static SingleInstanceTest Instance;

	private void Awake()
	{
		Instance = this;
	}
}

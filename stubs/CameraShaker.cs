// Small replacement for EZCameraShake's CameraShaker: ShakeOnce moves its object by a random amount
// that fades in and out, then puts it back.
using UnityEngine;

namespace EZCameraShake
{
	public class CameraShaker : MonoBehaviour
	{
		public static CameraShaker Instance;
		Vector3 rest;
		float magnitude, fadeIn, fadeOut, elapsed = -1;

		void Awake() => Instance = this;

		public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
		{
			if (elapsed < 0) rest = transform.position;
			this.magnitude = magnitude;
			fadeIn = fadeInTime;
			fadeOut = fadeOutTime;
			elapsed = 0;
		}

		void Update()
		{
			if (elapsed < 0) return;
			elapsed += Time.deltaTime;
			if (elapsed >= fadeIn + fadeOut)
			{
				transform.position = rest;
				elapsed = -1;
				return;
			}
			float strength = elapsed < fadeIn ? elapsed / fadeIn : 1 - (elapsed - fadeIn) / fadeOut;
			transform.position = rest + new Vector3(Noise(), Noise(), Noise()) * (magnitude * strength * 0.1f);
		}

		static float Noise() => (float)Random.generator.NextDouble() * 2 - 1;
	}
}

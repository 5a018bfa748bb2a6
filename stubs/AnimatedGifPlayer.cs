// Stand-in for the AnimatedGifPlayer GIF renderer (OldMoatGames): Init reads the GIF file and says
// it is ready; Play and Pause only keep the state. Nothing is drawn.
using System;
using System.IO;
using UnityEngine;

namespace OldMoatGames
{
	public enum GifPath { PersistentDataPath }

	public class AnimatedGifPlayer : MonoBehaviour
	{
		public string FileName;
		public bool AutoPlay;
		public GifPath Path;
		internal bool playing;

		public event Action OnReady;

		public void Init()
		{
			File.ReadAllBytes(System.IO.Path.Combine(Application.persistentDataPath, FileName));
			OnReady?.Invoke();
		}

		public void Play() => playing = true;
		public void Pause() => playing = false;
	}
}

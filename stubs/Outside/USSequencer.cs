// Stand-in for uSequencer's USSequencer (a cut-scene timeline). While playing, Update advances RunningTime by
// Time.deltaTime * PlaybackRate; playback stops at either end of the timeline (0 .. Duration).
using UnityEngine;

namespace JaltaVan
{
	public class USSequencer : MonoBehaviour
	{
		public float Duration = 10f;
		public float PlaybackRate = 1f;
		public float RunningTime { get; private set; }
		public bool IsPlaying { get; private set; }

		public void Play()
		{
			IsPlaying = true;
		}

		public void Pause()
		{
			IsPlaying = false;
		}

		void Update()
		{
			if (!IsPlaying)
				return;
			RunningTime = Mathf.Clamp(RunningTime + Time.deltaTime * PlaybackRate, 0f, Duration);
			if (RunningTime >= Duration || RunningTime <= 0f && PlaybackRate < 0f)
				IsPlaying = false;
		}
	}
}

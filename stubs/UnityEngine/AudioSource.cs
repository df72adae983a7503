// Stand-in for Unity's UnityEngine.AudioSource and AudioClip (the engine is not on this machine):
// sound plays nothing; a source keeps its settings and never reports playing.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying { get { return false; } }

		public void Play() { }
		public void Stop() { }
		public void Pause() { }
	}
}

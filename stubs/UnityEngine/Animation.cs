// Stand-in for Unity's legacy UnityEngine.Animation (the engine is not on this machine): there are no clips, so
// playing finishes at once and nothing is ever reported as playing.
namespace UnityEngine
{
	public class Animation : Behaviour
	{
		public bool isPlaying { get { return false; } }

		public bool Play(string animation) { return true; }
		public void Stop() { }
		public void Stop(string name) { }
	}
}

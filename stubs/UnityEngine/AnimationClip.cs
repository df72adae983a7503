// Stand-in for Unity's UnityEngine.AnimationClip (the engine is not on this machine): a clip asset the game only
// holds and passes on; no curve data exists here.
namespace UnityEngine
{
	public class AnimationClip : Object
	{
	}
}

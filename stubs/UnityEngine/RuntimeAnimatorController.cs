// Stand-in for Unity's UnityEngine.RuntimeAnimatorController (the engine is not on this machine): an animator
// controller asset the game only assigns.
namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
	}
}

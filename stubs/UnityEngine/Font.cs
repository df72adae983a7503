// Stand-in for Unity's UnityEngine.Font (the engine is not on this machine): a font asset the game only holds and passes on.
namespace UnityEngine
{
	public class Font : Object
	{
	}
}

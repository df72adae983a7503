// Stand-in for Unity 4's component shortcut properties on UnityEngine.GameObject (the engine is not on this machine):
// renderer, camera and particleSystem, each the GetComponent of that type.
namespace UnityEngine
{
	public sealed partial class GameObject
	{
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	}
}

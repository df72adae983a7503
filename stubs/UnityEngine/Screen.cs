// Stand-in for Unity's UnityEngine.Screen (the engine is not on this machine): a 640x1136 portrait phone screen.
namespace UnityEngine
{
	public static class Screen
	{
		private static int s_Width = 640;
		private static int s_Height = 1136;

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
	}
}

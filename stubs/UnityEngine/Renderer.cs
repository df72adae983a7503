// Stand-in for Unity's UnityEngine.Renderer and SpriteRenderer (the engine is not on this machine):
// nothing is drawn; a renderer keeps its material, sorting and colour settings.
namespace UnityEngine
{
	public class Renderer : Component
	{
		private Material[] m_Materials = new Material[0];

		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set
			{
				if (m_Materials.Length == 0) m_Materials = new Material[1];
				m_Materials[0] = value;
			}
		}

		// Unity hands out the renderer's own copy of the material; here the first use makes one.
		public Material material
		{
			get
			{
				if (m_Materials.Length == 0) m_Materials = new Material[1];
				if (m_Materials[0] == null) m_Materials[0] = new Material(Shader.Find("Sprites/Default"));
				return m_Materials[0];
			}
			set { sharedMaterial = value; }
		}

	}

	public class SpriteRenderer : Renderer
	{
		private Sprite m_Sprite;

		// A placeholder prefab's sprite renderer (an image bundle's asset) shows a blank sprite, as the prefab's own.
		public Sprite sprite
		{
			get
			{
				if (m_Sprite == null && gameObject != null && gameObject.IsPlaceholder)
					m_Sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
				return m_Sprite;
			}
			set { m_Sprite = value; }
		}
		public Color color { get; set; } = Color.white;
	}
}

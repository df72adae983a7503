/*
 * Builds a 2×2 point-filtered texture with every pixel white, wraps it in a Sprite covering the
 * whole texture with its pivot at the corner, and assigns it to the UI2DSprite in white.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CreateUI2DSprite : MonoBehaviour
{
	[SerializeField] private		UI2DSprite		MySprite;

	private void CreateTexture()
	{
		Texture2D tex = new Texture2D( 2, 2, TextureFormat.RGB24, false );
		tex.filterMode	= FilterMode.Point;
		tex.SetPixel( 0, 0, Color.white );
		tex.SetPixel( 0, 1, Color.white );
		tex.SetPixel( 1, 0, Color.white );
		tex.SetPixel( 1, 1, Color.white );
		tex.Apply();
		MySprite.sprite2D	= Sprite.Create( tex, new Rect( 0f, 0f, 2f, 2f ), Vector2.zero );
		MySprite.color		= Color.white;
	}
}

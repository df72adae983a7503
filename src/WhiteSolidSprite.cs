/*
 * Lazily builds a 2x2 all-white texture and wraps it in a Sprite with its pivot at the bottom-left
 * corner. It shares the sprite through a weak reference. getInstance returns the cached sprite
 * while the reference is alive, and creates a new one otherwise.
 */
using System;
using UnityEngine;

/// <summary>
/// 白いsprite
/// </summary>
public class WhiteSolidSprite
{

    /// <summary>
    /// インスタンス
    /// </summary>
    private static WeakReference m_Instance = new WeakReference(null);

    /// <summary>
    /// get instance
    /// </summary>
    public static Sprite getInstance()
    {
        Sprite instance = m_Instance.Target as Sprite;
        if (instance == null)
        {
            var texture = new Texture2D( 2, 2 );
            texture.SetPixel( 0, 0, Color.white );
            texture.SetPixel( 1, 0, Color.white );
            texture.SetPixel( 0, 1, Color.white );
            texture.SetPixel( 1, 1, Color.white );
            // Apply uploads the SetPixel changes to the texture, so the sprite shows white.
            texture.Apply();
            instance = Sprite.Create( texture, new Rect( 0, 0, 2, 2 ), Vector2.zero );
            m_Instance.Target = instance;
        }
        return instance;
    }

}

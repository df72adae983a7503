/*
 * Points both sprites at one atlas, applies the given sprite names and resizes each to its
 * pixel-perfect size through NGUI's MakePixelPerfect.
 */
using UnityEngine;

public class NoGuildPageButton : MonoBehaviour
{
    [SerializeField]
    private UISprite MyFrameSprite = null;

    [SerializeField]
    private UISprite MyLabelSprite = null;

    public void Set(UIAtlas atlas, string frameName, string labelName)
    {
        MyFrameSprite.atlas = atlas;
        MyFrameSprite.spriteName = frameName;
        MyFrameSprite.MakePixelPerfect();

        MyLabelSprite.atlas = atlas;
        MyLabelSprite.spriteName = labelName;
        MyLabelSprite.MakePixelPerfect();
    }
}

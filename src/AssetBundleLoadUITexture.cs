/*
 * Puts a texture from an asset bundle prefab onto a serialized UITexture, taking it from the
 * prefab's UITexture or else from its SpriteRenderer's sprite. With MySnap set, the widget is
 * resized to the texture's pixel size.
 */
using System;
using UnityEngine;

public class AssetBundleLoadUITexture : AssetBundleLoadBase
{
    //-------------------------------------------------------------------
    [SerializeField]private UITexture MyTexure;  //! スプライト
    [SerializeField]private bool      MySnap = true; //! スナップフラグ
    //-------------------------------------------------------------------

    protected   override void Create()
    {
        // UITextureにロードしたテクスチャを貼り付ける

        GameObject      obj     = (GameObject)Global.assetBundleManager.Get(MyAssetBundleNo).Object[0].asset;

        UITexture       tex     = obj.GetComponent<UITexture>();

        if (tex == null)
        {
            SpriteRenderer  sprite  = obj.GetComponent<SpriteRenderer>();

            // With neither component present, the widget keeps its current texture and size.
            if (sprite == null)
            {
                return;
            }

            MyTexure.mainTexture    = sprite.sprite.texture;
        }
        else
        {
            MyTexure.mainTexture    = tex.mainTexture;
        }

        if (MySnap == true)
        {
            // For example, a 256 by 128 texture gives a 256 by 128 widget.
            MyTexure.SetDimensions(MyTexure.mainTexture.width, MyTexure.mainTexture.height);
        }
    }
}

/*
 * Swaps a sprite's atlas for one loaded from an asset bundle and lets callers set the atlas and
 * sprite name directly. When MySnap is set, both loading and renaming resize the sprite to its
 * pixel size.
 */
using System;
using UnityEngine;

public class AssetBundleLoadUISprite : AssetBundleLoadBase
{
    //-------------------------------------------------------------------
    [SerializeField]private UISprite MySprite;  //! スプライト
    [SerializeField]private bool MySnap = true; //! スナップフラグ
    //-------------------------------------------------------------------

    //! UIAtlas Set
    public UIAtlas Atlas
    {
        // Unlike SpriteName, setting the atlas here never resizes the sprite.
        set { MySprite.atlas = value; }
    }

    //! スプライトセット
    public string SpriteName
    {
        set
        {
            MySprite.spriteName = value;
            if (MySnap == true)
            {
                MySprite.MakePixelPerfect();
            }
        }
    }

    protected   override void Create()
    {
        GameObject obj = (GameObject)Global.assetBundleManager.Get(MyAssetBundleNo).Object[0].asset;
        // アトラスを取得して
        UIAtlas atlas = obj.GetComponent<UIAtlas>();
        // スプライとの持っているアトラスと入れ替える
        MySprite.atlas = atlas;
        if (MySnap == true)
        {
            MySprite.MakePixelPerfect();
        }
    }
}

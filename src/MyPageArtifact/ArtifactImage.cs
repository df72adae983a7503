/*
 * Builds artifact badge images from textures in Resources, in a single call without waiting. The
 * id-and-level overload composes a file name and hands it to the string overload. That overload
 * creates a GameObject, attaches a UITexture sized to the texture's pixels and parents it. A
 * private asset-bundle routine instead adds a texture to an existing object when its download
 * ends, retrying through an error popup on failure.
 */
using System;
using UnityEngine;

namespace MyPageArtifact
{
    // 自身のマイページのアーティファクト
    public static class ArtifactImage
    {
        private const string ImageNameBase = "tx_artifact_";

        // バッジ画像のロード
        public static GameObject Load(Int64 badge_id, int badge_level, Transform parent = null)
        {
            // Id and level are joined with no separator: id 3, level 2 gives "tx_artifact_32".
            string _file_name = ImageNameBase + badge_id.ToString() + badge_level.ToString();

            return (Load(_file_name, parent));
        }

        // バッジ画像のロード
        public static GameObject Load(string file_name, Transform parent = null)
        {
            // GameObject生成
            GameObject _badge_obj = UnityEngine.Object.Instantiate(new GameObject()) as GameObject;
            if (null == _badge_obj) { return null; }

            // バッジ画像ロード
            Texture _badge_texture = Resources.Load<Texture>("OnRom/MyPage/Artifact/" + file_name);
            // If no texture exists under that name, the object is returned unparented and without
            // a UITexture.
            if (null == _badge_texture) { return _badge_obj; }

            UITexture _ui_texture = _badge_obj.AddComponent<UITexture>();
            if (null == _ui_texture) { return _badge_obj; }
            _ui_texture.mainTexture = _badge_texture;
            // Sizes the widget to the texture's pixel dimensions.
            _ui_texture.MakePixelPerfect();    // ピクセルパーフェクトに設定

            if (null != parent)
            {
                _badge_obj.transform.parent = parent;
            }
            // Applied only after a texture was found, placing the badge at its parent's origin at
            // unit scale.
            _badge_obj.transform.localScale = Vector3.one;
            _badge_obj.transform.localPosition = Vector3.zero;

            return _badge_obj;
        }

        // AssetBundleで画像取得
        private static void AssetBundleLoad(string url, GameObject obj)
        {
            AssetBundleLoadAuto _ab_load_auto = Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto");
            AssetBundleLoadAuto _ab_load = (AssetBundleLoadAuto)UnityEngine.Object.Instantiate(_ab_load_auto);
            AssetBundleObjects load_obj = null;

            // 終了時アクション
            Action<UnityEngine.Object> end_action = ((UnityEngine.Object asset) => {
                // 親が存在したら表示
                if (null != obj)
                {
                    // Unlike AwardBase, this callback checks only obj, and it adds a new UITexture
                    // on each successful load.
                    Texture _texture = UnityEngine.Object.Instantiate(asset) as Texture;
                    if (null != _texture)
                    {
                        UITexture _ui_texture = obj.AddComponent<UITexture>();
                        _ui_texture.mainTexture = _texture;
                    }

                    load_obj = null;
                }
            });

            // エラー時アクション
            Action err_action = () =>
            {
                if (null != obj)
                {
                    WaitIcon.Stop();
                    // The retry reruns the load with the same URL and target object, creating
                    // another loader.
                    PopupError.Open(load_obj, () => { AssetBundleLoad(url, obj); });
                }
            };

            load_obj = _ab_load.LoadStart(url, end_action, err_action, false);
        }
    }
}

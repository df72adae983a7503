/*
 * Displays one stage's area icon, loaded from the asset bundle "Quest/World/" plus a file name.
 * Load starts a fetch only when none is pending. On success it copies the loaded SpriteRenderer's
 * texture into the UITexture. On failure it shows an error popup whose retry calls Load again.
 * IsLoadEnd reports completion by whether a texture has been assigned.
 */
using System;
using UnityEngine;

using LitJson.CalreTo;
using CalreTo.SummonRoad;

public class QuestStageNode : MonoBehaviour
{
    [SerializeField]
    private OnClickCallAction m_Click;

    [SerializeField]
    private UITexture m_AreaIcon;

    [SerializeField]
    private UIDragScrollView m_DragScrollView;

    public System.Action click {set {m_Click.m_Action = value;}}

    public UIScrollView targetScrollView {set{
        m_DragScrollView.scrollView = value;
    }}

    /// <summary>
    /// Non-null only while a load is pending. Both callbacks reset it, which lets a later Load,
    /// including the retry from the error popup, start again.
    /// </summary>
    private AssetBundleObjects m_StageIconBundle;
    private string m_AreaIconFile = string.Empty;

    public void Load(string area_icon)
    {
        if(null == m_StageIconBundle)
        {
            WaitIcon.Go(0.8f);

            // Clearing the texture first makes IsLoadEnd return false until the new icon arrives.
            m_AreaIcon.mainTexture = null;
            m_AreaIconFile = area_icon;

            string path = "Quest/World/" + m_AreaIconFile;

            AssetBundleLoadAuto asset_bundle_manager = (AssetBundleLoadAuto)Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));
            Action<UnityEngine.Object> callback = (UnityEngine.Object asset) => {

                GameObject obj_n = (GameObject)asset;
                SpriteRenderer sr_n = obj_n.GetComponent<SpriteRenderer>();
                // If the loaded object has no SpriteRenderer, the texture stays null and IsLoadEnd
                // keeps returning false.
                if(null != sr_n)
                {
                    m_AreaIcon.mainTexture = sr_n.sprite.texture;
                    m_AreaIcon.depth = 1;
                    m_AreaIcon.MakePixelPerfect();
                }

                m_StageIconBundle = null;
            };

            Action failure = () => {
                WaitIcon.Stop();
                PopupError.Open(m_StageIconBundle, () => {
                    this.Load(m_AreaIconFile);
                });
                m_StageIconBundle = null;
            };
            m_StageIconBundle = asset_bundle_manager.LoadStart(
                path,
                callback,
                failure,
                false);
        }
    }

    public bool IsLoadEnd()
    {
        if(null == m_AreaIcon.mainTexture) return false;
        return true;
    }
}

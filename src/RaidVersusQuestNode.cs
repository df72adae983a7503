using UnityEngine;

/// <summary>
/// クエスト・ギルド情報ノードの管理
/// </summary>
public class RaidVersusQuestNode : MonoBehaviour
{
    /// <summary>
    /// ノード絵
    /// <summary>
private UISprite m_Frame;

/// <summary>
/// ノードクリック時アクション
/// </summary>
private OnClickCallAction m_Click;

/// <summary>
/// 有効化前に実行
/// </summary>
private void Awake()
{
    // ノード絵取得
    m_Frame = base.GetComponentInChildren<UISprite>();
    // クリックアクション取得
    m_Click = base.GetComponentInChildren<OnClickCallAction>();
}

/// <summary>
/// クエストノードとして設定
/// </summary>
public void SetQuestLink(UIAtlas atlas, System.Action click)
{
    // ノード絵設定
    if (m_Frame != null)
    {
        // The atlas is set before the sprite name, so the name is looked up in the new atlas.
        m_Frame.atlas = atlas;
        m_Frame.spriteName = "tx_e_toubatsu_btn_raid1";
    }
    // ノードクリック時アクション設定
    if (m_Click != null)
    {
        // Setting this replaces any earlier action, so a node set as a quest link and then as
        // guild info keeps only the last one.
        m_Click.m_Action = click;
    }
}

/// <summary>
/// ギルド情報ノードとして設定
/// </summary>
public void SetGVGInfo(UIAtlas atlas, System.Action click)
{
    if (m_Frame != null)
    {
        m_Frame.atlas = atlas;
        // This uses the same frame and click slot as SetQuestLink; only the sprite name differs.
        m_Frame.spriteName = "tx_e_toubatsu_btn_raid2";
    }
    if (m_Click != null)
    {
        m_Click.m_Action = click;
    }
}
}

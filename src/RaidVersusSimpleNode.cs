/*
 * Shows a raid boss in compact form. Initialize puts one atlas on every listed sprite, and SetData
 * then writes level, name, HP numbers and the gauge width. The lists are indexed by fixed
 * positions set in the inspector: labels 0 and 1, numbers 0 and 1, and sprite 2 as the gauge.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 城下町専用のギルドレイド各ノードの状態
/// </summary>
public class RaidVersusSimpleNode : MonoBehaviour
{
    /// <summary>
    /// ゲージ幅
    /// <summary>
    private const float GaugeWidth = 222f;

    /// <summary>
    /// 動的に変更するスプライト
    /// <summary>
    [SerializeField]
    private List<UISprite> m_RaidAtlasSprites = new List<UISprite>();

    /// <summary>
    /// 動的に変更するラベル
    /// 0: レベル
    /// 1: タイトル
    /// </summary>
    [SerializeField]
    private List<UILabel> m_Labels = new List<UILabel>();

    /// <summary>
    /// 動的に変更する数値
    /// 0: HP
    /// 1: 最大HP
    /// <summary>
    [SerializeField]
    private List<AtlasNumber> m_AtlasNumbers = new List<AtlasNumber>();

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize(UIAtlas atlas)
    {
        // A null atlas leaves every sprite with the atlas it already has.
        if (atlas != null)
        {
            for (int i = 0; i < m_RaidAtlasSprites.Count; ++i)
            {
                m_RaidAtlasSprites[i].atlas = atlas;
            }
        }
    }

    public void SetData(LitJson.CalreTo.RaidBossContainer raid_boss)
    {
        // A null boss leaves the node showing whatever it showed before.
        if (raid_boss == null)
            return;

        m_Labels[0].text = raid_boss.level.ToString();       // レベル
        m_Labels[1].text = raid_boss.name;                   // タイトル

        m_AtlasNumbers[0].m_Value = raid_boss.hp;            // HP
        m_AtlasNumbers[1].m_Value = raid_boss.max_hp;        // 最大HP

        // HPスライダー
        float hp_per = (float)raid_boss.hp / (float)raid_boss.max_hp;
        // The gauge width is the full 222 scaled by the HP ratio and truncated; for example 30 of
        // 120 HP gives 0.25 and a width of 55.
        int width = (int)(GaugeWidth * (float)hp_per);
        // A width under the sprite's minimum hides the gauge object instead of assigning that
        // width; otherwise the object is shown again and resized.
        if ( width < m_RaidAtlasSprites[ 2 ].minWidth )
        {
            m_RaidAtlasSprites[ 2 ].gameObject.SetActive( false );
        }
        else
        {
            m_RaidAtlasSprites[ 2 ].gameObject.SetActive( true );
            m_RaidAtlasSprites[ 2 ].width = width;
        }

    }// SetData
}

/*
 * Holds battle-wide tuning values read from the Resources XML asset Xml/Battle/BattleCommonParam.
 * SetBattleCommonParamData parses the "Common" element into the fields, including two per-rarity
 * arrays. The getters only return those fields, so they give zeros until that method has run. The
 * asset must exist and contain every named child element, or loading throws.
 */
using UnityEngine;
using System.Xml;
using System.Globalization;

/// <summary>
/// バトル共通パラメータ処理
/// </summary>
public class BattleCommonParam
{
    int mStartSp;                 // 初期SP
    float mUnitAttackRangeStartRate;   // ユニット索敵範囲の初期値倍率
    float mUnitParamUpRate;            // ユニット成長値加算率
    float mUnitLifeRecoveryRate;       // ユニット現在HP回復率
    float mStartBoostRate;       // BOOST時間初期値倍率
    int mStartBoostSp;            // BOOST時間初期時SP
    float mAddBoostRate;       // BOOST時間加算倍率
    int mAddBoostSp;            // BOOST時間加算時SP
    float mBaseWaveTime;         // 基本ウェーブ時間
    float mMaxNextWaveTime;      // 次ウェーブ最大時間
    /// <summary>
    /// Both rarity arrays hold one slot per eRARITY_TYPE value below MAX and are indexed by casting
    /// the enum.
    /// </summary>
    int[] mRarityWaitCount;           // レアリティ別アクションウェイト
    int[] mRarityTpUp;           // レアリティ別TP加算率
    int mRecoveryCount;           // レアリティ無し時のXX(回復)回目とYY(回復)回目の更新時
    /// <summary>
    /// Stored as a fraction: the XML holds an integer percent that is scaled by 0.01 when loaded.
    /// </summary>
    float mRecoveryRate;         // レアリティ無し時の回復率

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public BattleCommonParam()
    {
        mStartSp = 0;
        mUnitParamUpRate = 0f;
        mBaseWaveTime = 0f;
        mMaxNextWaveTime = 0f;
        // The arrays are allocated here so that SetBattleCommonParamData can write rarity slots
        // without allocating them. Fields not listed, such as the boost values, keep their default
        // of zero.
        mRarityWaitCount = new int[(int)eRARITY_TYPE.MAX];
        mRarityTpUp = new int[(int)eRARITY_TYPE.MAX];
        mRecoveryCount = 0;
        mRecoveryRate = 0f;
    }

    /// <summary>
    /// XMLからデータの設定
    /// </summary>
    public void SetBattleCommonParamData()
    {
	    // Resources.Load gives null for a missing asset, and txt.text would then throw, so the
	    // asset path must match a TextAsset under Resources.
	    TextAsset txt = (TextAsset)Resources.Load("Xml/Battle/BattleCommonParam", typeof(TextAsset));
        XmlDocument xml = new XmlDocument();
        xml.LoadXml(txt.text);
        // The root element is taken as the document's first node, and only its direct children are
        // scanned.
        XmlNode nodeRoot = xml.FirstChild;

        foreach (XmlNode node1 in nodeRoot.ChildNodes)
        {
            // Only children named "Common" are read, and any other sibling elements are ignored.
            if (node1.Name == "Common")
            {
                // 取得数は1
                for (int i = 0; i < 1; i++)
                {
                    // CommonパラメータからIndex=iを検索し代入
                    foreach (XmlNode node2 in node1.ChildNodes)
                    {
                        // Every child of Common is compared, so each one needs an Index attribute.
                        // Only Index "0" is read, because the loop runs once. If several children
                        // carry Index 0, the last one wins, since it overwrites the earlier
                        // values.
                        if (node2.Attributes["Index"].Value == i.ToString())
                        {						
                            // The int fields are parsed without an explicit culture and must be
                            // plain integers such as 300.
                            this.mStartSp = int.Parse(node2["StartSp"].InnerText);  
                            // float.Parse uses the invariant culture, so values such as 1.5 are
                            // read the same whatever the device locale's decimal separator is.
                            this.mUnitAttackRangeStartRate = float.Parse(node2["UnitAttackRangeStartRate"].InnerText, CultureInfo.InvariantCulture);  
                            this.mUnitParamUpRate = float.Parse( node2["UnitParamUpRate"].InnerText, CultureInfo.InvariantCulture );
                            this.mUnitLifeRecoveryRate = float.Parse(node2["UnitLifeRecoveryRate"].InnerText, CultureInfo.InvariantCulture);
                            this.mStartBoostRate = float.Parse(node2["StartBoostRate"].InnerText, CultureInfo.InvariantCulture);
                            this.mStartBoostSp = int.Parse(node2["StartBoostSp"].InnerText);
                            this.mAddBoostRate = float.Parse(node2["AddBoostRate"].InnerText, CultureInfo.InvariantCulture);
                            this.mAddBoostSp = int.Parse(node2["AddBoostSp"].InnerText);
                            this.mBaseWaveTime = float.Parse(node2["BaseWaveTime"].InnerText, CultureInfo.InvariantCulture);
                            this.mMaxNextWaveTime = float.Parse(node2["MaxNextWaveTime"].InnerText, CultureInfo.InvariantCulture);
							
                            // Each rarity has its own element name, such as RarityWaitN or
                            // RarityWaitLR, and is written into the slot of the matching enum
                            // value.
                            this.mRarityWaitCount[ (int)eRARITY_TYPE.N ] = int.Parse( node2["RarityWaitN"].InnerText );
                            this.mRarityWaitCount[ (int)eRARITY_TYPE.R ] = int.Parse(node2["RarityWaitR"].InnerText);
                            this.mRarityWaitCount[ (int)eRARITY_TYPE.HR ] = int.Parse(node2["RarityWaitHR"].InnerText);
                            this.mRarityWaitCount[ (int)eRARITY_TYPE.SR ] = int.Parse( node2["RarityWaitSR"].InnerText );
                            this.mRarityWaitCount[ (int)eRARITY_TYPE.SSR ] = int.Parse( node2["RarityWaitSSR"].InnerText );
                            this.mRarityWaitCount[ (int)eRARITY_TYPE.LR ] = int.Parse(node2["RarityWaitLR"].InnerText);
							
							this.mRarityTpUp[ (int)eRARITY_TYPE.N ] = int.Parse(node2["RarityTpN"].InnerText);
							this.mRarityTpUp[ (int)eRARITY_TYPE.R ] = int.Parse(node2["RarityTpR"].InnerText);
							this.mRarityTpUp[ (int)eRARITY_TYPE.HR ] = int.Parse(node2["RarityTpHR"].InnerText);
							this.mRarityTpUp[ (int)eRARITY_TYPE.SR ] = int.Parse(node2["RarityTpSR"].InnerText);
							this.mRarityTpUp[ (int)eRARITY_TYPE.SSR ] = int.Parse(node2["RarityTpSSR"].InnerText);
							this.mRarityTpUp[ (int)eRARITY_TYPE.LR ] = int.Parse(node2["RarityTpLR"].InnerText);
							
							this.mRecoveryCount = int.Parse(node2["RecoveryCount"].InnerText);
							// For example, RecoveryRate 25 becomes 0.25f.
							this.mRecoveryRate = int.Parse(node2["RecoveryRate"].InnerText) * 0.01f;
						} // END IF
                    }
                }
            }
        }
    }

    /// <summary>
    /// 初期SPの取得
    /// </summary>
    /// <returns></returns>
    public int GetStartSp()
    {
        return this.mStartSp;
    }

    /// <summary>
    /// ユニット索敵範囲の初期値倍率の取得
    /// </summary>
    /// <returns></returns>
    public float GetUnitAttackRangeStartRate()
    {
        return this.mUnitAttackRangeStartRate;
    }

    /// <summary>
    /// ユニット成長値加算率の取得
    /// </summary>
    /// <returns></returns>
    public float GetUnitParamUpRate()
    {
        return this.mUnitParamUpRate;
    }

    /// <summary>
    /// ユニット現在HP回復率の取得
    /// </summary>
    /// <returns></returns>
    public float GetUnitLifeRecoveryRate()
    {
        return this.mUnitLifeRecoveryRate;
    }

    /// <summary>
    /// BOOST時間初期値倍率の取得
    /// </summary>
    /// <returns></returns>
    public float GetStartBoostRate()
    {
        return this.mStartBoostRate;
    }

    /// <summary>
    /// BOOST時間初期時SPの取得
    /// </summary>
    /// <returns></returns>
    public int GetStartBoostSp()
    {
        return this.mStartBoostSp;
    }

    /// <summary>
    /// BOOST時間加算倍率の取得
    /// </summary>
    /// <returns></returns>
    public float GetAddBoostRate()
    {
        return this.mAddBoostRate;
    }

    /// <summary>
    /// BOOST時間加算時SPの取得
    /// </summary>
    /// <returns></returns>
    public int GetAddBoostSp()
    {
        return this.mAddBoostSp;
    }

    /// <summary>
    /// 基本ウェーブ時間の取得
    /// </summary>
    /// <returns></returns>
    public float GetBaseWaveTime()
    {
        return this.mBaseWaveTime;
    }

    /// <summary>
    /// 次ウェーブ最大時間の取得
    /// </summary>
    /// <returns></returns>
    public float GetMaxNextWaveTime()
    {
        return this.mMaxNextWaveTime;
    }

    /// <summary>
    /// レアリティ別アクションウェイトの取得
    /// </summary>
    /// <param name="eType">レアリティタイプ</param>
    /// <returns></returns>
    public int GetRarityWaitCount(eRARITY_TYPE eType)
    {
        // Any enum value from N to LR is a valid index, and MAX or larger is outside the array.
        return this.mRarityWaitCount[(int)eType];
    }

    /// <summary>
    /// レアリティ別TP加算率の取得
    /// </summary>
    /// <param name="eType">レアリティタイプ</param>
    /// <returns></returns>
    public int GetRarityTpUp(eRARITY_TYPE eType)
    {
        return this.mRarityTpUp[(int)eType];
    }

    /// <summary>
    /// レアリティ無し時のXX(回復)回目とYY(回復)回目の更新時の取得
    /// </summary>
    /// <returns></returns>
    public int GetRecoveryCount()
    {
        return this.mRecoveryCount;
    }

    /// <summary>
    /// レアリティ無し時の回復率
    /// </summary>
    /// <returns></returns>
    public float GetRarityRate()
    {
        // Returns the recovery fraction loaded from RecoveryRate, such as 0.25 for 25.
        return this.mRecoveryRate;
    }

}

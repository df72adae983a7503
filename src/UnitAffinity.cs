/*
 * Holds a square table of affinity rates indexed by acting and target army type, loaded from the
 * UnitAffinity XML resource. The constructor only allocates a zeroed eARMY_TYPE.Max by
 * eARMY_TYPE.Max array, so GetAffinityRate returns 0 until SetAffinityData has run.
 */
using UnityEngine;
using System.Xml;
using System.Globalization;

//! ユニット相性クラス
/*! ユニットの相性データの管理をするクラス.
 */
public class UnitAffinity{

    private float[,] AffinityRate;

    // コンストラクタ.
    public UnitAffinity() {
        AffinityRate = new float[ (int)eARMY_TYPE.Max , (int)eARMY_TYPE.Max ];
    }

    /*! reference file : Xml/Battle/UnitAffinity.xml */
    /*! setAffinityData
     *  相性ファイルを読み配列に入れる.
     */
    public void SetAffinityData()
    {
		XmlDocument pXmlDocument = null;
		
		TextAsset pText = (TextAsset)Resources.Load("Xml/Battle/UnitAffinity", typeof(TextAsset));
		pXmlDocument = new XmlDocument();
		// A null resolver keeps the parser from fetching external DTDs or entities.
		pXmlDocument.XmlResolver = null;
		pXmlDocument.LoadXml(pText.text);
        // Only children of the document's first node are scanned, so that node has to be the root
        // element holding the Unit nodes.
        XmlNode rootns = pXmlDocument.FirstChild;
        foreach (XmlNode ns in rootns.ChildNodes)
        {
            if (ns.Name != "Unit") continue;
            for (int i = 0; i < (int)eARMY_TYPE.Max; i++)
            {
                foreach (XmlNode cns in ns.ChildNodes)
                {
                    // Each child of a Unit node whose Index attribute equals row i fills that
                    // row's eight columns; rows with no match stay 0, and a later duplicate Index
                    // overwrites an earlier one.
                    if (cns.Attributes["Index"].Value == i.ToString())
                    {
                        AffinityRate[i, 0] = float.Parse(cns["soldierRate"].InnerText, CultureInfo.InvariantCulture);
                        AffinityRate[i, 1] = float.Parse(cns["lancerRate"].InnerText, CultureInfo.InvariantCulture);
                        AffinityRate[i, 2] = float.Parse(cns["archerRate"].InnerText, CultureInfo.InvariantCulture);
                        AffinityRate[i, 3] = float.Parse(cns["knightRate"].InnerText, CultureInfo.InvariantCulture);
                        AffinityRate[i, 4] = float.Parse(cns["wizardRate"].InnerText, CultureInfo.InvariantCulture);
                        AffinityRate[i, 5] = float.Parse(cns["berserkerRate"].InnerText, CultureInfo.InvariantCulture);
                        AffinityRate[i, 6] = float.Parse(cns["aerialRate"].InnerText, CultureInfo.InvariantCulture);
                        AffinityRate[i, 7] = float.Parse(cns["evolveRate"].InnerText, CultureInfo.InvariantCulture);
                    }
                }
            }
        }
    }

    /*! 相性Rateを返す */
    public float GetAffinityRate( eARMY_TYPE eMyArmy, eARMY_TYPE eTargetArmy )
    {
        // Row is the acting army and column the target, matching the soldier-to-evolve column
        // order used when loading.
        return AffinityRate[(int)eMyArmy, (int)eTargetArmy];
    }
}

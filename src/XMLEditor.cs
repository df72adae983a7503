/*
 * Loads the Xml/Battle/DataGeneral text asset once in Awake and answers lookups by index;
 * GetDataGeneral and getDataGeneral return the same result.
 */
using UnityEngine;
using System.Xml;
using System.Globalization;

public class XMLEditor : MonoBehaviour
{
	private XmlDocument	xmlDataGeneral;

	public sGeneralParam GetDataGeneral( int idGeneral )
	{
		return getDataGeneral( idGeneral );
	}

	/// <summary>
	/// Scans the first node's children in order and fills the result from the first child whose
	/// Index attribute text equals idGeneral; the match is textual, so 5 matches "5" but not "05".
	/// If none matches, a freshly constructed sGeneralParam is returned.
	/// </summary>
	public sGeneralParam getDataGeneral( int idGeneral )
	{
		sGeneralParam sGeneralData = new sGeneralParam();

		XmlNode xmlStageList	= xmlDataGeneral.FirstChild;
		foreach( XmlNode xmlStage in xmlStageList.ChildNodes )
		{
			if( xmlStage.Attributes["Index"].Value == idGeneral.ToString() )
			{
				sGeneralData.paramID					= int.Parse( xmlStage["paramID"].InnerText );
				sGeneralData.paramImageID				= int.Parse( xmlStage["paramImageID"].InnerText );
				sGeneralData.paramHp					= int.Parse( xmlStage["paramHp"].InnerText );
				sGeneralData.paramDefense				= int.Parse( xmlStage["paramDefense"].InnerText );
				// Floats use the invariant culture so a decimal point parses the same under any
				// device locale.
				sGeneralData.paramBulletHitRange		= float.Parse( xmlStage["paramBulletHitRange"].InnerText, CultureInfo.InvariantCulture );
				sGeneralData.paramObjectHitRange		= float.Parse( xmlStage["paramObjectHitRange"].InnerText, CultureInfo.InvariantCulture );
				sGeneralData.paramPriorityOffset		= float.Parse( xmlStage["paramPriorityOffset"].InnerText, CultureInfo.InvariantCulture );
				sGeneralData.paramIconOffset			= float.Parse( xmlStage["paramIconOffset"].InnerText, CultureInfo.InvariantCulture );
				sGeneralData.paramHpBarOffset			= float.Parse( xmlStage["paramHpBarOffset"].InnerText, CultureInfo.InvariantCulture );


				return sGeneralData;
			}
		}
		return sGeneralData;
	}

	void Awake()
	{
		TextAsset	textAsset;

		textAsset	= Resources.Load( "Xml/Battle/DataGeneral", typeof( TextAsset ) ) as TextAsset;
		xmlDataGeneral	= new XmlDocument();
		xmlDataGeneral.LoadXml( textAsset.text );
	}
}

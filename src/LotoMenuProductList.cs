/*
 * Shows the lineup of a draw and its probability info. Initialize requests the lineup for
 * GachaListID, then fetches a probability XML. The status bar then gets either a plain return
 * button or one that opens a probability popup. Begin prepares a pool of ten ProductNode rows and
 * sizes the scroll content to the lineup length. Each frame, Update hides pool rows outside the
 * visible range and assigns free rows to visible indices, so no more than ten rows exist however
 * long the lineup is.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using CalreTo.SummonRoad;
using MyPage;
using UnityEngine;

public class LotoMenuProductList : MenuBaseSingleton< LotoMenuProductList >
{
	/// <summary>
	/// Row pitch in local units; content height is this times the lineup length.
	/// </summary>
	const int NodeHeight = 148;
	/// <summary>
	/// Pool size; ViewNum rows are filled each frame starting from the top visible index.
	/// </summary>
	const int NodeNum = 10;
	const int ViewNum = 5;

	/// <summary>
	/// These defaults are restored by each Initialize and overwritten from the XML only when disp
	/// is non-zero.
	/// </summary>
	private int[] rarity = { 1, 1, 1 };
	private float[] prob = new float[3];
	private string sentence = "確率の説明を載せるよ";
	private int disp;

	[SerializeField] private ProductNode m_Prefab;
	[SerializeField] private Transform m_Pivot;
	[SerializeField] private UIPanel m_Panel;
	[SerializeField] private UIWidget m_Widget;
	[SerializeField] private UIScrollView m_ScrollView;

	private List< ProductNode > m_Nodes = new List<ProductNode>();
	private List< int > m_UseIndex = new List<int>();

	private bool m_IsGetLineup;

	/// <summary>
	/// Must be set before Initialize, which sends it to GetGachaLineup.
	/// </summary>
	public int GachaListID = -1;

	/// <summary>
	/// Used by Prev and handed to the status bar; when null, Prev falls back to
	/// MyPageTransControl.Back.
	/// </summary>
	public Action m_ReturnAction;

	public static LotoMenuProductList GetInstance()
	{
		return MenuBaseSingleton< LotoMenuProductList >.GetInstance("Prefabs/MyPage/Loto/ProductListMenu");
	}

	protected override void Awake()
	{
		base.Awake();
		gameObject.SetActive( false );
	}

	public override void Initialize()
	{
		m_IsGetLineup = false;
		disp = 0;
		prob = new float[3];
		rarity = new int[] { 1, 1, 1 };
		sentence = "確率の説明を載せるよ";

		Action get_gacha_lineup = null;
		get_gacha_lineup = ()=>
		{
			WaitIcon.Go( 0.8f );
			// The XML request starts only after the lineup arrives; m_IsGetLineup is set first, so
			// Begin can run before the status bar is configured.
			dataContainer.Cm.setTask( dataContainer.Con.GetGachaLineup( GachaListID, GetGachaLineupRes => {
				Debug.Log( "GetGachaLineup Complete.\n" );
				WaitIcon.Stop();
				dataContainer.Cm.finish();
				
				dataContainer.GachaCardList = GetGachaLineupRes.GachaList.ToArray();
				
				m_IsGetLineup = true;

				Action get_xml = null;
				get_xml = ()=>
				{
					WaitIcon.Go( 0.8f );
					
					dataContainer.Cm.setTask( dataContainer.Con.GetLayoutXml( "LotoParcentage.xml" , GetLayoutXmlRes =>{
						WaitIcon.Stop();
						dataContainer.Cm.finish();
						
						if(GetLayoutXmlRes.Rescode == 0)
						{
							Debug.Log( GachaListID.ToString() );
							DecompressSwitching(GetLayoutXmlRes.XmlData, GachaListID);
							
							DispParcentage();
						}
						else
						{
							// A non-zero rescode skips parsing, leaving disp at the 0 set in
							// Initialize, so only the return button appears.
							DispParcentage();
						}
						
					}, PopupError.GetHandler( get_xml ), ()=>{}, WaitIcon.Progress ) );
				};
				get_xml();
				
			}, PopupError.GetHandler( get_gacha_lineup ), ()=>{}, WaitIcon.Progress ) );
		};
		get_gacha_lineup();
	}

	public override bool IsInitializeEnd()
	{
		return m_IsGetLineup;
	}

	public override void Begin()
	{
		gameObject.SetActive( true );

		MenuFrame.SetTitlePlate( MenuFrame.TitlePlateType.LotoList );

		ProductNode prefab = Resources.Load< ProductNode >( "Prefabs/MyPage/Loto/ProductNode" );
		// The pool grows only up to NodeNum; later Begins reuse the existing nodes.
		for ( int i = m_Nodes.Count ; i < NodeNum ; ++i )
		{
			ProductNode node = (ProductNode)GameObject.Instantiate( prefab );
			node.transform.parent = m_Pivot;
			node.transform.localScale = Vector3.one;
			node.transform.localPosition = Vector3.zero;
			m_Nodes.Add( node );
			m_UseIndex.Add( -1 );
		}
		
		// All rows are hidden and released so that the next Update reassigns them from scratch.
		for ( int i = 0 ; i < m_Nodes.Count ; ++i )
		{
			m_Nodes[ i ].gameObject.SetActive( false );
			m_UseIndex[ i ] = -1;
		}
		
		if ( dataContainer.GachaCardList != null )
		{
			// For example, 12 entries give a height of 1776, and the next line places the widget
			// at y -888 + 74 = -814.
			m_Widget.height = NodeHeight * dataContainer.GachaCardList.Length;
		}
		else
		{
			m_Widget.height =  0;
		}
		m_Widget.transform.localPosition = new Vector3(0, -m_Widget.height/2 + 74, 0 );

		m_ScrollView.ResetPosition();

		BackGroundManager.SetBG((int)BackGroundManager.BGType.MYPAGE_LOTO);
	}

	public override void End()
	{
		gameObject.SetActive( false );
	}

	public override bool Prev()
	{
		if ( LotoMenu.GetInstance().IsOpenAlretMessageWindow() )
		{
			return false;
		}
		
		CommonAudio.PlaySE( CommonAudio.SE.CANCEL );

		if ( m_ReturnAction != null )
		{
			m_ReturnAction();
		}
		else
		{
			MyPageTransControl.Instance.Back();
		}
		return true;
	}

	void Update()
	{
		// Runs first so rows leaving the view are freed before the visible indices claim free
		// rows.
		InactiveChat();
		ActivateChat();
	}

	private void ActivateChat()
	{
		if ( dataContainer.GachaCardList == null || dataContainer.GachaCardList.Length == 0 )
		{
			return;
		}
		
		int view_top_index = GetViewTopNodeIndex();
		
		for ( int i = 0 ; i < ViewNum ; ++i )
		{
			int node_index = view_top_index + i;
			SetNode( node_index );
		}
	}
	
	private void InactiveChat()
	{
		if ( dataContainer.GachaCardList == null || dataContainer.GachaCardList.Length == 0 )
		{
			return;
		}
		
		int view_top_index = GetViewTopNodeIndex();
		
		// For example, with the top index at 10 and 12 entries, 14 is clamped to 11; free rows
		// hold -1, which is below any top index, so they are simply hidden again.
		int view_end = view_top_index + ViewNum - 1;
		if ( view_end >= dataContainer.GachaCardList.Length )
		{
			view_end = dataContainer.GachaCardList.Length - 1;
		}
		
		for ( int i = 0 ; i < m_UseIndex.Count ; ++i )
		{
			if ( m_UseIndex[i] < view_top_index || m_UseIndex[i] > view_end )
			{
				m_UseIndex[ i ] = -1;
				m_Nodes[i].gameObject.SetActive( false );
			}
		}
	}

	/// <summary>
	/// Indices outside the lineup are ignored, which covers the last rows near the end of the list.
	/// </summary>
	private void SetNode( int index )
	{
		if ( index < 0 || index >= dataContainer.GachaCardList.Length )
		{
			return;
		}
		
		float y = index * NodeHeight;
		y = -y;
		
		//もしすでにそのノードが使用中なら、位置だけ合わせる
		for ( int i = 0 ; i < m_UseIndex.Count ; ++i )
		{
			if ( m_UseIndex[i] == index )
			{
				m_Nodes[i].transform.localPosition = new Vector3( 0, y, 0 );
				return;
			}
		}
		
		//空きのあるノードを探す
		int free_index = FreeIndex();
		// With every row in use, this index is skipped until a later frame frees one.
		if ( free_index == -1 )
		{
			return;
		}
		
		//空きのあるノードに対してセットして保持する
		m_UseIndex[ free_index ] = index;
		m_Nodes[ free_index ].Set( dataContainer.GachaCardList[ index ] );
		
		m_Nodes[ free_index ].transform.localPosition = new Vector3(0, y, 0 );
		m_Nodes[ free_index ].gameObject.SetActive( true );
	}

	private int FreeIndex()
	{
		for ( int i = 0 ; i < m_UseIndex.Count ; ++i )
		{
			if ( m_UseIndex[ i ] == -1 )
			{
				return i;
			}
		}
		return -1;
	}

	private int GetViewTopNodeIndex()
	{
		// Panel y minus 296, clamped at 0, divided by the row height; for example, y 600 gives 304
		// / 148 = index 2.
		int y = (int)m_Panel.transform.localPosition.y - 296;
		if ( y < 0 )
		{
			y = 0;
		}
		
		int index = y / NodeHeight;
		return index;
	}

	void DecompressSwitching( string xml_text, int gachaID )
	{
		Debug.Log(xml_text);
		XmlDocument xmlDoc = new XmlDocument();
		// With a null resolver, the parser does not fetch external resources referenced by the
		// XML.
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(xml_text);
		XmlElement root = xmlDoc.DocumentElement;
		
		// Only version "0.1" is parsed; any other version leaves the defaults, and a missing
		// Version element throws on InnerText.
		string xml_version = root["Version"].InnerText;

		switch(xml_version)
		{
		case "0.1":
			DecompressXmlVer_0_1(xml_text, gachaID);
			break;
		}
	}

	void DecompressXmlVer_0_1( string xml_text, int gachaID )
	{
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(xml_text);
		XmlElement root = xmlDoc.DocumentElement;
		XmlNodeList xml_data_list = root.GetElementsByTagName("LotoData");

		// Only the first LotoData element is ever used: disp 0 returns with the defaults kept,
		// otherwise its fields are read and the method returns.
		for(int i = 0; i < xml_data_list.Count; i++)
		{
			XmlNode data = xml_data_list[i];

			disp = 0;
			disp = int.Parse( data["disp"].InnerText );
			if(disp == 0)
			{
				return;
			}

			Debug.Log("xml disp:" + disp.ToString());

			// Invariant culture makes "0.5" parse the same on any device locale.
			prob[0] = float.Parse( data["probability1"].InnerText, CultureInfo.InvariantCulture );
			prob[1] = float.Parse( data["probability2"].InnerText, CultureInfo.InvariantCulture );
			prob[2] = float.Parse( data["probability3"].InnerText, CultureInfo.InvariantCulture );

			rarity[0] = int.Parse( data["rarity1"].InnerText );
			rarity[1] = int.Parse( data["rarity2"].InnerText );
			rarity[2] = int.Parse( data["rarity3"].InnerText );

			sentence = data["sentence"].InnerText;
			// Turns literal backslash-n sequences in the XML text into real line breaks.
			sentence = sentence.Replace("\\n", "\n");
			return;
		}
	}

	private void DispParcentage()
	{
		Debug.Log("disp:" + disp.ToString());
		// disp 0 gives a plain return button; otherwise the percentage button opens a popup with
		// the parsed prob, rarity and sentence.
		if(disp == 0)
		{
			MenuStatusBar.GetInstance().SetMoneyJuelBar_Return( m_ReturnAction );
		}
		else
		{
			MenuStatusBar.GetInstance().SetParcentage( m_ReturnAction, ()=>{
					CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
					PopupPercentage.Builder builder_ = new PopupPercentage.Builder();
					builder_.SetProb(prob).SetRarelity(rarity).SetSentence(sentence).open();
				});
		}
	}
}

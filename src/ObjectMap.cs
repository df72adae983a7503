/*
 * Builds the fixed tile scenery of a battle map from an XML file selected by mBgID and mPatternNo.
 * Start reads the map width and records each tileset's first tile number by name. For layers whose
 * name contains BaseMap or UpperMap, it walks the comma-separated tile numbers row by row and
 * clones one sprite object per non-zero tile under the main panel, so the tiles move with the
 * panel. Rows 0, 1 and 2 sit at y 320, 0 and -320, and columns step 128 along x. Base tiles go at
 * z 985 and upper tiles at z 10. SetBGID and SetPatternNo must be called before Start.
 */
using Battle;
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class ObjectMap : MonoBehaviour {

	/// <summary>
	/// Horizontal spacing between tile columns.
	/// </summary>
	private const float BG_BLOCK_SIZE = 128.0f;

	BattleManager_Script 	mBattleManager;

	Transform				mPanelMain;
	TextAsset				mTextData;
	int						mBgID;
	int						mPatternNo;

	// Use this for initialization
	void Start () {
		GameObject			lo_MapObj;
		Sprite[] 			lo_SpriteArray;
		int 				li_XCnt,li_YCnt,li_Width;
		
		mBattleManager = GameObject.Find("BattleManager").transform.GetComponent<BattleManager_Script>();
		mPanelMain = mBattleManager.GetPanelMainTransform();
		lo_MapObj = Resources.Load("OnRom/BattleData/Bg/BattleBg" + mBgID + "/BattleBg" + mBgID + "b") as GameObject;
		lo_SpriteArray = Resources.LoadAll<Sprite>("OnRom/BattleData/Bg/BattleBg" + mBgID + "/Texture/tx_BattleBg" + mBgID + "b");
		Dictionary<string, int>	lDictionary = new Dictionary<string, int>();
		// The file name combines background ID and pattern: ID 2 with pattern 1 loads
		// Xml/Battle/BaseMap2_1.
		mTextData = Resources.Load("Xml/Battle/BaseMap" + mBgID + "_" + mPatternNo) as TextAsset;
		XmlDocument lo_XmlData = new XmlDocument();
		lo_XmlData.Load(new System.IO.StringReader(mTextData.text));
		XmlNodeList lo_XmlList = lo_XmlData.DocumentElement.ChildNodes;
		XmlNode lo_WidthNode = lo_XmlData.SelectSingleNode("map");
		// Number of tiles per row; both layer loops use it to wrap the column counter into the
		// next row.
		li_Width = int.Parse(lo_WidthNode.Attributes["width"].InnerText);

		// データ取得
		foreach(XmlNode lo_XmlNode in lo_XmlList){
			switch(lo_XmlNode.Name){
			case "tileset" :
					// Maps each tileset name to its first tile number; Dictionary.Add throws
					// ArgumentException if two tilesets share a name.
					lDictionary.Add(lo_XmlNode.Attributes["name"].InnerText,int.Parse(lo_XmlNode.Attributes["firstgid"].InnerText));
					break;
			case "layer" :
					// データ解析
					if(lDictionary.ContainsKey("BaseMapTip")){
						if(lo_XmlNode.Attributes["name"].InnerText.IndexOf("BaseMap") != (-1)){
							XmlNode lo_Node = lo_XmlNode.SelectSingleNode("data");
							string lstring_Data = lo_Node.InnerText;
							li_XCnt = 0;
							li_YCnt = 0;
							// Cells are read row-major: with width 4, the fifth number is column 0
							// of row 1.
							foreach(string ls_Str in lstring_Data.Split(","[0])){
								int li_ItemNum = int.Parse(ls_Str);
								// Zero marks an empty cell. Nothing is created for it, but the
								// column counter still advances.
								if(!li_ItemNum.Equals(0)){
									// The tile number minus the first tile number gives the sprite
									// suffix: with a first tile number of 1, tile 5 in row 0
									// selects ..._Left_4.
									int li_Index = int.Parse(ls_Str) - lDictionary["BaseMapTip"];
									GameObject lo_Map = Instantiate(lo_MapObj) as GameObject;
									lo_Map.transform.parent = mPanelMain;
									Vector3 lo_MapPos = new Vector3();
									// The row picks both the sprite family (Left, Center, Right)
									// and the y position. Rows past 2 get neither, so they stay at
									// y 0 with whatever sprite the prefab carries.
									switch (li_YCnt) {
									case 0:	lo_Map.GetComponent<SpriteRenderer>().sprite = System.Array.Find(lo_SpriteArray, sprite => sprite.name.Equals("tx_BattleBg" + mBgID + "b_Left_" + li_Index));
											lo_MapPos.y = 320.0f;
											break;
									case 1:	lo_Map.GetComponent<SpriteRenderer>().sprite = System.Array.Find(lo_SpriteArray, sprite => sprite.name.Equals("tx_BattleBg" + mBgID + "b_Center_" + li_Index));
											lo_MapPos.y = 0.0f;
											break;
									case 2:	lo_Map.GetComponent<SpriteRenderer>().sprite = System.Array.Find(lo_SpriteArray, sprite => sprite.name.Equals("tx_BattleBg" + mBgID + "b_Right_" + li_Index));
											lo_MapPos.y = -320.0f;
											break;
									default:
											break;
									}
									// Column 3 lands at x 384.
									lo_MapPos.x = (li_XCnt) * BG_BLOCK_SIZE;
									// Base tiles get z 985 and upper tiles get z 10, which
									// separates the two layers in depth.
									lo_MapPos.z = 985.0f;
									lo_Map.transform.localPosition = lo_MapPos;
								}
								li_XCnt++;
								// Reaching the width starts the next row.
								if(li_XCnt == li_Width){
									li_XCnt = 0;
									li_YCnt++;
								}
							}
						}
						
						// Tested separately from BaseMap. Upper tiles use the Upper sprite family
						// in every row, and only their y depends on the row.
						if(lo_XmlNode.Attributes["name"].InnerText.IndexOf("UpperMap") != (-1)){
							XmlNode lo_Node = lo_XmlNode.SelectSingleNode("data");
							string lstring_Data = lo_Node.InnerText;
							li_XCnt = 0;
							li_YCnt = 0;
							foreach(string ls_Str in lstring_Data.Split(","[0])){
								int li_ItemNum = int.Parse(ls_Str);
								if(!li_ItemNum.Equals(0)){
									int li_Index = int.Parse(ls_Str) - lDictionary["BaseMapTip"];
									GameObject lo_Map = Instantiate(lo_MapObj) as GameObject;
									lo_Map.transform.parent = mPanelMain;
									lo_Map.GetComponent<SpriteRenderer>().sprite = System.Array.Find(lo_SpriteArray, sprite => sprite.name.Equals("tx_BattleBg" + mBgID + "b_Upper_" + li_Index));
									Vector3 lo_MapPos = new Vector3();
									switch (li_YCnt) {
									// Same row-to-y mapping as the base layer; rows past 2 stay at
									// y 0.
									case 0:		lo_MapPos.y = 320.0f;
												break;
									case 1:		lo_MapPos.y = 0.0f;
												break;
									case 2:		lo_MapPos.y = -320.0f;
												break;
									default:	break;
									}
									lo_MapPos.x = (li_XCnt) * BG_BLOCK_SIZE;
									lo_MapPos.z = 10.0f;
									lo_Map.transform.localPosition = lo_MapPos;
								}
								li_XCnt++;
								if(li_XCnt == li_Width){
									li_XCnt = 0;
									li_YCnt++;
								}
							}
						}
						
					}
				break;		// layer progress END.

			}	// switch lo_XmlNodeName.Name progress END.

		}	// foreach progress END.

	}

	public void SetBGID(int ID){
		mBgID = ID;
	}
	
	public int GetBGID(){
		return mBgID;
	}

	public void SetPatternNo(int No){
		mPatternNo = No;
	}
	
	public int GetPatternNo(){
		return mPatternNo;
	}

}

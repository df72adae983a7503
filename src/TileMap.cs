/*
 * Builds the battle stage once at scene start from two tile-map XML strings: a map document and an
 * enemy formation document. Start first reads the map size. It then walks each map layer: Boss
 * layers spawn boss units, MapAttr and Touch layers become per-tile arrays, and PointN layers
 * become a march path with outward offsets and an enclosing circle. Next it spawns enemies wave by
 * wave from EnemyWaveN layers, gives quest items and badges to bosses or enemies, and applies raid
 * flags. Last, it enables scrolling and signals the battle manager. MapToGamePos turns tile cells
 * into game positions for every placement.
 */
using Battle;
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;

/// <summary>
/// All work happens in Start. mBattleManager and mBaseScrollMap must be assigned before Start runs,
/// and the getters below only return meaningful values once Start has finished.
/// </summary>
public class TileMap : MonoBehaviour
{
	/// <summary>
	/// Receives every created unit and every per-layer table. It is used from the first step of
	/// Start onward.
	/// </summary>
	public	BattleManager_Script	mBattleManager;
	/// <summary>
	/// Enabled only at the very end of Start, so scrolling begins after all units are placed.
	/// </summary>
	public	BaseScrollMap			mBaseScrollMap;
	
	/// <summary>
	/// Rotation angle used to turn path edge directions into perpendicular normals.
	/// </summary>
	private const float	RIGHT_ANGLE = 90f;							// ４分の１周
	/// <summary>
	/// Fraction of tile height used as the outward offset for path points. With a 64-unit tile
	/// height the offset is 64 × 0.45 = 28.8.
	/// </summary>
	private const float	HALF_MARGIN	= 0.45f;						// マージンを考慮した上での攻撃発生値
	public	const float LIMIT_TOP	= -90f;
	public	const float	LIMIT_BOTTOM = 170f;
	/// <summary>
	/// Being 0, adding this to spawn Y values leaves them unchanged.
	/// </summary>
	private const float LIMIT_OFFSET_Y = 0f;
	
	/// <summary>
	/// Map size in tiles and tile size in game units, read from the map root attributes. They stay
	/// 0 until Start runs.
	/// </summary>
	private int		mTileMapWidth = 0;
	private int 	mTileMapHeight = 0;
	private int		mTileTipWidth = 0;
	private int 	mTileTipHeight = 0;
	/// <summary>
	/// Set in Start to tile height × HALF_MARGIN.
	/// </summary>
	private float	mTileTipHalfHeightMargin = 0;
	private string	mTilemap;
	private string	mEnemyWaveData;
	/// <summary>
	/// Four corners of the march-limit rectangle, indexed by the BattleRaceLimitedMap constants.
	/// They are filled in while layers are processed.
	/// </summary>
	private Vector2[]	mPostRaceLimited = new Vector2[4];
	
	public int GetMapWidth(){ return mTileMapWidth; }
	public int GetMapHeight(){ return mTileMapHeight; }
	public int GetTipWidth(){ return mTileTipWidth; }
	public int GetTipHeight(){ return mTileTipHeight; }
	
	/// <summary>
	/// No range check, so the index must fall within the four-slot array.
	/// </summary>
	public Vector2 GetPostRaceLimited( int indexPoint ) { return mPostRaceLimited[indexPoint]; }
	
	// Use this for initialization
	void Start ()
	{
		// Both XML strings come from the shared dataContainer and must be loaded before this
		// component starts.
		mTilemap = dataContainer.MapXml;
		mEnemyWaveData = dataContainer.FormationXml;
		
		// Holds the smallest start column among bosses found in the current layer. It is reset to
		// 999999 for each layer.
		int nXmlGid;
		int	iWidth;
		int iHeight;
		// tilemapの情報取得
		
		// TilesetのNameとGidを取得
		Dictionary<string, int> TileSetList = new Dictionary<string, int>();
		// 敵配置のTilesetのNameとGidを取得
		Dictionary<string, int> EnemyTileSetList = new Dictionary<string, int>();
		
		XmlDocument xmlDoc = new XmlDocument();
		// Malformed XML throws here, and the rest of Start does not run.
		xmlDoc.Load(new StringReader(mTilemap));
		
		XmlNodeList items = xmlDoc.DocumentElement.ChildNodes;
		// XPath lookup of the root "map" element. A document with a differently named root gives
		// null, and the attribute reads below would then throw.
		XmlNode map = xmlDoc.SelectSingleNode("map");
		
		XmlDocument xmlEneDoc = new XmlDocument();
		xmlEneDoc.Load(new StringReader(mEnemyWaveData));
		
		XmlNodeList items2 = xmlEneDoc.DocumentElement.ChildNodes;
		
		// Int32.Parse throws on a missing or non-numeric attribute, which stops the whole stage
		// build.
		mTileMapWidth = Int32.Parse(map.Attributes["width"].InnerText);
		mTileMapHeight = Int32.Parse(map.Attributes["height"].InnerText);
		mTileTipWidth = Int32.Parse(map.Attributes["tilewidth"].InnerText);
		mTileTipHeight = Int32.Parse(map.Attributes["tileheight"].InnerText);
		
		// One entry per tile, for example 30 × 10 = 300.
		mBattleManager.CreateMapList(mTileMapWidth * mTileMapHeight);
		
		mTileTipHalfHeightMargin = mTileTipHeight * HALF_MARGIN;
		
		// Layers look up tileset first gids by name. A tileset that appears after the layer using
		// it is not yet in TileSetList, and the lookup throws KeyNotFoundException.
		foreach (XmlNode item in items)
		{
			switch(item.Name)
			{
				case "tileset" :
					// Dictionary.Add throws on a duplicate tileset name.
					TileSetList.Add(item.Attributes["name"].InnerText, 
										  Int32.Parse(item.Attributes["firstgid"].InnerText));
					
					break;
					
				case "layer" :
					nXmlGid = 999999;
					
					// Substring match, so any layer whose name contains "Boss" is treated as a
					// boss layer.
					if(item.Attributes["name"].InnerText.IndexOf("Boss") != -1)
					{
						XmlNode data = item.SelectSingleNode("data");
						string mapData = data.InnerText;
						
						iWidth = 0;
						iHeight = 0;
						
						if(TileSetList.ContainsKey("Boss"))
						{
						// CSV entries are in row-major order. iWidth and iHeight advance on every
						// entry, zeros included, and wrap to the next row at mTileMapWidth.
						foreach(string val in mapData.Split(','))
						{
							if(!val.Trim().Equals("0"))
							{
								// numを元にボスを出現
								int	num = Int32.Parse(val) - TileSetList["Boss"];
								
								// The prefab clone becomes a child of a new empty container that
								// carries the BossUnit component.
								GameObject unit
									= Instantiate( mBattleManager.mBattleRoot.mBossUnitObj[num],
													new Vector3(0,0,0), 
													Quaternion.identity ) as GameObject;
								unit.SetActive( true );
								
								GameObject attr = new GameObject();
								attr.name = "Boss" + num;
								attr.AddComponent<BossUnit>();
								unit.transform.parent = attr.transform;
								
								BossUnit attr_unit = attr.transform.GetComponent<BossUnit>();
								
								attr_unit.SetBossFirstInit( mBattleManager );
								attr_unit.SetChildrenObject( unit );
								
								attr_unit.SetBossParam( mBattleManager.mBattleRoot.mBossParam[ num ] );
								attr_unit.SetDropItemParam( mBattleManager.mBattleRoot.mBossDropItemParam[ num ] );

								// A DamageFixPosition is preferred. DamagePosition is only looked
								// up when SetDamageFixPosition returns false.
								if ( ! attr_unit.SetDamageFixPosition(
									unit.transform.GetComponentInChildren<DamageFixPosition>() ))
								{
									attr_unit.SetDamagePosition(
										unit.transform.GetComponentInChildren<DamagePosition>() );
								}
								// Bullet params are attached only when the boss has a non-negative
								// bullet id.
								if ( mBattleManager.mBattleRoot.mBossParam[ num ].paramBulletID > -1 )
								{
									attr_unit.SetBulletParam(
										mBattleManager.mBattleRoot.mBossBulletParam[ num ],
										attr_unit.GetArmyType(),
										attr_unit.GetElementType());
								}
							
								float pos_x = 0;
								float pos_y = 0;
								
								MapToGamePos(iWidth, iHeight, out pos_x, out pos_y);
								
								pos_y += LIMIT_OFFSET_Y;
								// The boss's own Y offset is subtracted so that its placement is
								// adjusted from the cell centre.
								attr.transform.localPosition = new Vector3(pos_x, pos_y - attr_unit.GetOffsetY(), 0);
							
								// The current boss count is both the slot and the ID. It is
								// incremented only afterwards by AddBossCount, so slots fill 0, 1,
								// 2, and so on.
								mBattleManager.SetBossUnit( mBattleManager.GetBossCount(), attr_unit );
								attr_unit.SetID( mBattleManager.GetBossCount() );
								attr_unit.SetBasePos();
								attr_unit.ForceCalcInitPos();
								attr_unit.SetStartMapX( iWidth );
								
								// Records the leftmost boss column seen in this layer.
								if( nXmlGid > iWidth )
								{
									nXmlGid = iWidth;
								}
								
								mBattleManager.AddBossCount();
								
								mBattleManager.SetBossEnd( false );
							}
							iWidth++;
							
							if(iWidth == mTileMapWidth)
							{
								// 改行時
								iWidth = 0;
								iHeight++;
							}
						}
						}
						
					}
					
					// Runs for every layer, not only boss layers. With more than one boss, each
					// boss whose start column equals this layer's smallest boss column gets
					// SetNonActiveMoveFlag(true). For example, bosses at columns 5 and 12 in one
					// layer flag the boss at column 5.
					if(mBattleManager.GetBossCount() > 1)	//ボスの中で自分が戦闘開始X座標が最小ではなかった場合経由地化
					{
						for( int loop1 = 0; loop1 < mBattleManager.GetBossCount(); loop1++ )
						{
							if( nXmlGid == mBattleManager.GetBossUnit(loop1).GetStartMapX() )
							{
								mBattleManager.GetBossUnit(loop1).SetNonActiveMoveFlag( true );
							}
						}
					}
					
					// Builds a flat, row-major array with one value per tile. Each value is the
					// tile's attribute index, gid minus the MapAttr firstgid.
					if(item.Attributes["name"].InnerText.IndexOf("MapAttr") != -1)
					{
						int nAttrCnt = 0;
						int[] anAttributes = new int[ mTileMapWidth * mTileMapHeight ];
						
						XmlNode data = item.SelectSingleNode("data");
						string mapData = data.InnerText;
						
						iWidth = 0;
						iHeight = 0;
						
						foreach(string val in mapData.Split(','))
						{

							if(int.Parse(val) > 0)
							{
								// numを元に属性追加
								anAttributes[ nAttrCnt ] = Int32.Parse(val) - TileSetList["MapAttr"];
							}
							else
							{
								// -1 marks a tile with no attribute.
								anAttributes[ nAttrCnt ] = -1;
							}
							nAttrCnt++;
							
							iWidth++;
							
							if(iWidth == mTileMapWidth)
							{
								// 改行時
								iWidth = 0;
								iHeight++;
							}
						}
						
						mBattleManager.SetUnitMapAttribute( anAttributes );
					}
					
					// Rectangle spanning the full map width in game units (for example 30 tiles ×
					// 64 = 1920), with fixed Y values of 230 and -150. It is rewritten with the
					// same values for every layer.
					mPostRaceLimited[BattleRaceLimitedMap.MAP_RLIMITED_LU].x = 0;
					mPostRaceLimited[BattleRaceLimitedMap.MAP_RLIMITED_LU].y = 230;
					mPostRaceLimited[BattleRaceLimitedMap.MAP_RLIMITED_RU].x = mTileTipWidth * mTileMapWidth;
					mPostRaceLimited[BattleRaceLimitedMap.MAP_RLIMITED_RU].y = 230;
					mPostRaceLimited[BattleRaceLimitedMap.MAP_RLIMITED_LD].x = 0;
					mPostRaceLimited[BattleRaceLimitedMap.MAP_RLIMITED_LD].y = -150;
					mPostRaceLimited[BattleRaceLimitedMap.MAP_RLIMITED_RD].x = mTileTipWidth * mTileMapWidth;
					mPostRaceLimited[BattleRaceLimitedMap.MAP_RLIMITED_RD].y = -150;
					
					// Layer names are checked for Point0 through Point5 by substring. Each match
					// builds a path from that layer.
					for( int loop1 = 0; loop1 < 6; loop1 ++ )
					{
						string strPoint = "Point" + loop1;	// 例　Point0
						if(item.Attributes["name"].InnerText.IndexOf(strPoint) != -1)
						{
							ArrayList listCircle = new ArrayList();
							ArrayList listPointPeak = new ArrayList();
							ArrayList listPoint = new ArrayList();
							
							XmlNode data = item.SelectSingleNode("data");
							string mapData = data.InnerText;
							
							iWidth = 0;
							iHeight = 0;
							
							foreach(string val in mapData.Split(','))
							{
								// Only non-zero tiles are path points. Their order in the CSV does
								// not matter, because the lists are sorted by id later.
								if(! int.Parse(val).Equals( 0 ) )
								{
									int nGidValue = Int32.Parse(val) - TileSetList["Point"];
									
									//攻撃発生地点の詳細を取得
									float nFwdX = 0;
									float nFwdY = 0;
									
									// A point on a border tile is pushed one tile beyond the map
									// edge. Column 0 becomes -1, the last column becomes
									// mTileMapWidth, and rows are treated the same way, so border
									// path points sit off the map.
									int nBackMapX = iWidth;
									int nBackMapY = iHeight;
									
									if ( 0 == nBackMapX ) {
										nBackMapX = -1;
									}
									else if (( mTileMapWidth - 1 ) == nBackMapX ) {
										nBackMapX = mTileMapWidth;
									}
									
									if ( 0 == nBackMapY ) {
										nBackMapY = -1;
									}
									else if (( mTileMapHeight - 1 ) == nBackMapY ) {
										nBackMapY = mTileMapHeight;
									}
									
									MapToGamePos( nBackMapX, nBackMapY, out nFwdX, out nFwdY );
									// Ids below 50 are ordinary path points. Ids of 50 and above
									// go to the peak list. Both are stored as "id,x,y" strings in
									// invariant culture so they parse back the same under any
									// locale.
									if ( nGidValue < 50 ) {
										listPoint.Add( nGidValue + "," + nFwdX.ToString( CultureInfo.InvariantCulture ) + "," + nFwdY.ToString( CultureInfo.InvariantCulture ) );
									}
									else {
										listPointPeak.Add( nGidValue + "," + nFwdX.ToString( CultureInfo.InvariantCulture ) + "," + nFwdY.ToString( CultureInfo.InvariantCulture ) );
									}
								}
								
								iWidth++;
								
								if(iWidth == mTileMapWidth)
								{
									// 改行時
									iWidth = 0;
									iHeight++;
								}
							}
							// パスポイントピークを入力された座標順に並び替え、XML保存時に順番を変えてしまっても、同じ並びになるように準備
							listPoint.Sort( new CompareValClass() );
							listPointPeak.Sort( new CompareValClass() );
							
							float nDeg = RIGHT_ANGLE * Mathf.Deg2Rad;
							
							// 攻撃発生地点の位置をタイルの縁沿いから、タイルの中心から外へHALF_MARGINだけ離れた点へ変更
							// 各タイルの変更後座標をセーブ
							ArrayList listUnitsPoint = new ArrayList();
							// Treats the points as a closed loop: the first point's previous
							// neighbour is the last point, and the last point's next neighbour is
							// the first. Each point is moved HALF_MARGIN of a tile along the
							// bisector of its two edge normals.
							for( int loop3 = 0; loop3 < listPoint.Count; loop3++ )
							{
								int nNextNum = (loop3 + 1) % listPoint.Count;
								int nBackNum = loop3 - 1;
								
								if ( nBackNum < 0 ) {
									nBackNum = listPoint.Count - 1;
								}
								
								string[] str = listPoint[loop3].ToString().Split(',');
								string[] strNext = listPoint[nNextNum].ToString().Split(',');
								string[] strBack = listPoint[nBackNum].ToString().Split(',');
								Vector2  VecNow = new Vector2( float.Parse( str[1], CultureInfo.InvariantCulture ), float.Parse( str[2], CultureInfo.InvariantCulture ));		//い
								Vector2  VecNext = new Vector2( float.Parse( strNext[1], CultureInfo.InvariantCulture ), float.Parse( strNext[2], CultureInfo.InvariantCulture )); 		//ろ
								Vector2  VecBack = new Vector2( float.Parse( strBack[1], CultureInfo.InvariantCulture ), float.Parse( strBack[2], CultureInfo.InvariantCulture ));
								// Both vectors point against the walking direction. Rotating each
								// by +90°, which maps (x,y) to about (-y,x), gives the edge
								// normals. Trace with back (0,0), now (100,0), next (100,100): the
								// normals are (0,-1) and (1,0). Their sum normalised is
								// (0.707,-0.707). Scaled by 28.8 and added to now, it gives about
								// (120.4,-20.4). For points ordered counterclockwise, this lies
								// outside the loop.
								Vector2  Vec = new Vector2( VecBack.x - VecNow.x, VecBack.y - VecNow.y );					//ハ(外側つまり法線１)
								Vector2  Vec2 = new Vector2( VecNow.x - VecNext.x, VecNow.y - VecNext.y );					//二(外側つまり法線２)
								Vec.Normalize();
								Vec2.Normalize();
								//回転
								float x1 = Vec.x * Mathf.Cos( nDeg ) - Vec.y * Mathf.Sin( nDeg );
								float y1 = Vec.x * Mathf.Sin( nDeg ) + Vec.y * Mathf.Cos( nDeg );
								float x2 = Vec2.x * Mathf.Cos( nDeg ) - Vec2.y * Mathf.Sin( nDeg );
								float y2 = Vec2.x * Mathf.Sin( nDeg ) + Vec2.y * Mathf.Cos( nDeg );
								
								Vector2	ans = new Vector2( x1+x2, y1+y2 );
								ans.Normalize();
								ans *= mTileTipHalfHeightMargin;
								ans += VecNow;
								
								listUnitsPoint.Add( int.Parse( str[0] ) + "," + ans.x.ToString( CultureInfo.InvariantCulture ) + "," + ans.y.ToString( CultureInfo.InvariantCulture ) );
							}
							
							// プレイヤーの行進限界直線ラインを作成するために行進地点の配置外側値を取得
							ArrayList listPointPlus = new ArrayList();
							// Second pass over the offset points. Each entry gets the normal of
							// its edge to the next point. For example, the edge (0,0)→(100,0)
							// gives direction (-1,0), which rotates to (0,-1).
							for( int loop3 = 0; loop3 < listUnitsPoint.Count; loop3++ )
							{
								int nNextNum = (loop3 + 1) % listUnitsPoint.Count;
								
								string[] str = listUnitsPoint[loop3].ToString().Split(',');
								string[] strNext = listUnitsPoint[nNextNum].ToString().Split(',');
								Vector2  VecNow = new Vector2( float.Parse( str[1], CultureInfo.InvariantCulture ), float.Parse( str[2], CultureInfo.InvariantCulture ));		// い
								Vector2  VecNext = new Vector2( float.Parse( strNext[1], CultureInfo.InvariantCulture ), float.Parse( strNext[2], CultureInfo.InvariantCulture )); 	// ろ
								Vector2  Vec = new Vector2( VecNow.x - VecNext.x , VecNow.y - VecNext.y );			// ハ(外側つまり法線)
								Vec.Normalize();
								//回転
								float x1 = Vec.x * Mathf.Cos( nDeg ) - Vec.y * Mathf.Sin( nDeg );
								float y1 = Vec.x * Mathf.Sin( nDeg ) + Vec.y * Mathf.Cos( nDeg );
								
								// Stored as "id,x,y,nx,ny". x and y are copied unchanged as
								// strings from the first pass.
								listPointPlus.Add( int.Parse( str[0] ) + "," + str[1] + "," + str[2] + "," + x1.ToString( CultureInfo.InvariantCulture ) + "," + y1.ToString( CultureInfo.InvariantCulture ) );
							}
							
							mBattleManager.SetListPoint( listPointPlus );
							// Peak points are handed over without the outward offset.
							mBattleManager.SetListPointPeak( listPointPeak );
							
							// 戦闘場所情報
							// 円で囲う
							float[] circle = new float[ 3 ];
							float fMAX_x = float.MinValue;
							float fMAX_y = float.MinValue;
							float fMIN_x = float.MaxValue;
							float fMIN_y = float.MaxValue;
							float fRadius_x = 0;
							float fRadius_y = 0;
							float fRadiusLength = 0;
							
							//一番大きい値を求める
							for ( int num = 0; num < listPointPlus.Count; num++ )
							{
								string[] str = listPointPlus[num].ToString().Split(',');
								float nBefX = float.Parse( str[1], CultureInfo.InvariantCulture );
								float nBefY = float.Parse( str[2], CultureInfo.InvariantCulture );
								if ( fMAX_x < nBefX ) {
									fMAX_x = nBefX;
								}
								if ( fMIN_x > nBefX ) {
									fMIN_x = nBefX;
								}
								if ( fMAX_y < nBefY ) {
									fMAX_y = nBefY;
								}
								if ( fMIN_y > nBefY ) {
									fMIN_y = nBefY;
								}
							}
							
							// 活動域中心を求める
							fRadius_x = fMAX_x - fMIN_x;
							fRadius_y = fMAX_y - fMIN_y;
							
							// 中心座標求める
							circle[1] = fMIN_x + fRadius_x*0.5f;
							circle[2] = fMIN_y + fRadius_y*0.5f;
							
							Vector2  tmp = new Vector2( fMAX_x, fMAX_y );
							Vector2  tmp2 = new Vector2( circle[1], circle[2] );

							// 中心点から活動域距離最大値を求める
							fRadiusLength = Vector2.Distance( tmp, tmp2 );
							
							// 最大直径求める
							circle[0] = fRadiusLength;
							
							listCircle.Add( circle[0] );
							listCircle.Add( circle[1] );
							listCircle.Add( circle[2] );
							
							mBattleManager.SetListCircle( listCircle );
							
						}
						
					}
					
					// Unlike MapAttr, this array is two-dimensional and indexed [column,row].
					// Empty tiles hold -1.
					if(item.Attributes["name"].InnerText.IndexOf("Touch") != -1)
					{
						int[,] anTouchPoints = new int[ mTileMapWidth, mTileMapHeight ];
						
						XmlNode data = item.SelectSingleNode("data");
						string mapData = data.InnerText;
						
						iWidth = 0;
						iHeight = 0;

						foreach(string val in mapData.Split(','))
						{
							if(int.Parse(val) > 0)
							{
								// numを元に属性追加
								anTouchPoints[ iWidth, iHeight ] = Int32.Parse(val) - TileSetList["Touch"];
							}
							else
							{
								anTouchPoints[ iWidth, iHeight ] = -1;
							}
							iWidth++;
							
							if(iWidth == mTileMapWidth)
							{
								// 改行時
								iWidth = 0;
								iHeight++;
							}
						}
						
						mBattleManager.SetListStart( anTouchPoints );
					}
					break;
			}
		}

		// 敵の配置
		XmlNode map2 = xmlEneDoc.SelectSingleNode("map");
		
		int	iEneWidth;
		
		// Rows in the formation document wrap at its own width, which may differ from the tile map
		// width.
		iEneWidth = Int32.Parse( map2.Attributes["width"].InnerText );
		
		foreach (XmlNode item in items2)
		{
			switch(item.Name)
			{
				case "tileset" :
					EnemyTileSetList.Add(item.Attributes["name"].InnerText, 
										  Int32.Parse(item.Attributes["firstgid"].InnerText));
					
					break;
					
				case "layer" :
					
					// Each layer is tested against the names EnemyWave0 through EnemyWave19. The
					// negative lookahead keeps "EnemyWave1" from matching "EnemyWave12", so wave
					// numbers are not confused.
					for( int cnt = 0; cnt < 20; cnt ++ )
					{
						// Counts the enemies spawned in this wave. It is also used for container
						// names and is reset for each wave number.
						int nLocalVariable = 0;
						if(Regex.IsMatch(item.Attributes["name"].InnerText, "EnemyWave" + cnt + "(?![0-9])"))
						{
							XmlNode data = item.SelectSingleNode("data");
							string mapData = data.InnerText;
							
							iWidth = 0;
							iHeight = 0;
							
							// Without an Enemy tileset nothing spawns, but the wave is still
							// registered with a count of 0 below.
							if(EnemyTileSetList.ContainsKey("Enemy"))
							{
							foreach(string val in mapData.Split(','))
							{
								if(! int.Parse(val).Equals(0))
								{
									// numを元に敵を出現させる
									int numEnemy = Int32.Parse(val) - EnemyTileSetList["Enemy"];
									
									// 差分：大きい数を敵１で指定しているので、配置表に背がついてしまうことがある
									// 場合は、添字指定の数字が大きすぎるので配列の最大値を超えてしまうので止める用にしました
									if ( numEnemy >= mBattleManager.mBattleRoot.mEnemyUnitObj.Length ) {
										Debug.Log( "OverIndex Enemy" + numEnemy );
										numEnemy = 0;
									}
									
									GameObject unit
										= Instantiate( mBattleManager.mBattleRoot.mEnemyUnitObj[numEnemy],
														new Vector3(0,0,0), 
														Quaternion.identity ) as GameObject;
									
									GameObject attr = new GameObject();
									unit.SetActive( true );
									attr.name = "Enemy" + nLocalVariable;
									attr.AddComponent<EnemyUnit>();
									unit.transform.parent = attr.transform;
									attr.SetActive( true );
									
									EnemyUnit attr_unit = attr.transform.GetComponent<EnemyUnit>();
									
									// The value passed to SetUnitFirstInit starts at 1. It becomes
									// 2 for long-range attackers with attack speed below 1.0, and
									// 3 below 0.4. A damage type from 2 to 5 multiplies it by that
									// type, and a type from 9 to 11 adds 2. For example, speed 0.3
									// with damage type 4 gives 3 × 4 = 12, and speed 0.3 with type
									// 10 gives 3 + 2 = 5.
									int nStopCnt = 1;
									if ( mBattleManager.mBattleRoot.mEnemyArmyParam[numEnemy].paramAttackType == eATTACK_TYPE.eLONG_ATTACK &&
											mBattleManager.mBattleRoot.mEnemyArmyParam[numEnemy].paramAttackSpeed < 1.0f ) {
										nStopCnt = 2;
										if ( mBattleManager.mBattleRoot.mEnemyArmyParam[numEnemy].paramAttackSpeed < 0.4f ) {
											nStopCnt = 3;
										}
									}
									if ((int)mBattleManager.mBattleRoot.mEnemyArmyParam[numEnemy].paramDamageType > 1
											&& (int)mBattleManager.mBattleRoot.mEnemyArmyParam[numEnemy].paramDamageType < 6) {
										nStopCnt *= (int)mBattleManager.mBattleRoot.mEnemyArmyParam[numEnemy].paramDamageType;
									}
									else if ((int)mBattleManager.mBattleRoot.mEnemyArmyParam[numEnemy].paramDamageType > 8
											&& (int)mBattleManager.mBattleRoot.mEnemyArmyParam[numEnemy].paramDamageType < 12) {
										nStopCnt += 2;
									}
									
									attr_unit.SetUnitFirstInit( mBattleManager, false, false, nStopCnt );
									attr_unit.SetChildrenObject( unit );
									
									attr_unit.SetArmyParam( mBattleManager.mBattleRoot.mEnemyArmyParam[ numEnemy ] );
									attr_unit.SetSpecialEnemyParam();
									attr_unit.SetSkillDamageRate( mBattleManager.mBattleRoot.mEnemySkillDamageRate[ numEnemy ] );
									
									// Both the name array and its entry must be non-null before
									// the names are set.
									if ((mBattleManager.mBattleRoot.mGvGEnemyName != null) &&
										(mBattleManager.mBattleRoot.mGvGEnemyName[ numEnemy ] != null)){
										
										attr_unit.SetGvGEnemyUnitName( 
											mBattleManager.mBattleRoot.mGvGEnemyName[ numEnemy ],
											mBattleManager.mBattleRoot.mGvGEnemyUnitName[ numEnemy ]);
									}
									
									// Revenge HP is applied only outside the tutorial, outside
									// tutorial-category quests and outside GvG mode.
									if( Global.Get_TutorialPhase() == Global.TUTORIAL_STATE.NONE && dataContainer.QuestInfo.category != Global.QUEST_CATEGORY_TUTORIAL && ! mBattleManager.GetGvGModeFlag() )
									{
										attr_unit.SetRevengeHp( dataContainer.getCurrentQuestRank().questrank );
									}
									attr_unit.SetDropItemParam( mBattleManager.mBattleRoot.mEnemyDropItemParam[ numEnemy ] );

									if ( mBattleManager.mBattleRoot.mEnemyArmyParam[ numEnemy ].paramBulletID > -1 )
									{
										attr_unit.SetBulletParam(
											mBattleManager.mBattleRoot.mEnemyBulletParam[ numEnemy ],
											attr_unit.GetArmyType(),
											attr_unit.GetElementType());
									}
									
									float pos_x = 0;
									float pos_y = 0;
									
									MapToGamePos(iWidth, iHeight, out pos_x, out pos_y);
									
									pos_y += LIMIT_OFFSET_Y;
									attr.transform.localPosition = new Vector3(pos_x, pos_y, 0);
									
									// As with bosses, the current count is both slot and ID, and
									// AddEnemyCount follows later.
									mBattleManager.SetEnemyUnit( mBattleManager.GetEnemyCount(), attr_unit );
									attr_unit.SetID( mBattleManager.GetEnemyCount() );
									
									if ( mBattleManager.mBattleRoot.mEnemyArmyParam[ numEnemy ].paramElementAtkID > -1 )
									{
										attr_unit.SetElementEnemyAtk( numEnemy );
									}
									attr_unit.SetWaveNo( cnt );
									attr_unit.WaveInit( 0 );
									attr_unit.ForceCalcInitPos();
									
									// Wave 0 enemies are moved 1440 units to the right. The move
									// happens after WaveInit and ForceCalcInitPos have already
									// run.
									if ( cnt == 0 ) {
										pos_x += 1440;
										float fZ = attr.transform.localPosition.z;
										
										attr.transform.localPosition = new Vector3(pos_x, pos_y, fZ);
									}
									
									attr_unit.IncomingIconInit();
									
									mBattleManager.AddEnemyCount();
									
									nLocalVariable ++;
								}
								iWidth++;
								
								if(iWidth == iEneWidth)
								{
									// 改行時
									iWidth = 0;
									iHeight++;
								}
							}
							}
							
							// Called for every matched wave layer, even one that spawned nobody.
							mBattleManager.SetNextWaveEnemy( cnt, nLocalVariable );
							mBattleManager.AddWaveCount();
							
						}
					}
					break;
			}
		}
		
		// Runs after all waves are registered.
		mBattleManager.CalcWaveMaxEnemy();
		
		Debug.Log("===========================================");
		Debug.Log("Drop");
		Debug.Log(dataContainer.QuestItemList.Length);
		Debug.Log(dataContainer.QuestBadgeList.Length);
		Debug.Log("===========================================");
		
		{
			// With the event flag set, the last registered enemy carries the event item. If there
			// are no enemies, the last boss carries it instead.
			if( mBattleManager.mBattleRoot.mGetEventFlag )
			{
				bool BossFlag = false;
				
				if( mBattleManager.GetEnemyCount() > 0 ) {
					mBattleManager.GetEnemyUnit(
						mBattleManager.GetEnemyCount()-1 ).SetEventItemFlag(true);
					BossFlag = true;
				}
				else if( mBattleManager.GetBossCount() > 0 ) {
					mBattleManager.GetBossUnit(
						mBattleManager.GetBossCount()-1 ).SetEventItemFlag(true);
					BossFlag = true;
				}
			}
			
			// Each quest item first tries bosses that have no item yet and whose element equals
			// the item's element. Random.Range(0,10) yields 0–9, so each such boss takes the item
			// with a 5-in-10 chance, and the first success stops the search.
			for( int nLoop1 = 0; nLoop1 < dataContainer.QuestItemList.Length; nLoop1 ++ )
			{
				bool DropFlag = false;
				
				// 敵の数ループする
				for( int loop1 = 0; loop1 < mBattleManager.GetBossCount(); loop1++ )
				{
					// まだ、ドロップ決めてない
					if( mBattleManager.GetBossUnit(loop1).GetDropItemID() == -1 )
					{
						if(mBattleManager.GetBossUnit(loop1).GetElementType()
							== (eELEMENT_TYPE)dataContainer.QuestItemList[nLoop1].elementType ) // 属性一致
						{
							if( UnityEngine.Random.Range(0, 10) < 5 ) // 半分の確率
							{
								// Rarity is lowered by 2 and clamped at 0. For example, rarity 1
								// gives 0 and rarity 4 gives 2.
								int nItemRarity = dataContainer.QuestItemList[nLoop1].rarity - 2;
								if ( nItemRarity < 0 ) {
									nItemRarity = 0;
								}
								
								mBattleManager.GetBossUnit(loop1).SetDropItemID( nLoop1 );
								mBattleManager.GetBossUnit(loop1).SetDropItemRarity( nItemRarity );
								DropFlag = true;
								
								break;
							}
						}
					}
				}
				
				// Falls back to enemies. The search starts at a random index and visits each enemy
				// once, wrapping around: with 4 enemies and a start of 2, it visits 2, 3, 0, 1. If
				// no enemy without an item has a matching element, the item is not assigned. With
				// no enemies the loop does not run.
				if( ! DropFlag ) // ドロップしていない状態なら、ランダムに配置でドロップをする
				{
					int nRandom = UnityEngine.Random.Range(0, mBattleManager.GetEnemyCount());
					
					for( int loop1 = 0; loop1 < mBattleManager.GetEnemyCount(); loop1++ )
					{
						// 重複しないように敵に配置
						if( mBattleManager.GetEnemyUnit(nRandom).GetDropItemID() == -1 )
						{	
							if( mBattleManager.GetEnemyUnit(nRandom).GetElementType()
								== (eELEMENT_TYPE)dataContainer.QuestItemList[nLoop1].elementType ) // 属性一致
							{
								int nItemRarity = dataContainer.QuestItemList[nLoop1].rarity - 2;
								if ( nItemRarity < 0 ) {
									nItemRarity = 0;
								}
								
								mBattleManager.GetEnemyUnit(nRandom).SetDropItemID( nLoop1 );
								mBattleManager.GetEnemyUnit(nRandom).SetDropItemRarity( nItemRarity );
								DropFlag = true;
								
								break;
							}
						}
						nRandom++;
						nRandom %= mBattleManager.GetEnemyCount(); // 敵の数の余り
					}
				}
			}
			
			// Same two-step placement as items, but the boss or enemy element is compared against
			// the badge's badge_id.
			for( int nLoop1 = 0; nLoop1 < dataContainer.QuestBadgeList.Length; nLoop1 ++ )
			{
				bool DropFlag = false;
				
				// 敵の数ループする
				for( int loop1 = 0; loop1 < mBattleManager.GetBossCount(); loop1++ )
				{
					// まだ、ドロップ決めてない
					if( mBattleManager.GetBossUnit(loop1).GetDropBadgeID() == -1 )
					{
						if(mBattleManager.GetBossUnit(loop1).GetElementType()
							== (eELEMENT_TYPE)dataContainer.QuestBadgeList[nLoop1].badge_id ) // 属性一致
						{
							if( UnityEngine.Random.Range(0, 10) < 5 ) // 半分の確率
							{
								int nItemRarity = dataContainer.QuestBadgeList[nLoop1].rarity - 2;
								if ( nItemRarity < 0 ) {
									nItemRarity = 0;
								}
								
								mBattleManager.GetBossUnit(loop1).SetDropBadgeID( nLoop1 );
								mBattleManager.GetBossUnit(loop1).SetDropBadgeRarity( nItemRarity );
								DropFlag = true;
								
								break;
							}
						}
					}
				}
				
				if( ! DropFlag ) // ドロップしていない状態なら、ランダムに配置でドロップをする
				{
					int nRandom = UnityEngine.Random.Range(0, mBattleManager.GetEnemyCount());
					
					for( int loop1 = 0; loop1 < mBattleManager.GetEnemyCount(); loop1++ )
					{
						// 重複しないように敵に配置
						if( mBattleManager.GetEnemyUnit(nRandom).GetDropBadgeID() == -1 )
						{	
							if( mBattleManager.GetEnemyUnit(nRandom).GetElementType()
								== (eELEMENT_TYPE)dataContainer.QuestBadgeList[nLoop1].badge_id ) // 属性一致
							{
								int nItemRarity = dataContainer.QuestBadgeList[nLoop1].rarity - 2;
								if ( nItemRarity < 0 ) {
									nItemRarity = 0;
								}
								
								mBattleManager.GetEnemyUnit(nRandom).SetDropBadgeID( nLoop1 );
								mBattleManager.GetEnemyUnit(nRandom).SetDropBadgeRarity( nItemRarity );
								DropFlag = true;
								
								break;
							}
						}
						nRandom++;
						nRandom %= mBattleManager.GetEnemyCount(); // 敵の数の余り
					}
				}
			}
		}
		
		// In subjugation mode, every enemy with a negative image id becomes a raid unit. Only if
		// none qualifies are all bosses flagged as raid units.
		if ( mBattleManager.GetSubjugationFlag() ) {
			bool bRaid = false;
			for ( int nLoop = 0; nLoop < mBattleManager.GetEnemyCount(); nLoop ++ ) {
				if ( mBattleManager.GetEnemyUnit( nLoop ).GetImageID() < 0 ) {
					mBattleManager.GetEnemyUnit( nLoop ).SetRaidFlag( true );
					mBattleManager.GetEnemyUnit( nLoop ).WarningSet();
					mBattleManager.GetEnemyUnit( nLoop ).SetRaidAtkParam();
					bRaid = true;
				}
			}
			
			if ( ! bRaid ) {
				for ( int nLoop = 0; nLoop < mBattleManager.GetBossCount(); nLoop ++ ) {
					mBattleManager.GetBossUnit( nLoop ).SetRaidFlag( true );
				}
			}
		}
		
		// These final calls come after all units, drops and flags are set up.
		mBaseScrollMap.enabled = true;
		mBattleManager.SetMapCreatedFlag( true );
		mBattleManager.SetStartOrder();
	}
	
	// マップ配置をゲームでの配置に変換して戻す
	private void MapToGamePos(int map_x, int map_y, out float game_x, out float game_y)
	{
		// Cell centre in game units: x = col·w + w/2 and y = 320 − row·h − h/2. With 64-unit
		// tiles, column 2 and row 1 give (160, 224), and the off-map column -1 gives x = -32.
		game_x = map_x * mTileTipWidth;
		game_y = -map_y * mTileTipHeight;
		
		game_y += 320;;
		game_x += (float)( (float)mTileTipWidth * 0.5f   );
		game_y -= (float)( (float)mTileTipHeight * 0.5f );
	}
	
	// 配列を座標順に並び替えるためにリストを比較する座標順比較【使用箇所】Startメソッド参照
	public class CompareValClass : IComparer
	{
		/// <summary>
		/// Compares "id,…" strings by the integer before the first comma. Equal ids return 0, and
		/// because ArrayList.Sort is not stable their final order is not fixed. A non-string
		/// element throws InvalidCastException.
		/// </summary>
		public int Compare( object x, object y )
		{
			string str1 = (string)x;
			string str2 = (string)y;
			string[] any1 = str1.Split(',');
			string[] any2 = str2.Split(',');
			
			int nOut1 = int.Parse( any1[0] );
			int nOut2 = int.Parse( any2[0] );
			int nReturn = 0;
			
			if ( nOut1 > nOut2 ) {
				nReturn = 1;
			} else if ( nOut2 > nOut1 ) {
				nReturn = -1;
			}
			
			return nReturn;
		}
	}
}

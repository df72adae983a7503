/*
 * Builds the medal draw menu. Initialize looks up the group of the start draw id and collects the
 * draw entries for types 101, 102 and 103 in that group. It then clears old nodes and fetches the
 * user's item list before building one MedalNode per entry, while a background asset bundle loads
 * in parallel. IsInitializeEnd passes only after the nodes exist and the background texture has
 * been applied. A node's buttons check the held medal count, ask for confirmation and send the
 * draw request. On success the result card images are preloaded and the page data is refreshed
 * before moving to the draw animation menu, which can replay the same draw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MyPage;
using CalreTo.SummonRoad;
using Battle;

public class LotoMenuMedal : MenuBaseSingleton<LotoMenuMedal>
{
	//背景, メダルのノード
	[SerializeField] private UITexture m_BG;
	[SerializeField] private Transform m_Pivot;
	/// <summary>
	/// Nodes instantiated by InitNode; TermNode destroys and clears them, and both End and every
	/// Initialize call it, so rows never pile up across openings.
	/// </summary>
	private List< MedalNode > m_Node;
	/// <summary>
	/// Every UISprite found under this object in Awake; Begin reassigns the atlas of each one.
	/// </summary>
	private Dictionary<string,UISprite> m_MedalAtlasSprites;


	/// <summary>
	/// This flag and m_IsBGLoaded are both reset in Initialize, and both must be true for
	/// IsInitializeEnd to pass.
	/// </summary>
	private bool m_IsInitMedalNode;
	private bool m_IsBGLoaded;

	/// <summary>
	/// Filled in Initialize in type order 101, 102, 103; a type without data is skipped, so the
	/// list holds zero to three entries.
	/// </summary>
	private List< LitJson.CalreTo.GachaListContainer > m_MedalGachaList;

	/// <summary>
	/// -1 means no draw id was given; only GetInstance(int) with a value other than -1 overwrites
	/// it, so a later GetInstance() call keeps the previous id.
	/// </summary>
	private int m_StartGachaId = -1;
	/// <summary>
	/// Group of the start draw, or -1 when no LotoData matches; passed to each TryOnceLotoData
	/// lookup and used for the top-part button name in Begin.
	/// </summary>
	private int m_Group = -1;

	public static LotoMenuMedal GetInstance()
	{
		return GetInstance(-1);
	}

	public static LotoMenuMedal GetInstance(int gacha_id)
	{
		// The singleton instance comes from this prefab path; the optional draw id is stored on it
		// before Initialize reads it.
		LotoMenuMedal menu = MenuBaseSingleton< LotoMenuMedal >.GetInstance( "Prefabs/MyPage/Loto/MedalLotoMenu" );
		if ( gacha_id != -1 )
		{
			menu.m_StartGachaId = gacha_id;
		}
		return menu;
	}

	public override MenuManagerBase Manager
	{
		get
		{
			return LotoMenu.GetInstance();
		}
	}

	protected override void Awake()
	{
		base.Awake();
		m_MedalAtlasSprites = MyPageUtility.ListupComponent<UISprite>(gameObject, false);
		m_Node = new List< MedalNode >();
		// Kept hidden until Begin activates it.
		gameObject.SetActive( false );
	}

	public override void Initialize()
	{
		base.Initialize();

		m_IsInitMedalNode = false;
		m_IsBGLoaded = false;

		m_MedalGachaList = new List< LitJson.CalreTo.GachaListContainer >();

		{
			LotoMenuDataContainers.LotoData[] all = dataContainer.LotoDatas.ToArray();
			
			// Find returns null when no entry has this id, for example with the default -1, which
			// leaves the group at -1.
			LotoMenuDataContainers.LotoData loto_data = dataContainer.LotoDatas.Find((LotoMenuDataContainers.LotoData x)=>{
				return x.id == m_StartGachaId;
			});
			
			m_Group = -1;
			if ( loto_data != null )
			{
				m_Group = loto_data.groupId;
			}
		}
		
		LitJson.CalreTo.GachaListContainer temp;
		if ( LotoMenu.TryOnceLotoData( 101, m_Group, out temp ) )
		{
			m_MedalGachaList.Add(temp);
		}
		else
		{
			Debug.Log("not once 101Loto");
		}
		
		if ( LotoMenu.TryOnceLotoData( 102, m_Group, out temp ) )
		{
			m_MedalGachaList.Add(temp);
		}
		else
		{
			Debug.Log("not once 102Loto");
		}

		if ( LotoMenu.TryOnceLotoData( 103, m_Group, out temp ) )
		{
			m_MedalGachaList.Add(temp);
		}
		else
		{
			Debug.Log("not once 103Loto");
		}

		// Old rows are removed before the new ones are requested, so a repeated Initialize never
		// shows stale nodes.
		TermNode();

		// InitNode runs only after the item list response arrives, because it reads each medal
		// count from that refreshed list; BGLoad starts at once without waiting.
		RequestItemList( new Action(InitNode) );
		BGLoad();
	}

	private void TermNode()
	{
		if ( m_Node == null )
		{
			return;
		}
		
		for ( int i=0;i<m_Node.Count;++i )
		{
			UnityEngine.Object.Destroy( m_Node[i].gameObject );
		}
		m_Node.Clear();
	}

	private void InitNode()
	{
		MedalNode prefab = Resources.Load< MedalNode >( "Prefabs/MyPage/Loto/MedalNode" );

		for ( int i=0;i<m_MedalGachaList.Count;++i )
		{
			LitJson.CalreTo.GachaListContainer gacha = m_MedalGachaList[ i ];

			MedalNode node = (MedalNode)UnityEngine.Object.Instantiate( prefab );

			// The draw's gacha_type also serves as the id of the medal item it consumes.
			int item_id = gacha.gacha_type;
			// The count is captured here at build time, and both tap closures compare against this
			// snapshot rather than a live value.
			int item_num = dataContainer.getUserItemContainer( item_id ).count;
			string gacha_name = gacha.name;
			
			UIAtlas atlas = LotoMenu.GetInstance().GetLotoAtlas( "Loto_Bundle_medal" );
			Action tap_start = ()=>
			{
				// For example, with 7 medals the single button proceeds, while the x10 button
				// plays the cancel sound and returns.
				if ( item_num < 1 )
				{
					CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
					return;
				}
				CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
				CheckGachaWindow( gacha_name, ()=>{
					StartGacha(gacha_name,item_id,1);
				}, 1 );
			};
			
			Action tap_start_x10 = ()=>
			{
				if ( item_num < 10 )
				{
					CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
					return;
				}
				CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
				CheckGachaWindow( gacha_name, ()=>{
					StartGacha(gacha_name,item_id,10);
				}, 10 );
			};

			// The bar sprite is chosen by type; any other type gets no Set call but is still
			// parented, positioned and kept.
			if ( gacha.gacha_type == 101 )
			{
				node.Set( "tx_g_medal_bar01", item_num, atlas, tap_start, tap_start_x10 , 1, 10 );
			}
			else if ( gacha.gacha_type == 102 )
			{
				node.Set( "tx_g_medal_bar02", item_num, atlas, tap_start, tap_start_x10 , 1, 10 );
			}
			else if ( gacha.gacha_type == 103 )
			{
				node.Set( "tx_g_medal_bar03", item_num, atlas, tap_start, tap_start_x10 , 1, 10 );
			}
			else
			{
				//！不正な値
			}

			node.transform.SetParent( m_Pivot, false );

			// Rows stack downward 126 units apart: index 0 sits at y 0 and index 2 at y -252.
			node.transform.localPosition = new Vector3( 0, -126*i, 0 );
			
			m_Node.Add( node );
		}

		m_IsInitMedalNode = true;
	}

	//背景読み込み
	void BGLoad()
	{
		m_IsBGLoaded = false;

		string bg_path = string.Empty;
		// The last entry with a non-empty bg_path wins; if 101 and 103 both have one, 103's path
		// is loaded.
		for ( int i = 0 ; i < m_MedalGachaList.Count ; ++i )
		{
			LitJson.CalreTo.GachaListContainer gacha = m_MedalGachaList[ i ];
			if ( gacha.bg_path == string.Empty )
			{
				continue;
			}
			bg_path = gacha.bg_path;
		}

		// The flag is set only when the loaded object carries a UITexture; otherwise
		// IsInitializeEnd keeps returning false.
		AssetBundleLoadAuto.GetInstance( null ).LoadStartDefaultRetry( bg_path, (UnityEngine.Object asset)=>{
			
			WaitIcon.Stop();
			GameObject go = (GameObject)asset;
			UITexture texture = go.GetComponent< UITexture >();
			
			if ( texture != null )
			{
				m_BG.mainTexture = texture.mainTexture;
				m_BG.SetDirty();
				m_IsBGLoaded = true;
			}
		}, false, true );
	}

	void RequestItemList( Action next )
	{
		Action get_user_item = null;
		// Declared before assignment so the lambda can hand itself to PopupError.GetHandler,
		// letting the error popup retry the same request.
		get_user_item = ()=>
		{
			WaitIcon.Go( 0.8f );
			
			dataContainer.Cm.setTask( dataContainer.Con.GetUserItemList(
				GetUserItemtRes =>
				{
					Debug.Log( "GetUserItemList Complete.\n" );
					
					dataContainer.Cm.finish();
					
					// Replaces the cached item list that InitNode then reads counts from via next.
					dataContainer.UserItemList = GetUserItemtRes.UserItemList.ToArray();

					if ( next != null )
					{
						next();
					}
				}
				, PopupError.GetHandler( get_user_item )
				, () =>
				{
				}
				, WaitIcon.Progress
			)
			                        );
		};
		get_user_item();
	}

	void CheckGachaWindow( string gacha_name, Action gacha, int amount = 1 )
	{
		PopupMessage.Builder builder = new PopupMessage.Builder();
		// Only the Yes button has an action: it closes the popup, then runs the draw callback.
		builder.setTitle("召喚確認").setText("[000000]メダルを使って召喚しますか？[ff0000]\n"+gacha_name+"[000000]を[ff0000]"+amount.ToString()+"[000000]枚消費").addButton(PopupButton.typeNo, null).addButton(PopupButton.typeYes, (PopupMessage x)=>{x.close();gacha();}).open();
	}

	void RequestRunGacha( int item_id, int amount, Action run_gacha_response )
	{
		Action run_gacha = null;
		run_gacha = ()=>
		{
			WaitIcon.Go( 0.8f );
			
			dataContainer.Cm.setTask( dataContainer.Con.RunItemGacha( item_id,amount
			                                                         , RunItemGachaRes =>
				                                                         {
					Debug.Log( "RunItemGacha Complete.\n" );
					
					dataContainer.Cm.finish();
					
					// Rescode 0 is success; every other code ends in the message popup below.
					if(RunItemGachaRes.Rescode == 0)
					{
						dataContainer.GachaResultList = RunItemGachaRes.GachaCardList.ToArray();
						dataContainer.GachaNewJuel = RunItemGachaRes.UserBase[0].juel;
						dataContainer.GachaNewMoney = RunItemGachaRes.UserBase[0].money;
						dataContainer.SetUserBase( RunItemGachaRes.UserBase[0] );
						
						dataContainer.UserItemList = RunItemGachaRes.UserItemList.ToArray();

						dataContainer.IsReloadUserCardList = true;

						dataContainer.AdjustGachaAwake();
						
						AssetBundleLoader asset_bundle_loader = Resources.Load< AssetBundleLoader >("OnRom/MyPage/AssetBundleLoader");
						AssetBundleLoader created = (AssetBundleLoader)UnityEngine.Object.Instantiate( asset_bundle_loader );
						// Builds one image URL per result card from its card number and starts
						// preloading them before the animation menu needs them.
						string[] targetBundles = new string[dataContainer.GachaResultList.Length];
						for(int i=0; i<dataContainer.GachaResultList.Length; i++)
						{
							targetBundles[i] = Global.GetMImageUrl(dataContainer.GachaResultList[i].cardno);
						}
						
						created.LoadAssetBundles(targetBundles, 0, true);

						// This is StartGacha's start action, called only after all result data has
						// been stored.
						run_gacha_response();
					}
					else
					{
						string error_text = string.Empty;

						Action<PopupMessage> tap = null;

						WaitIcon.Stop();

						MainMenu main_menu = MainMenu.GetInstance();

						// Code 4 reloads LotoMenu, 9001 fades to the MyPage scene, 9002 fades to
						// Title; code 2 and other codes show a message whose OK button has a null
						// callback.
						if(RunItemGachaRes.Rescode == 4)
						{
							error_text = "最新の情報がリリースされています。\n召喚をキャンセルして、最新の情報を取得します。";
							tap = (PopupMessage x)=>{
								x.close();
								MyPageTransControl.Instance.Trans("LotoMenu", null);
							};
						}
						else if(RunItemGachaRes.Rescode == 9001)
						{
							error_text = "新しい配信データがあります。\nロードするためにホームに戻ります。";
							tap = (PopupMessage x) =>
							{
								x.close();
								main_menu.ChangeSceneFade("MyPage");
							};
						}
						else if(RunItemGachaRes.Rescode == 9002)
						{
							error_text = "新しい配信データがあります。\nロードするためにタイトルに戻ります。";
							tap = (PopupMessage x) =>
							{
								x.close();
								main_menu.ChangeSceneFade("Title");
							};
						}
						else if(RunItemGachaRes.Rescode == 2)
						{
							error_text = "メダルが足りません。";
						}
						else
						{
							error_text = "エラーが発生しました。";
						}
						
						PopupMessage.Builder builder = new PopupMessage.Builder();
						builder.setTitle("確認").setText(error_text).addButton(PopupButton.typeOk, tap).open();
					}
				}
				, RunGachaError()
				, () =>
				{
				}
				, WaitIcon.Progress
			)
			                        );
		};
		
		run_gacha();
	}

	void StartGacha( string gacha_name, int item_id, int amount )
	{
		// These pre-draw values are captured before the request; start writes them back into
		// UserBase after the response is stored, while the post-draw values stay in GachaNewJuel
		// and GachaNewMoney.
		int prev_juel = dataContainer.UserBase.juel;
		int prev_money = dataContainer.UserBase.money;

		Action start = ()=>
		{
			dataContainer.UserBase.juel = prev_juel;
			dataContainer.UserBase.money = prev_money;

			Action get_my_page = ()=>{
				FadeManager.Instance.Set(FadeManager.FadeColor.WHITE);
				FadeManager.Instance.Wait( false );

				// The final callback reruns StartGacha with the same name, item and amount, so the
				// animation menu can repeat the draw.
				MyPageTransControl.Instance.Trans( "LotoAnimMenu", new MyPageTransControl.LOTO_ANIM_INFO(
					()=>{MyPageTransControl.Instance.Back();}
				, LotoMenuResultList.ResultType.Medal
				, LotoAnimMenu.LOTO_STONE.Rare
				, dataContainer.GetRarest( dataContainer.GachaResultList )
				, ()=>StartGacha( gacha_name, item_id, amount ) ) );
			};
			// The transition to the animation menu runs only once GetMyPage calls back.
			LotoMenu.GetInstance().GetMyPage( get_my_page );
		};

		RequestRunGacha( item_id, amount, start );
	}

	//ガチャ実行API呼び出し時のエラーハンドラ
	public RpcoderErrorHandler RunGachaError(){
		
		// On a communication failure it shows the cause; OK flags the card list for reload and
		// moves to HomeTopMenu.
		RpcoderErrorHandler run_gacha_error = (string errorType, string message, string targetScene, object errorData) =>
		{
			WaitIcon.Stop();
			PopupMessage.Builder builder = new PopupMessage.Builder();
			builder.setTitle("確認").setText( "通信に失敗しました。" + Global.getErrorCauseString(errorData) + "\nホームに戻ります。" ).addButton(PopupButton.typeOk, (PopupMessage x) =>
			{
				dataContainer.IsReloadUserCardList = true;
				MyPageTransControl.Instance.Trans("HomeTopMenu", null);
				x.close();
			}).open();
		};
		
		return run_gacha_error;
	}

	public override bool IsInitializeEnd()
	{
		if ( !m_IsInitMedalNode )
		{
			return false;
		}

		if ( !m_IsBGLoaded )
		{
			return false;
		}

		return base.IsInitializeEnd();
	}

	public override void Begin()
	{
		WaitIcon.Stop();
		
		gameObject.SetActive( true );
		
		MenuFrame.SetTitlePlate( MenuFrame.TitlePlateType.Loto );
		// For example, group 3 activates "Medal3", and an unmatched start id gives "Medal-1".
		LotoMenu.GetInstance().GetTopParts().SetActiveButton( "Medal"+m_Group.ToString() );

		foreach(UISprite sprite in m_MedalAtlasSprites.Values)
		{
			// The atlas is fetched again on every Begin, so the sprites follow whatever LotoMenu
			// currently holds.
			sprite.atlas = LotoMenu.GetInstance().GetLotoAtlas( "Loto_Bundle_medal" );
		}

		MenuStatusBar.GetInstance().SetMoneyJuelBar_Shop( () => MyPageTransControl.Instance.Trans( "ShopMenu", null ) );
	}
	
	public override void Terminate()
	{
	}
	
	public override void End()
	{
		TermNode();

		LotoMenu.GetInstance().GetTopParts().gameObject.SetActive( false );

		gameObject.SetActive( false );
	}

	public override bool Prev()
	{
		// While the alert window is open, back input is refused and returns false.
		if ( LotoMenu.GetInstance().IsOpenAlretMessageWindow() )
		{
			return false;
		}

		CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
		MyPageTransControl.Instance.Back();
		return true;
	}

	/// <summary>
	/// Collects result cards with g_state 2 and a non-empty g_message, then shows their messages
	/// one at a time; each OK closes the popup and shows the next, stopping when the list is empty.
	/// </summary>
	private void NotifyPopup()
	{
		int count = 0;
		List<LitJson.CalreTo.UserDetailCardContainer> m_payout_list = new List<LitJson.CalreTo.UserDetailCardContainer>();
		
		for(int i = 0; i < dataContainer.GachaResultList.Length; i++)
		{
			if(dataContainer.GachaResultList[i].g_state == 2 && dataContainer.GachaResultList[i].g_message != null && dataContainer.GachaResultList[i].g_message != string.Empty)
			{
				m_payout_list.Add(dataContainer.GachaResultList[i]);
			}
		}

		Action notify_popup = null;
		notify_popup = ()=>
		{
			if(m_payout_list.Count > 0)
			{
				string m_message;
				m_message = m_payout_list[0].g_message;
				
				m_payout_list.Remove(m_payout_list[0]);
				
				PopupMessage.Builder builder = new PopupMessage.Builder();
				builder.setTitle("確認").setText(m_message).setSortOrder(20).addButton(PopupButton.typeOk, (PopupMessage x) => { x.close(); notify_popup(); }).open();
			}
		};
		notify_popup();
	}


}

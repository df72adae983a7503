/*
 * Runs the party menu page that evolves the selected card. Initialize finds the card by UserCardId
 * in dataContainer.UserCardList and requests its evolution info from the server, retrying through
 * the error handler. IsInitializeEnd stays false until that response is stored. Begin shows the
 * page and fills material nodes, labels and icons from dataContainer.EvolutionInfo. The evolve
 * button opens a confirmation. Yes sends an EvolutionCard request; success updates the user data
 * and opens EvolutionWindow, and a failure shows a message chosen by the result code. Prev goes
 * back only when no popup or evolution animation is active.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson.CalreTo;
public class EvolutionMember : MenuBaseSingleton<EvolutionMember> {
	[SerializeField]
	private UIGrid m_Grid;

	[SerializeField]
	private List<UILabel> m_Labels=new List<UILabel>();//文字
	[SerializeField]
	private List<UISprite> m_Sprites=new List<UISprite>();//スプライト
	[SerializeField]
	private List<Transform> m_Nodes=new List<Transform>();//配置する進化素材を管理する親
	[SerializeField]
	private OnClickCallAction m_EvoButton;//進化ボタン
	[SerializeField]
	private ButtonCollider m_EvoButtonCol;//進化ボタンのコライダー判定用
	[SerializeField]
	private	LeaderCardImage m_LeaderCardImage;//大画像
	/// <summary>
	/// The source and result face icons are created in Awake and filled in Initialize.
	/// </summary>
	private FaceIcon m_PrevFace;//元
	private FaceIcon m_NextFace;//先
	[SerializeField]
	private Transform m_FacePivot;//元の親
	public long UserCardId;		//選択しているユーザーカードのid
	private UserDetailCardContainer m_CardData;//選択しているカード情報
	/// <summary>
	/// Set to false when the request starts and to true after the response is stored. If UserCardId
	/// is -1, no request is made and the flag keeps its last value.
	/// </summary>
	private bool m_IsEvolutionInfo;//進化情報の取得が完了したか否か
	/// <summary>
	/// Recomputed by PopupCheck immediately before Prev reads it.
	/// </summary>
	private bool m_PopupWindowOpen;//アラートウィンドウが出ているか
	private bool m_evo_anim;//進化アニメーション中か
	/// <summary>
	/// Set while the confirmation is open, so PopupCheck treats it as a blocking popup. It is
	/// cleared by No and by Begin.
	/// </summary>
	private PopupMessage popup_evo;//進化の可否を確認するウィンドウ

	public static EvolutionMember GetInstance()
	{
		return MenuBaseSingleton<EvolutionMember>.GetInstance("Prefabs/MyPage/Party/EvolutionMemberMenu");
	}
	//必ず書くべき
	public MenuManagerBase Manager
	{
		get
		{
			// The owning manager for this page is PartyMenu.
			return PartyMenu.GetInstance();
		}
	}
	
	//起動時に設定しておくもの(AET無しで発動する処理に注意。処理を分けるor宣言を設定後に記述)
	protected override void Awake() {
		base.Awake ();

		// The null checks create each icon only once. Both use the same resource and are placed
		// 141 units apart, at x=-160 and x=-19.
		if (m_PrevFace == null) {
			m_PrevFace = (FaceIcon)GameObject.Instantiate(Resources.Load<FaceIcon>("OnRom/MyPage/FaceIcon"));
			m_PrevFace.transform.parent = m_FacePivot;
			m_PrevFace.transform.localScale = Vector3.one;
			m_PrevFace.transform.localPosition = new Vector3(-160f,51f,0f);
		}
		if (m_NextFace == null) {
			m_NextFace = (FaceIcon)GameObject.Instantiate(Resources.Load<FaceIcon>("OnRom/MyPage/FaceIcon"));
			m_NextFace.transform.parent = m_FacePivot;
			m_NextFace.transform.localScale = Vector3.one;
			m_NextFace.transform.localPosition = new Vector3(  -19f,51f,0f);
		}
		// Stays hidden until Begin activates it.
		gameObject.SetActive (false);
	}
	
	//初期化コマンド(サーバーからとって来る等 [進化に使う素材とかは必ず使うので読み込んでおくべき])
	public override void Initialize()
	{
		// Runs first so that m_CardData matches UserCardId before the code below reads it.
		UpdateCardData ();
		if (UserCardId != -1) {
			m_IsEvolutionInfo = false;
			// Declared as null first so the lambda can pass itself to PopupError.GetHandler for a
			// retry.
			System.Action get_evolution_info = null;
			get_evolution_info = ()=>{
				
				WaitIcon.Go();
				
				dataContainer.Cm.setTask(dataContainer.Con.GetEvolutionInfo(UserCardId.ToString(),new System.Action<CalreTo.SummonRoad.GetEvolutionInfoResponse>((CalreTo.SummonRoad.GetEvolutionInfoResponse GetEvolutionInfoRes)=>
				                                                                                    {
					Debug.Log("GetEvolutionInfoRes Complete.\n");
					dataContainer.UserItemList = GetEvolutionInfoRes.UserItemList.ToArray();
					// Only the first entry of each list is used, so each list needs at least one
					// entry.
					dataContainer.EvolutionInfo = GetEvolutionInfoRes.EvolutionInfo[0];
					dataContainer.EvolutionAfterCard = GetEvolutionInfoRes.EvolutionAfterCard[0];
					dataContainer.Cm.finish();
					WaitIcon.Stop();
					m_NextFace.Set(dataContainer.EvolutionAfterCard.cardno,dataContainer.EvolutionAfterCard.elementType,dataContainer.EvolutionAfterCard.army_type);
					// Set last, so initialization counts as finished only after every field above
					// is stored.
					m_IsEvolutionInfo = true;
				}),PopupError.GetHandler(get_evolution_info),()=>{},WaitIcon.Progress));
				
				
			};
			get_evolution_info();}
		// m_CardData comes from UpdateCardData above; without a matching card nothing more is
		// set up.
		if (m_CardData == null) return;
		m_LeaderCardImage.Reload (Global.GetMImageUrl(m_CardData.card_id));
		m_PrevFace.Set (m_CardData.cardno, m_CardData.elementType, m_CardData.army_type);
		// The button action is rebuilt on each Initialize and captures this page's UserCardId.
		m_EvoButton.m_Action = ()=>{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			popup_evo= new PopupMessage.Builder()
				.setText("[000000]進化素材を消費して\nユニットを進化させますか？")
				.addButton(PopupButton.typeNo,(n)=>{ popup_evo = null; })
				.addButton(PopupButton.typeYes,(y)=>
				           {
					           System.Action func=null;
					// delayClose is called before the request, and y.close runs only on success,
					// so after a failure the confirmation is left to its own handling.
					y.delayClose();
					func=()=>
					{
						WaitIcon.Go();
						dataContainer.Cm.setTask(dataContainer.Con.EvolutionCard(UserCardId.ToString(),new System.Action<CalreTo.SummonRoad.EvolutionCardResponse>((CalreTo.SummonRoad.EvolutionCardResponse res)=>
						                                                                                    {
							WaitIcon.Stop();
							dataContainer.Cm.finish();
							Debug.Log("GetEvolutionInfoRes Complete.\n");
							
							if(res.Rescode==0)
							{
								//成功 進化演出
								m_evo_anim = true;
								y.close();
								dataContainer.ResultCardList = res.ResultCardList.ToArray();
								// Computed before money is overwritten. For example, an old
								// balance of 5000 and a new one of 3000 give -2000.
								dataContainer.PayoutMoney = res.Money - dataContainer.UserBase.money;
								dataContainer.UserBase.money = res.Money;
								dataContainer.UserBase.medal = res.Ticket;
								dataContainer.NumPaybackTicket 		= res.NumPaybackTicket;
								dataContainer.UserCardList = res.UserCardList.ToArray();
								dataContainer.UserDeckList = res.UserDeckList.ToArray();
								dataContainer.UpdateUserDeck(dataContainer.UserDeckList);
								dataContainer.UserItemList = res.UserItemList.ToArray();
								dataContainer.UserBadgeList = res.UserBadgeList.ToArray();
								dataContainer.NumPaybackTicket 		= res.NumPaybackTicket;
								dataContainer.EvolutionState = res.State;

								//リーダー、サポートの進化先紐付けを行う。
								if(dataContainer.EvolutionInfo.base_id == dataContainer.UserBase.leader_card_id)
								{
									dataContainer.UserBase.leader_card_id = dataContainer.EvolutionAfterCard.card_id;
								}
								if(dataContainer.EvolutionInfo.base_id == dataContainer.UserBase.support_card_id)
								{
									dataContainer.UserBase.support_card_id = dataContainer.EvolutionAfterCard.card_id;
								}

								// Set before Open so that finishing the evolution window returns
								// to the previous page.
								EvolutionWindow.OnComplete =()=>{
									MyPageTransControl.Instance.Back();
								};
								// after_id is passed only when this evolution reaches evo_max. For
								// example, evo_lv 2 with evo_max 3 passes after_id; any other case
								// passes -1.
								int ev_max_id = -1;
								if(m_CardData.evo_max == m_CardData.evo_lv + 1)
								{
									ev_max_id = dataContainer.EvolutionInfo.after_id;
								}

								EvolutionWindow.Open(dataContainer.EvolutionInfo.base_id,dataContainer.EvolutionInfo.after_id,dataContainer.EvolutionAfterCard.elementType, ev_max_id);
							}else{
								
								
								PopupMessage.Builder	alert	= new PopupMessage.Builder();
								// Codes 1 to 12 each have their own message, and any other code
								// shows a generic error.
								switch(res.Rescode){
								case 1:
									alert.setText("例外が発生しました。");
									break;
								case 2:
									alert.setText("進化先が見つかりません。");
									break;
								case 3:
									alert.setText("要求パラメータが不正です。");
									break;
								case 4:
									alert.setText("装備解除に失敗しました。");
									break;
								case 5:
									alert.setText("所持金の更新に失敗しました。");
									break;
								case 6:
									alert.setText("進化元ユニットの削除に失敗しました。");
									break;
								case 7:
									alert.setText("進化素材の削除に失敗しました。");
									break;
								case 8:
									alert.setText("覚醒値の更新に失敗しました。");
									break;
								case 9:
									alert.setText("売却に失敗しました。");
									break;
								case 10:
									alert.setText("進化元がデッキに入っており、置き換えに失敗しました。");
									break;
								case 11:
									alert.setText("進化元がアイコンまたは救援者であり、置き換えに失敗しました。");
									break;
								case 12:
									alert.setText("最大レベルに達していません。");
									break;								
								default:
									alert.setText("エラーが発生しました。");
									break;
								}
								alert.open();
							}
						}),PopupError.GetHandler(func),()=>{},WaitIcon.Progress));
					};
					func();}
				                                                                                             ).open();};
	}
	
	//isInitializeを呼んだ結果初期化が終わったかを返すもの(サーバーから情報を取ってきているなら返ってくるまで終わらない処理を書くこと)
	public override bool IsInitializeEnd()
	{
		return m_IsEvolutionInfo;
	}
	
	//親が解放される時に発動(終了演出やSE等)
	public override void Begin()
	{
		gameObject.SetActive(true);
		// Clears both blocking flags, so a new showing starts with Prev allowed.
		popup_evo = null;
		m_evo_anim = false;
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Evolution);
		MainMenu.GetInstance().hasCardList.gameObject.SetActive(false);

		MenuStatusBar.GetInstance().SetMoneyJuelBar_Return(()=>{
			MyPageTransControl.Instance.Back();
		});

		// Nodes and sprites are set before m_Grid.Reposition, so the grid lays out only the nodes
		// that are active.
		UpdateNode ();
		UpdateLabelButton ();
		UpdateSprite ();
		m_Grid.Reposition ();
	}
	
	//親が解放される時に発動(終了演出やSE等)
	public override bool IsBeginEnd()
	{
	return true;
	}
		//自分が解体される時に発動
	public override void Terminate()
	{}
	
	//自分が解体された時に発動(ひとつ前に戻る時にページデータを殺していた場合再Initializeしないと情報を渡せない)
	public override bool IsTerminateEnd()
	{return true;}

	//解体された処理
	public override void End()
	{
		// Hides the page. Begin shows it again.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// A linear search that keeps the first card whose user_card_id matches. m_CardData stays null
	/// when no card matches.
	/// </summary>
	private void UpdateCardData(){
		//選択しているユーザーカードから表示する情報を取得する
		//使用素材、ステータス画面
		m_CardData = null;
		int card_container_num = dataContainer.UserCardList.Length;
		
		for(int i=0;i<card_container_num;i++)
		{
			long id = dataContainer.UserCardList[i].user_card_id;
			
			if(id==UserCardId)
			{
				m_CardData=dataContainer.UserCardList[i];
				break;
			}
		}
		
		// If no card matched, m_CardData is still null and this check is skipped.
		if (m_CardData != null && m_CardData.evo_lv == 0)
		{
			Debug.Log("This card is not evolution card.");
		}
		
	}

	private void UpdateNode()
	{
		//進化先のデータか素材が-1だった場合NodeがOFFにするように。
		if(dataContainer.EvolutionInfo == null ||(dataContainer.EvolutionInfo.base_id == -1 ||dataContainer.EvolutionInfo.after_id == -1 || dataContainer.EvolutionInfo.base_id == dataContainer.EvolutionInfo.after_id)){
			for(int i=0;i<m_Nodes.Count;i++)
			{
				m_Nodes[i].gameObject.SetActive(false);
			}
			return;
		}
		// Only material1 and material2 map to nodes, so m_Nodes needs at least two entries.
		int[] materials = new int[]{dataContainer.EvolutionInfo.material1,dataContainer.EvolutionInfo.material2};
		for(int i=0;i<materials.Length;i++)
		{
			if(materials[i] != -1)
			{
				// The x offset is just 0 or 1. Begin calls m_Grid.Reposition afterwards to lay the
				// nodes out.
				m_Nodes[i].transform.localPosition= new Vector3(1.0f*(float)i,0f,0f);
				m_Nodes[i].gameObject.SetActive(true);
			}else{
				m_Nodes[i].gameObject.SetActive(false);
			}
		}
	}

	private void UpdateSprite()
	{
		if(dataContainer.EvolutionInfo == null ){return;}

		//アイコン0番へElement情報
		m_Sprites[0].spriteName = MyPageData.GetElementMissionIconName(m_CardData.elementType);
		int[] materials = new int[]{dataContainer.EvolutionInfo.material1,dataContainer.EvolutionInfo.material2};

		for(int i=0;i<materials.Length;i++)
		{
			if(materials[i] != -1)
			{
				// The sprite name is the item id padded to three digits; for example, material 7
				// gives "tx_i_item007". A slot with -1 keeps its previous sprite.
				m_Sprites[2+i].spriteName = "tx_i_item"+materials[i].ToString("D3");
			}
		}
	}

	private void UpdateLabelButton()
	{
		if(dataContainer.EvolutionInfo == null ){return;}
		// Each awake step removes 5 from the cap. For example, max_level 60 with awake 2 gives 50.
		int max_level = m_CardData.max_level - (m_CardData.awake * 5);
		bool ismatch = true;
		//警告スプライトOFF
		m_Sprites[1].gameObject.SetActive(false);

		//ラベル
		//カード名
		m_Labels[0].text = m_CardData.name_f;
		m_Labels[1].text = m_CardData.card_name;
		//レベル
		m_Labels[2].text = m_CardData.level.ToString();//現在のレベル
		m_Labels[3].text = max_level.ToString();			  //最大レベル

		//最大値との差
		if(m_CardData.level >= max_level){
			m_Labels[12].text = "OK";
			m_Labels[12].color = Color.green;
		}else{
			// For example, a cap of 50 at level 45 shows 5 in red and turns the warning sprite on.
			int dif = max_level - m_CardData.level;
			m_Labels[12].text = dif.ToString();
			m_Labels[12].color = Color.red;//赤文字

			m_Sprites[1].gameObject.SetActive(true);//警告ON
			m_Sprites[1].spriteName = "tx_p_evo_ward";
			m_Sprites[1].MakePixelPerfect();

			ismatch = false;
		}



		// Labels go by material slot i: 4+i is the needed count, 6+i the count owned, 8+i the
		// amount short or OK, and 10+i the name. There are labels for two slots; a third material
		// is checked without them.
		int[] materials = new int[]{dataContainer.EvolutionInfo.material1,dataContainer.EvolutionInfo.material2,dataContainer.EvolutionInfo.material3};
		int[] need_num = new int[]{dataContainer.EvolutionInfo.neednum1,dataContainer.EvolutionInfo.neednum2,dataContainer.EvolutionInfo.neednum3};
		for(int i=0;i<materials.Length;i++)
		{
			if(materials[i] != -1)
			{
				UserItemContainer container = dataContainer.getUserItemContainer(materials[i]);
				if(i < 2){
					m_Labels[4+i].text = need_num[i].ToString();//必要数

					m_Labels[6+i].text = container.count.ToString();//所有数
					m_Labels[10+i].text = container.item_name;//素材名
				}

				//足りてない場合の赤文字判定
				if(need_num[i] > container.count){
					int dif = need_num[i] - container.count;
					if(i < 2){
						m_Labels[8+i].text = dif.ToString();
						m_Labels[8+i].color = Color.red;//赤文字
					}

					m_Sprites[1].gameObject.SetActive(true);//警告ON
					m_Sprites[1].spriteName = "tx_p_evo_ward2";
					m_Sprites[1].MakePixelPerfect();

					ismatch = false;
				}else if(i < 2){
					m_Labels[8+i].text = "OK";
					m_Labels[8+i].color = Color.green;
				}
			}
		}
		// ismatch is false if the level or any of the three materials falls short, and that result
		// is passed to the button collider.
		m_EvoButtonCol.Set(ismatch);
	}

	//--------------------------------------------------------------
	//ポップアップの有無をチェック
	//--------------------------------------------------------------
	private void PopupCheck()
	{
		// The page counts as blocked while the confirmation is open, while the animation is
		// running, or while any popup exists.
		if(popup_evo != null || m_evo_anim || RoughlyCheck_IsAlertWindowOpen())
		{
			m_PopupWindowOpen = true;
		}else{
			m_PopupWindowOpen = false;
		}
	}
	
	//-----------------------------------------------
	/// <summary>
	/// ウィンドウが全部閉じられているかチェック（おおざっぱ版）
	/// </summary>
	//-----------------------------------------------
	private bool RoughlyCheck_IsAlertWindowOpen()
	{
		// Counts every PopupBase, not only the popups this page opened.
		if(PopupBase.PopupBaseTotal() > 0){
			return true;
		}
		
		return false;
	}
	
	//-----------------------------------------------
	/// <summary>
	/// 戻る
	/// </summary>
	//-----------------------------------------------
	public override bool Prev()
	{
		// Returns true after going back, and false when a popup or the animation blocks it.
		PopupCheck();
		if(!m_PopupWindowOpen)
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			MyPageTransControl.Instance.Back();
			return true;
		}
		return false;
	}

}

/*
 * Drives UI widgets for a lottery and ticket-trade menu. A 12-cell scratch board marks the cells
 * already opened from dataContainer.ScratchPannelList, and a popup shows the won item, calling a
 * callback once a white fade reaches full opacity. Trade nodes for items, medals and units compare
 * the user's medal count with the price and open a confirmation popup. The item and medal nodes
 * then send a BuyShopItem request and report the result code in message popups. The unit node and
 * limited item trades load images from asset bundles, either by polling in Update or through a
 * loader's callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson.CalreTo;

/// <summary>
/// Cell number n (0–11) indexes m_Sheets, m_Items and m_Clicks alike, so the three lists must be
/// assigned in the same cell order.
/// </summary>
public class ScratchEntryAnim : MonoBehaviour
{
	[SerializeField] private GameObject m_Cursol;	// 今選んでいる場所
	[SerializeField] private UILabel m_Message;	// メッセージ表示用ラベル

	// スクラッチを開けていないマスの画像
	[SerializeField] private List<UISprite> m_Sheets = new List<UISprite>();
	// 開けたマスのスクラッチ画像（開けていないマスは表示させない）
	[SerializeField] private List<UISprite> m_Items = new List<UISprite>();
	// マス選択用ボタン
	[SerializeField] private List<OnClickCallAction> m_Clicks = new List<OnClickCallAction>();

	// スクラッチアトラスを使うその他のスプライト
	[SerializeField] private List<UISprite> m_OtherScratchAtlasSprite = new List<UISprite>();

	private void Awake()
	{
		// Strips unassigned entries so the loops below don't hit missing references. Removing an
		// entry shifts later indexes, so cell alignment holds only when every slot is filled.
		gameObject.SetActive (true);

		// 未設定(null)の要素を削除
		m_Sheets.RemoveAll(x => (x == null));
		m_Items.RemoveAll(x => (x == null));
		m_Clicks.RemoveAll(x => (x == null));

		m_OtherScratchAtlasSprite.RemoveAll(x => (x == null));
	}

	/// <summary>
	/// スクラッチ盤面の初期化。
	/// フォントとメッセージ、選択時の処理、アトラスを設定し、
	/// 既に開けたマスにはそのスクラッチの画像を表示する。
	/// </summary>
	/// <param name="atlas">Atlas.</param>
	/// <param name="font">Font.</param>
	/// <param name="message">Message.</param>
	/// <param name="click">Click.</param>
	public void Initialize(UIAtlas atlas, UIFont font, string message, System.Action<int> click)
	{
		m_Message.bitmapFont = font;
		m_Message.text = message;

		// 選択用ボタン設定用
		for (int i = 0; i < 12; ++i)
		{
			// A per-iteration copy, so each closure captures its own cell number; capturing i
			// itself would make every button report 12 once the loop ends.
			int index = i;
			m_Clicks [index].m_Action = () => {
				// The null check runs at click time, so with no callback the buttons do nothing.
				if (click != null)
				{
					click(index);
				}
			};
		}

		// スクラッチアトラスの設定用
		if (atlas != null)
		{
			// With a null atlas the sprites keep whatever atlas they already have.
			foreach (var sheet in m_Sheets)
			{
				sheet.atlas = atlas;
			}
			foreach (var item in m_Items)
			{
				item.atlas = atlas;
			}

			foreach (var other_scratch_atlas_sprite in m_OtherScratchAtlasSprite)
			{
				other_scratch_atlas_sprite.atlas = atlas;
			}
		}


		// スクラッチで開けてないマスはスクラッチの絵は非表示に
		for (int i = 0; i < 12; ++i)
		{
			// Resets all 12 cells to unopened before applying the opened list, so no stale state
			// survives a second Initialize. The lists need at least 12 entries.
			m_Sheets [i].spriteName = "tx_g_scratch_frm1";
			m_Items [i].enabled = false;
			m_Items[i].spriteName = string.Empty;
		}

		// スクラッチで開けたマスは該当スクラッチを表示するように
		for (int i = 0; i < dataContainer.ScratchPannelList.Count; ++i)
		{
			// scratched_pos is used directly as the cell index. Sprite names are one-based, so
			// scratch_pannel_id 0 gives "tx_g_scratch_item1".
			int scratched_pos = dataContainer.ScratchPannelList [i].scratched_pos;	// 何マス目を開けたか
			int scratch_pannel_id = dataContainer.ScratchPannelList [i].scratch_pannel_id;
			m_Sheets [scratched_pos].spriteName = "tx_g_scratch_frm0";	// 開けた時のマス画像に
			m_Items [scratched_pos].enabled = true;
			m_Items[scratched_pos].spriteName = "tx_g_scratch_item" + (scratch_pannel_id + 1).ToString();
		}
	}

	/// <summary>
	/// スクラッチ盤面を開ける
	/// </summary>
	public void Open()
	{
		gameObject.SetActive (true);
	}

	/// <summary>
	/// メッセージボードの文言変更
	/// </summary>
	/// <param name="mes">Mes.</param>
	public void SetMessage(string mes)
	{
		m_Message.text = mes;
	}

	/// <summary>
	/// どのマスを選んでいるかを表す画像の描画位置変更（-1で非表示）
	/// </summary>
	/// <param name="index">Index.</param>
	public void SetCursol(int index)
	{
		// -1 hides the cursor; any other value indexes m_Sheets, so it must be a valid cell.
		if (index == -1) m_Cursol.SetActive(false);
		else
		{
			m_Cursol.SetActive(true);
			// The position is copied in local space, so the cursor lines up with the cell only
			// when both share the same parent transform.
			m_Cursol.transform.localPosition = m_Sheets[index].transform.localPosition;
		}
	}

	/// <summary>
	/// マスの表示切り替え
	/// 開けた状態ならスクラッチの画像を、そうでなければ開けていないマスの画像を表示する
	/// </summary>
	/// <param name="cell_index">Cell index.</param>
	/// <param name="active">If set to <c>true</c> active.</param>
	/// <param name="item_id">Item id.</param>
	public void SetCellActive(int cell_index, bool active, int item_id = -1)
	{
		// Out-of-range cells are ignored without error.
		if (cell_index < 0 || cell_index >= 12)
		{
			return;
		}

		// Opening needs both active and an item id. SetCellActive(3, true) with the default -1
		// therefore shows cell 3 as unopened.
		if (active && item_id != -1)
		{
			m_Sheets [cell_index].spriteName = "tx_g_scratch_frm0";
			m_Items [cell_index].enabled = true;
			// item_id 4 selects "tx_g_scratch_item5", the same one-based naming Initialize uses.
			m_Items[cell_index].spriteName = "tx_g_scratch_item" + (item_id + 1).ToString();
		}
		else
		{
			m_Sheets [cell_index].spriteName = "tx_g_scratch_frm1";
			m_Items [cell_index].enabled = false;
			m_Items[cell_index].spriteName = string.Empty;
		}
	}
}

/// <summary>
/// Popup for a single won scratch item. Initialize fills it and stores the fade callback, and
/// Update polls the fade to fire that callback once.
/// </summary>
public class ScratchSheetAnim : MonoBehaviour
{
	// 開けたマスに当たったスクラッチの表示用
	[SerializeField] private List<UISprite> m_Sprite;
	// 開けたスクラッチの説明ボードを閉じたり戻ったりするボタン
	[SerializeField] private OnClickCallAction m_Click;
	// 開けたスクラッチの説明文用テキスト
	[SerializeField] private UILabel m_Label;

	// 演出終了を確認するための白フェード
	[SerializeField] private SpriteRenderer m_WhiteFade;
	// フェードの終了時の処理
	private System.Action m_ScratchFadeEnd;

	// 演出で使う効果音
	[SerializeField] private List<AudioSource> m_Se;

	void Awake()
	{
	}

	/// <summary>
	/// 開けたマスに当たったスクラッチの説明ボード生成時の処理
	/// 開けたスクラッチの画像やスプライトの差し替えを行なったり、
	/// 演出終了時の処理を渡したり
	/// SEの音量設定
	/// </summary>
	/// <param name="atlas">Atlas.</param>
	/// <param name="font">Font.</param>
	/// <param name="scratch_data">Scratch data.</param>
	/// <param name="click">Click.</param>
	/// <param name="scratch_fade_end">Scratch fade end.</param>
	public void Initialize(UIAtlas atlas, UIFont font, ScratchPannelContainer scratch_data, System.Action click, System.Action scratch_fade_end = null)
	{
		if (atlas != null)
		{
			foreach (var sheet in m_Sprite)
			{
				sheet.atlas = atlas;
			}
		}

		// Only the first sprite gets the item image; the others only receive the atlas above.
		m_Sprite[0].spriteName = "tx_g_scratch_item" + (scratch_data.scratch_pannel_id + 1).ToString();

		m_Click.m_Action = click;
		m_Label.bitmapFont = font;
		// The item name sits inside an NGUI color tag, and [-] closes it.
		m_Label.text = "[200703]" + scratch_data.item_name + "を獲得しました！[-]";

		// Stored for Update to poll; passing null means Update never fires anything.
		m_ScratchFadeEnd = scratch_fade_end;

		foreach (var se in m_Se)
		{
			// Volume is copied once here, so later changes to MyPageData.m_SEVolume apply only
			// after Initialize runs again.
			se.volume = MyPageData.m_SEVolume;
		}
	}

	/// <summary>
	/// 開けたスクラッチを見せるポップを開く
	/// </summary>
	public void Open()
	{
		gameObject.SetActive (true);
	}

	/// <summary>
	/// 指定番号の効果音を流す
	/// </summary>
	/// <param name="index">Index.</param>
	public void PlaySE(int index)
	{
		// Indexes past the list end and empty slots are ignored, so unassigned sounds stay silent.
		if(index >= m_Se.Count)
		{
			return;
		}

		if (m_Se [index] == null)
		{
			return;
		}

		m_Se[index].Play();
	}

	// 白フェードが完了したらフェード終了時の処理を呼ぶ
	void Update()
	{
		// One-shot. The callback runs only when the fade renderer is enabled and alpha has reached
		// 1, and it is cleared afterwards, so it runs once per Initialize.
		if (m_ScratchFadeEnd != null)
		{
			float alpha = m_WhiteFade.color.a;
			if (m_WhiteFade.enabled && (alpha >= 1f))
			{
				m_ScratchFadeEnd();
				m_ScratchFadeEnd = null;
			}
		}
	}
}

public class ScrollSentence : MonoBehaviour
{
	// 説明テキスト
	[SerializeField] private UILabel m_Sentence;

	/// <summary>
	/// 説明テキストを設定する
	/// </summary>
	/// <param name="sentence">Sentence.</param>
	public void SetSentenceLabel(string sentence)
	{
		m_Sentence.text = sentence;
	}
}

/// <summary>
/// Trade node for a shop item. Set rebuilds its lookup tables, picks the normal or limited frame,
/// and wires the button to a confirm-then-buy flow.
/// </summary>
public class TradeItemNode : MonoBehaviour
{
	// 交換ボタン
	[SerializeField] private OnClickCallAction m_TradeButton;
	/// <summary>
	/// Filled by ListupComponent on each Set and keyed by the names used below.
	/// "TradeItemNode(Clone)" matches the name Unity gives an instantiated copy of the node.
	/// </summary>
	private Dictionary<string, UILabel> m_Labels;
	private Dictionary<string, UISprite> m_Sprites;

	/// <summary>
	/// アイテム交換ノードの設定
	/// </summary>
	/// <param name="trade_card_data">Trade card data.</param>
	/// <param name="reload">Reload.</param>
	public void Set(ShopItemContainer trade_card_data, System.Action reload = null)
	{
		// Must run before SetFrame and LoadAssetBundles, which read both dictionaries.
		m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject);
		m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject);

		// 期間が限られたトレードならラベルなどデザインで注目させる処理
		bool limit_flag = false;
		// A non-empty buy_limit_date marks a time-limited trade.
		if (trade_card_data.buy_limit_date != null && trade_card_data.buy_limit_date != string.Empty)
		{
			SetFrame(true, trade_card_data.buy_limit_date);
			LoadAssetBundles(trade_card_data.limit_item_bundle_url);

			limit_flag = true;	// 以下のラベルの文字色変更処理のためのフラグ
			// Clears the date on the passed data object, so calling Set again with the same object
			// takes the normal path.
			trade_card_data.buy_limit_date = string.Empty;
		}
		else
		{
			SetFrame();
		}


		// "D3" zero-pads to three digits: item_id 7 gives "tx_i_item007".
		string item_no = trade_card_data.item_id.ToString ("D3");
		m_Sprites ["Image"].spriteName = "tx_i_item" + item_no;
		if (!limit_flag)
		{
			m_Labels ["Nsme"].text = trade_card_data.item_name;
		}
		else
		{
			m_Labels ["Nsme"].text = "[ffff00]" + trade_card_data.item_name;
		}
		m_Labels ["Info"].text = trade_card_data.item_text;
		m_Labels ["Ticket"].text = "チケット" + trade_card_data.price.ToString ();
		// Without enough medals the button only plays the tap sound.
		if (dataContainer.UserBase.medal < trade_card_data.price)
		{
			m_Sprites ["decide"].spriteName = "tx_g_medal_ng";
			m_TradeButton.m_Action = delegate()
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				//チケットが足りない
			};
		}
		else
		{
			m_Sprites ["decide"].spriteName = "tx_g_medal_ok";
			m_TradeButton.m_Action = delegate()
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				//チケット・決定(YesNo)

				System.Action func = null;

				// func is declared as null first so the lambda can refer to itself.
				// PopupError.GetHandler(func) then retries by reopening the whole confirmation
				// popup.
				func = delegate()
				{
					new PopupTicketCheck.Builder()
						.setItemPrice(trade_card_data.price)
						.setItemName(trade_card_data.item_name)
						.setHaveTicket(dataContainer.UserBase.medal)
						.setOnOk(delegate(PopupTicketCheck x)
							{
								x.close();
								// A chosen quantity below 1 shows a failure message and sends no
								// request.
								if(x.GetTrade() < 1)
								{
									new PopupMessage.Builder()
										.setText("トレードに失敗しました。\n再度お試し下さい。")
										.addButton(PopupButton.typeClose, null)
										.open();
									return;
								}
								// The wait icon starts here. The response callback first calls
								// Cm.finish and WaitIcon.Stop before reading the result.
								WaitIcon.Go(0.8f);
								dataContainer.Cm.setTask(
									dataContainer.Con.BuyShopItem(
										trade_card_data.shop_id, x.GetTrade(),
										delegate( CalreTo.SummonRoad.BuyShopItemResponse res)
									{
										dataContainer.Cm.finish();
										WaitIcon.Stop();
										// The shop list and sale mode are replaced before Rescode
										// is checked, so failures refresh them too.
										dataContainer.ShopItemList = res.ShopItemList.ToArray();
										dataContainer.ShopSaleMode = res.ShopSaleMode;

										// Rescode 0 is success; the user record then comes from
										// the first UserBase element.
										if(res.Rescode == 0)
										{
											dataContainer.SetUserBase(res.UserBase[0]);
											new PopupMessage.Builder()
												.setText("[ff0000]"+x.GetItemName()+"×"+x.GetTrade()+"\n[000000]と交換しました。\n[ff0000]プレゼントボックス[000000]に届いていますので\nご確認ください。[-]")
												.addButton(PopupButton.typeClose, null)
												.open();

											if(reload != null) reload();
										}
										else
										{
											// Code 4 and code 201 get their own messages, and any
											// other code gets a generic error. reload runs after
											// every failure as well.
											switch(res.Rescode)
											{
											case 4:
												new PopupMessage.Builder()
												.setText("最新の情報がリリースされています。\nトレードをキャンセルして、最新の情報を取得します。")
													.addButton(PopupButton.typeClose, null)
													.open();
												break;
											case 201:
												new PopupMessage.Builder()
													.setText("交換期間は終了しました。")
													.addButton(PopupButton.typeClose, null)
													.open();
												break;
											default:
												new PopupMessage.Builder()
														.setText("エラーが発生しました。")
														.addButton(PopupButton.typeClose, null)
														.open();
												break;
											}
											if(reload != null) reload();
										}
									},
									PopupError.GetHandler(func),
									delegate()
									{
									},
									WaitIcon.Progress
								)
									);
							}
					)
							.setOnBack(delegate(PopupTicketCheck x)
							           {
								x.close();
							}
					)
							.open();
				};

				func();
			};
		}
	}

	/// <summary>
	/// Switches between the normal frame and the limited frame. The atlas is looked up by name from
	/// LotoMenu on every call.
	/// </summary>
	private void SetFrame(bool limit = false, string limit_str = null)
	{
		// myatlasの名前
		string atlasName = "Trade";		

		UIAtlas atlas = LotoMenu.GetInstance().GetLotoAtlas(atlasName);

		m_Sprites["TradeItemNode(Clone)"].atlas = atlas;
		if (!limit)
		{
			//通常の枠を変更
			m_Sprites["TradeItemNode(Clone)"].spriteName = "tx_g_medal_item_frame";
			//無条件的にonにしておく
			m_Sprites["Image"].enabled=true;

			//限定のみ消す
			GameObject limitFrame = transform.Find("LimitFrame").gameObject;
			if (limitFrame != null) limitFrame.SetActive(false);
			m_Labels["LimitTime"].text=string.Empty;
			GameObject limitImage = transform.Find("LimitImage").gameObject;
			if (limitImage != null) limitImage.SetActive(false);
		}
		else
		{
			//限定の枠に変更
			m_Sprites["TradeItemNode(Clone)"].spriteName = "tx_g_medal_item_frame3";
			GameObject limitFrame = transform.Find("LimitFrame").gameObject;
			if (limitFrame != null)
			{
				UISprite sprite = limitFrame.GetComponent<UISprite>();
				sprite.atlas = atlas;
				sprite.spriteName = "tx_g_medal_ticket2";
				limitFrame.SetActive(true);
			}
			//通常の画像を非表示
			m_Sprites["Image"].enabled=false;

			// limit_str is inserted as given, between the label prefix and suffix.
			m_Labels["LimitTime"].text = "[005982]交換 : " + limit_str + "まで";
		}
	}

	/// <summary>
	/// An empty name just shows the normal image. Otherwise a loader prefab is instantiated from
	/// Resources to fetch the limited image.
	/// </summary>
	private void LoadAssetBundles(string asset_name)
	{
		if(asset_name == null || asset_name == string.Empty)
		{
			m_Sprites["Image"].enabled=true;
			return;
		}

		// Declared before the lambdas so errorProc sees the handle LoadStart returns on the last
		// line.
		AssetBundleObjects m_AssetBundle = null;
		//アセットバンドル自動ロード用
		AssetBundleLoadAuto auto = (AssetBundleLoadAuto)Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));

		System.Action<Object> successProc = delegate(Object asset){
			// The loaded asset is instantiated only to copy its UITexture onto LimitImage, and
			// that temporary copy is then destroyed.
			GameObject go = Instantiate(asset) as GameObject;
			if(go != null)
			{
				GameObject limitImage = transform.Find("LimitImage").gameObject;
				if(limitImage != null)
				{
					UITexture texture = limitImage.GetComponent<UITexture>();
					texture.mainTexture = go.GetComponent<UITexture>().mainTexture;
					texture.MakePixelPerfect();
					limitImage.SetActive(true);

					Destroy(go);
				}
			}
		};

		System.Action errorProc = delegate(){
			PopupError.Open(m_AssetBundle, delegate()
			        {
				// A retry repeats the whole load, which instantiates a fresh loader prefab.
				LoadAssetBundles(asset_name);
			}
			);
			m_AssetBundle=null;
		};

		m_AssetBundle = auto.LoadStart( asset_name, successProc, errorProc );
	}
}

/// <summary>
/// Trade node for a medal item with a purchase cap. buy_count is tracked locally and updated after
/// each successful trade.
/// </summary>
public class TradeMedalNode : MonoBehaviour
{
	// トレードボタン
	[SerializeField] private OnClickCallAction m_TradeButton;
	private UIAtlas m_Atlas;
	private Dictionary<string, UILabel> m_Labels;
	private Dictionary<string, UISprite> m_Sprites;
	/// <summary>
	/// Plain ToString without padding, so item 7 gives sprite names "item7" and "title7".
	/// </summary>
	private string m_ItemNo = string.Empty;

	/// <summary>
	/// メダル交換ノードの設定
	/// </summary>
	/// <param name="trade_medal_data">Trade medal data.</param>
	/// <param name="reload">Reload.</param>
	public void Set(ShopMedalContainer trade_medal_data, System.Action reload = null)
	{
		//myatlasの名前
		string atlasName = "Trade";

		m_Atlas = LotoMenu.GetInstance().GetLotoAtlas(atlasName);

		m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject);
		m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject);
		m_ItemNo = trade_medal_data.item_id.ToString();
		// Reads m_ItemNo and m_Atlas, so both must be set before this call.
		SetSprites();

		m_Labels ["TicketNum"].text = "チケット" + trade_medal_data.price;
		m_Labels ["ChangeNum"].text = "現在の交換回数:" + trade_medal_data.buy_count;
		m_Labels ["Detail"].text = trade_medal_data.item_text;

		// チケットが足りない OR 交換限界に達してるならメダル交換を無効に
		if (dataContainer.UserBase.medal < trade_medal_data.price || trade_medal_data.buy_count >= trade_medal_data.buy_limit)
		{
			m_Sprites ["ButtonImage"].spriteName = "tx_g_medal_ng";
			m_TradeButton.m_Action = delegate()
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				//チケットが足りない
			};
		}
		else
		{
			m_Sprites ["ButtonImage"].spriteName = "tx_g_medal_ok";
			m_TradeButton.m_Action = delegate()
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				//チケット・決定(YesNo)

				System.Action func = null;

				func = delegate()
				{
					new PopupTicketCheck.Builder()
						.setBuyLimit(trade_medal_data.buy_limit - trade_medal_data.buy_count)
						.setItemPrice(trade_medal_data.price)
						.setItemName(trade_medal_data.item_name)
						.setHaveTicket(dataContainer.UserBase.medal)
						.setOnOk(delegate(PopupTicketCheck x)
							{
								x.close();
								if(x.GetTrade() < 1)
								{
									new PopupMessage.Builder()
										.setText("トレードに失敗しました。\n再度お試し下さい。")
										.addButton(PopupButton.typeClose, null)
										.open();
									return;
								}
								WaitIcon.Go(0.8f);
								dataContainer.Cm.setTask(
									dataContainer.Con.BuyShopItem(
										trade_medal_data.shop_id, x.GetTrade(),
										delegate( CalreTo.SummonRoad.BuyShopItemResponse res)
									{
										dataContainer.Cm.finish();
										WaitIcon.Stop();
										// Unlike the item node, the shop list is not replaced
										// here; only the sale mode is.
										dataContainer.ShopSaleMode = res.ShopSaleMode;

										if(res.Rescode == 0)
										{
											//更新
											trade_medal_data.buy_count += x.GetTrade();
											UpdateLabel(trade_medal_data.buy_count);
											//上限に達していたら
											if(trade_medal_data.buy_count >= trade_medal_data.buy_limit)
											{
												//ボタン画像を無効表示に
												m_Sprites ["ButtonImage"].spriteName = "tx_g_medal_ng";
											}
											dataContainer.SetUserBase(res.UserBase[0]);
											new PopupMessage.Builder()
												.setText("[ff0000]"+x.GetItemName()+"×"+x.GetTrade()+"\n[000000]と交換しました。\n[ff0000]プレゼントボックス[000000]に届いていますので\nご確認ください。[-]")
												.addButton(PopupButton.typeClose, null)
												.open();

											if(reload != null) reload();
										}
										else
										{
											switch(res.Rescode)
											{
											case 4:
												new PopupMessage.Builder()
												.setText("最新の情報がリリースされています。\nトレードをキャンセルして、最新の情報を取得します。")
													.addButton(PopupButton.typeClose, null)
													.open();
												break;
											default:
												new PopupMessage.Builder()
														.setText("エラーが発生しました。")
														.addButton(PopupButton.typeClose, null)
														.open();
												break;
											}
											if(reload != null) reload();
										}
									},
										PopupError.GetHandler(func),
										delegate()
										{
									},
									WaitIcon.Progress
								)
							);
							}
							)
						.setOnBack(delegate(PopupTicketCheck x)
							{
								x.close();
							}
							)
						.open();
				};

				func();
			};
		}
	}

	private void SetSprites()
	{
		setSprite("TradeMedalNode(Clone)", "tx_g_medal_item_frame2");
		setSprite("Image", "item" + m_ItemNo);
		setSprite("Title", "title" + m_ItemNo);
		setSprite("TicketFrame", "tx_g_medal_ticket");
		setSprite("ChangeFrame", "tx_g_medal_ticket");
	}

	/// <summary>
	/// The atlas defaults to the one loaded in Set. Names missing from the dictionary are skipped
	/// without error.
	/// </summary>
	private void setSprite(string name, string spritename, UIAtlas atlas = null)
	{
		if (atlas == null){ atlas = m_Atlas;}
		UISprite sprite;
		if (m_Sprites.TryGetValue(name, out sprite))
		{
			sprite.atlas = atlas;
			sprite.spriteName = spritename;
		}
	}

	private void UpdateLabel(int buy_count)
	{
		m_Labels["ChangeNum"].text = "現在の交換回数 " + buy_count;
	}
}

/// <summary>
/// Trade node for a unit card. Set fills the stats and starts the face-image load, and Update
/// finishes that load once it completes.
/// </summary>
public class TradeUnitNode : MonoBehaviour
{
	/// <summary>
	/// The card number is appended to form the bundle path, for example card 1203 gives
	/// "LotoImage/tx_g_medal_chr_1203".
	/// </summary>
	private const string TradeUnitImageURL = "LotoImage/tx_g_medal_chr_";

	// ユニットノードクラス
	// 顔テクスチャ
	[SerializeField] private UITexture m_FaceTexture;
	// 交換ボタン
	[SerializeField] private OnClickCallAction m_TradeButton;
	// 交換ボタンの色変え用
	[SerializeField] private UISprite m_ButtonImage;
	// ロード用
	private AssetBundleObjects m_Objects;
	// 再ロード用のカード番号
	int m_LoadCardNo;

	[SerializeField] private List<UILabel> m_Labels = new List<UILabel>();
	[SerializeField] private List<UISprite> m_Sprites = new List<UISprite>();
	[SerializeField] private List<UISprite> m_Stars = new List<UISprite>();
	/// <summary>
	/// Handle returned by assetBundleManager.Load and later passed to Unload.
	/// </summary>
	private int obj_load_no = Global.LoadInitialValue;

	/// <summary>
	/// 交換所のユニット設定
	/// </summary>
	/// <param name="trade_card_data">Trade card data.</param>
	/// <param name="reload">Reload.</param>
	public void Set(ShopCardContainer trade_card_data, System.Action reload = null)
	{
		// Starts the load first; the face appears later, once Update sees it finish.
		ImageLoad(trade_card_data.cardno);

		// Labels are positional: 0 name, 1 name_f, 2 HP, 3 attack, 4 defense, 5 price.
		m_Labels [0].text = trade_card_data.card_name;
		m_Labels [1].text = trade_card_data.name_f;
		m_Labels [2].text = trade_card_data.max_hp.ToString();
		m_Labels [3].text = trade_card_data.max_attack.ToString();
		m_Labels [4].text = trade_card_data.max_defense.ToString();

		m_Labels [5].text = trade_card_data.price.ToString ();
		if (dataContainer.UserBase.medal < trade_card_data.price)
		{
			m_ButtonImage.spriteName = "tx_g_medal_ng";
			m_TradeButton.m_Action = delegate()
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				//チケットが足りない
			};
		}
		else
		{
			m_ButtonImage.spriteName = "tx_g_medal_ok";
			m_TradeButton.m_Action = delegate()
			{
				// Unit trades go through PopupTicketTrade, which receives the shop id. reload runs
				// only on its success callback.
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				//チケット・決定(YesNo)

				new PopupTicketTrade.Builder()
					.setItemId(trade_card_data.shop_id)
					.setItemPrice(trade_card_data.price)
					.setItemName(trade_card_data.card_name)
					.setHaveTicket(dataContainer.UserBase.medal)
					.setSuccess(delegate
							{
								if(reload != null) reload();
							}
					)
					.open();
			};
		}

		//属性と軍のアイコン
		m_Sprites [0].spriteName = MyPageData.GetElementIconName(trade_card_data.elementType);
		m_Sprites [1].spriteName = MyPageData.GetArmyIconName(trade_card_data.army_type);

		//レアリティ+1個の星を表示
		for (int i = 0; i < m_Stars.Count; ++i)
		{
			// Shows rarity + 1 stars laid out leftward in 18-unit steps: rarity 2 shows stars 0 to
			// 2 at x 0, -18 and -36.
			if (i < trade_card_data.rarity + 1)
			{
				m_Stars[i].gameObject.SetActive(true);

				Vector3 pos = m_Stars[i].transform.localPosition;
				m_Stars[i].transform.localPosition = new Vector3(-18f * i, pos.y, pos.z);
			}
			else
			{
				m_Stars[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 交換するユニットの画像のロード開始
	/// </summary>
	/// <param name="card_no">Card no.</param>
	private void ImageLoad(int card_no)
	{
		m_LoadCardNo = card_no;
		string card_no_string = card_no.ToString();
		string assetbundle_url = TradeUnitImageURL + card_no_string;
		obj_load_no = Global.assetBundleManager.Load(assetbundle_url);
		m_Objects = Global.assetBundleManager.Get(obj_load_no);
		// The hidden face texture also tells Update that this load has not been displayed yet.
		m_FaceTexture.enabled = false;
	}

	/// <summary>
	/// ロード完了処理
	/// </summary>
	private void Update()
	{
		if (m_Objects == null)
		{
			return;
		}

		// On error the popup's retry calls ImageLoad again. Clearing m_Objects stops polling until
		// that retry sets it anew.
		if (m_Objects.isError)
		{
			PopupError.Open(m_Objects, delegate()
				{
					ImageLoad(m_LoadCardNo);
				}
				);
			m_Objects=null;
			return;
		}
		else if (m_Objects.isDone == false)
		{
			return;
		}

		// The enabled flag makes the copy and the Unload below happen only once per load.
		if (m_FaceTexture.enabled)
		{
			// 表示済み
			return;
		}

		// Takes the first loaded object as a GameObject, then releases the load handle.
		GameObject asset = (GameObject)m_Objects.Object[0].asset;

		// アンロードを発行する
		Global.assetBundleManager.Unload(obj_load_no);

		// Accepts a root with either a UITexture or a UISprite. If the asset is null or has
		// neither, the texture is still enabled with no new image.
		if(asset != null)
		{
			UITexture texture = asset.GetComponent<UITexture>();
			if (texture != null)
			{
				m_FaceTexture.mainTexture = texture.mainTexture;
			}
			else
			{
				// UISpriteの場合
				UISprite sprite = asset.GetComponent<UISprite>();
				if (sprite != null)
				{
					m_FaceTexture.mainTexture = sprite.mainTexture;
				}
			}
			m_FaceTexture.MakePixelPerfect();
		}
		m_FaceTexture.enabled = true;
	}
}

/// <summary>
/// Only holds an image URL and an unexposed GameObject field.
/// </summary>
public class MenuBanner : MonoBehaviour
{
	public string m_ImageURL;
	GameObject m_Sprite;
}

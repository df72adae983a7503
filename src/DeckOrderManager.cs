/*
 * Shows one deck row: four small card slots, the leader skill name and summary from the first
 * card, a one-based deck number, the SP total of the filled slots, and a button that makes this
 * deck the guild battle deck. Set creates any missing slot nodes at fixed positions, then fills or
 * hides each slot and calls UpdateGVGDeck. UpdateGVGDeck compares DeckIndex with
 * dataContainer.UserBase.gvg_deck_no. For the current guild deck the button only plays a cancel
 * sound. Otherwise the button sends a SetGvgDeck request and shows a message chosen by the result
 * code. On success it stores the new number and calls m_UpdateGVGDeckAll, which lets other rows
 * refresh their icons.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson.CalreTo;

public class DeckOrderManager : MonoBehaviour {

	private const string UseGVGButtonEnable = "tx_p_deckbg_gvgbtn1";		//GVG用デッキスプライト(遷移可)
	private const string UseGVGButtonDisable = "tx_p_deckbg_gvgbtn2";	//GVG用デッキスプライト(遷移不可)

	[SerializeField]
	private Transform m_CardPivot;

	private List<CardSmall> m_CardSmalls=new List<CardSmall>();

	[SerializeField]
	private OnClickCallAction m_SetGuildBattleDeck;

	[SerializeField]
	private List<UILabel> m_Label=new List<UILabel>();
	[SerializeField]
	private List<AtlasNumber> m_AtlasNumber=new List<AtlasNumber>();
	[SerializeField]
	private List<UISprite> m_Sprites = new List<UISprite>();
	/// <summary>
	/// Called after a successful guild deck change, so the owner can run UpdateGVGDeck on every
	/// row.
	/// </summary>
	public System.Action m_UpdateGVGDeckAll;//GVGのデッキ更新(変更があった更新は省く)

	public int DeckIndex;//デッキの番号
	
	private void SetCardNode()
	{
		int max=4;
		//足りない分はInstantiate
		for (int i=m_CardSmalls.Count;i<max;i++)
		{
			CardSmall node=CardSmall.GetInstance(m_CardPivot);
			m_CardSmalls.Add(node);
		}

		//座標は固定
		Vector2[] Pos=new Vector2[]{
			new Vector2(-248,18)
			,new Vector2(-86,18)
			,new Vector2(77,18)
			,new Vector2(240,18)};
		// Pos has four entries. Starting from an empty list, SetCardNode brings the count to
		// exactly four, which matches the positions.
		for (int i=0;i<m_CardSmalls.Count;i++)
		{
			m_CardSmalls[i].transform.localPosition=new Vector3(Pos[i].x,Pos[i].y);
		}
	}

	public void SetViewLvHpAtkDef(int flag)
	{
		m_CardSmalls.ForEach(x=>x.ViewParamLvHpAtkDef=flag);
	}

	/// <summary>
	/// deck is indexed once per slot, so it needs at least four entries. click receives the slot
	/// index, and view receives a long id.
	/// </summary>
	public void Set(int deck_no,UserDetailCardContainer[] deck,System.Action<int> click,System.Action<long> view)
	{
		SetCardNode();

		DeckIndex = deck_no;

		if( deck[0]==null )
		{
			m_Label[0].text=string.Empty;
			m_Label[1].text=string.Empty;
		}
		else
		{
			m_Label[0].text=deck[0].leader_skill_name;
			m_Label[1].text=deck[0].leader_skill_summary;
		}

		// The number shown is one-based: deck_no 0 is displayed as 1.
		int deck_disp_no=deck_no+1;

		m_AtlasNumber[0].m_Value=deck_disp_no;

		int total_sp = 0;
		for (int j=0;j<m_CardSmalls.Count;j++)
		{
			// Copied for each iteration so that each lambda captures its own slot index rather
			// than the loop variable.
			int card_index = j;
			CardSmall each = m_CardSmalls[j];

			// Adapts click to the Action<long> signature that Hide and ViewParty take, discarding
			// the long.
			System.Action<long> none_click = (long dont_use)=>{click(card_index);};

			UserDetailCardContainer cont = deck[j];

			// A null entry or card_id -1 is an empty slot. It can still be clicked, but it adds
			// nothing to the SP total.
			if ( cont == null || cont.card_id == -1 )
			{
				// 空で良い
				each.Hide(none_click);
			}
			else
			{
				// For example, cards with sp 5, 4 and 6 give a total of 15.
				total_sp += cont.sp;

				each.gameObject.SetActive(true);

				each.ViewParty(cont,deck_no,view,none_click,view,true,true);
			}
			each.gameObject.SafeGetComponent<UIDragScrollView>();
		}
		m_AtlasNumber[1].m_Value=total_sp;

		//GVGのデッキアイコン更新
		UpdateGVGDeck();
	}

	/// <summary>
	/// GVGのデッキアイコン更新
	/// GVG用のデッキの場合のみ表示。
	/// </summary>
	public void UpdateGVGDeck()
	{
		if(dataContainer.UserBase.gvg_deck_no == DeckIndex)
		{
			m_Sprites[0].enabled = true;
			m_Sprites[1].spriteName = UseGVGButtonDisable;

			// This deck is already the guild deck, so tapping only plays the cancel sound.
			m_SetGuildBattleDeck.m_Action=()=>{
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			};

		}else
		{
			m_Sprites[0].enabled = false;
			m_Sprites[1].spriteName = UseGVGButtonEnable;
			m_SetGuildBattleDeck.m_Action=()=>{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

				// Declared as null first so that the lambda can refer to itself.
				// PopupError.GetHandler receives it to retry the request.
				System.Action get_gvg_top=null;
				get_gvg_top=()=>{
					WaitIcon.Go();
					dataContainer.Cm.setTask(dataContainer.Con.SetGvgDeck(DeckIndex,new System.Action<CalreTo.SummonRoad.SetGvgDeckResponse>((CalreTo.SummonRoad.SetGvgDeckResponse SetGvgDeckRes)=>
					{
						WaitIcon.Stop();
                     	string text_1 = string.Empty;
						string text_2 = string.Empty;
						if(SetGvgDeckRes.Rescode == 0){
							Debug.Log("SetGvgDeck Complete.");
							// The stored guild deck number changes only when Rescode is 0. Codes
							// 530 and 531 get their own messages, and any other nonzero code gets
							// a generic failure message.
							dataContainer.UserBase.gvg_deck_no = DeckIndex;
							if(m_UpdateGVGDeckAll != null){
								m_UpdateGVGDeckAll();
							}
							text_1 = "確認";
							text_2 = "[FF0000]"+ "ギルドバトル用デッキを変更しました。" +"[-]";
						}else if(SetGvgDeckRes.Rescode == 530){
							Debug.Log("SetGvgDeck Error.");
							text_1 = "確認";
							text_2 = "[FF0000]"+ "ギルドバトル開催中はデッキの変更ができません。" +"[-]";
						}else if(SetGvgDeckRes.Rescode == 531){
							Debug.Log("SetGvgDeck Error.");
							text_1 = "確認";
							text_2 = "[FF0000]"+ "ギルドバトルイベント開催中はデッキの変更ができません。" +"[-]";
						}else{
							Debug.Log("SetGvgDeck Error.");
							text_1 = "確認";
							text_2 = "[FF0000]"+ "デッキの変更に失敗しました。" +"[-]";
						}
						new PopupMessage.Builder().setTitle(text_1).setText(text_2).open();
					}),PopupError.GetHandler(get_gvg_top)
				    ,()=>{},WaitIcon.Progress));

                };
                get_gvg_top();
            };
        }
    }

}

/*
 * Shows an army summon screen: the player picks one of six army tabs and draws that tab's single
 * or ten-draw gacha for jewels. Initialize runs its loads strictly in sequence: it fetches the
 * layout XML and parses it into m_GameParam, then loads the atlas, the background, one card
 * texture per army and the tab cursor. IsInitializeEnd turns true only after that sequence
 * finishes. Begin wires the tabs, summon buttons and info buttons and shows the selected army. A
 * tab change fades out, swaps title and unit, then fades back in through iTween callbacks. The
 * selected army type and index are kept on the LotoMenu instance rather than here, and Awake reads
 * the stored type back.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class LotoMenuArmy : MenuBaseSingleton<LotoMenuArmy>
{
	////////////////////////////////////////////////////////////////
	//Serialize Members
	////////////////////////////////////////////////////////////////

    [SerializeField]
    Transform m_BGPivot;

    /// <summary>
    /// Parent of the per-army card textures built by LoadCards; all of them hang here and only the
    /// selected one is active.
    /// </summary>
    [SerializeField]
    Transform m_UnitPivot;

    /// <summary>
    /// Panel whose alpha OnChangeFade tweens from its current value to 0 and back to 1 while
    /// switching armies; its GameObject also carries the iTween component that gets destroyed on
    /// restart.
    /// </summary>
    [SerializeField]
    UIPanel m_FadePanel;

    /// <summary>
    /// Ease curve of the fade-out leg; with m_FadeOutSecond it is passed to iTween.ValueTo in the
    /// "start" state.
    /// </summary>
    public iTween.EaseType m_FadeOut;

    public float m_FadeOutSecond;

    /// <summary>
    /// Ease curve of the fade-in leg; with m_FadeInSecond it is used in the "completeOut" state.
    /// </summary>
    public iTween.EaseType m_FadeIn;

    public float m_FadeInSecond;

	////////////////////////////////////////////////////////////////
	//FieldMembers
	////////////////////////////////////////////////////////////////

    private class ArmyParam
    {
        /// <summary>
        /// Army type code as used by ChangeArmyType's classArray: 0 fencer, 1 lancer, 2 archer, 3
        /// trooper, 4 sorcerer, 5 berserker.
        /// </summary>
        public int m_Type;

		/// <summary>
		/// Gacha entries looked up in dataContainer.GachaList by the gacha1_id and gacha10_id
		/// attributes; Array.Find leaves them null when the id is not listed.
		/// </summary>
		public LitJson.CalreTo.GachaListContainer m_Summon1;
		public LitJson.CalreTo.GachaListContainer m_Summon10;

        /// <summary>
        /// Card number from card_no; LoadCards turns it into the unit image path with
        /// Global.GetMImageUrl.
        /// </summary>
        public int m_CardNo;
    }

    /// <summary>
    /// Parsed content of one LotoData block of the layout XML; m_ArmyParam is indexed by each
    /// ArmyTab's index attribute, and that same index picks the tab name, title and unit texture.
    /// </summary>
    private class GameParam
    {
        public ArmyParam[] m_ArmyParam;
        public string m_AtlasUrl;
        public string m_BGUrl;
        public string m_BonusRateText;
    }

    /// <summary>
    /// Reset to an empty GameParam in Initialize and replaced by DecompressXmlVer_0_1; the load
    /// chain reads its URLs and every click handler reads the current army's gacha from it.
    /// </summary>
    private GameParam m_GameParam;

    /// <summary>
    /// -1 means no starting gacha; GetInstance(int) overwrites it only with a value other than -1,
    /// so an earlier id survives a call with -1.
    /// </summary>
    private int m_StartGachaId = -1;

    /// <summary>
    /// Group of the starting gacha from dataContainer.LotoDatas, -1 when not found; Begin turns it
    /// into the top-parts button key, e.g. 3 gives "Army3".
    /// </summary>
    private int m_Group = -1;

    /// <summary>
    /// Position chosen by the last tab tap; it becomes LotoMenu.MyArmyIndex only at the midpoint of
    /// the fade, once the panel is faded out.
    /// </summary>
    private int m_NextSelectArmyIndex;

    private UIAtlas m_Atlas;

    private GameObject m_BG;

    /// <summary>
    /// One texture per ArmyParam entry in the same order, since LoadCards loads them one after
    /// another; SetArmyUnit shows the one at the selected position.
    /// </summary>
    private UITexture[] m_UnitTextures;

    /// <summary>
    /// Tab cursor; ChangeArmyType reparents it under the selected tab sprite, so it must be loaded
    /// before Begin runs.
    /// </summary>
    private GameObject m_Cursol;

    /// <summary>
    /// Components found under this object by Awake, read by the string keys used throughout; an
    /// absent key throws KeyNotFoundException from the dictionary indexer.
    /// </summary>
    private Dictionary<string, UISprite> m_Sprites;

    private Dictionary<string, OnClickCallAction> m_Clicks;

    private Dictionary<string, BoxCollider> m_Colliders;

    /// <summary>
    /// Set only at the end of Initialize's load chain; an XML response with a non-zero Rescode
    /// leaves it false.
    /// </summary>
    private bool m_IsInitializeEnd;

    /// <summary>
    /// True once Begin has run; End destroys the GameObject only in that case.
    /// </summary>
    private bool m_IsBeginEnd;

    /// <summary>
    /// Open web view popup, or null; the popup's close callback clears it, and Prev uses it to
    /// close the popup before leaving the menu.
    /// </summary>
    private GameObject MyWebViewObject;

    ////////////////////////////////////////////////////////////////
	//AccessorMembers
	////////////////////////////////////////////////////////////////

    public static LotoMenuArmy GetInstance()
    {
        // Passing -1 keeps whatever starting gacha id was stored before.
        return GetInstance(-1);
    }

	// gacha_id：LotoMenuButton.csで更新する
    public static LotoMenuArmy GetInstance(int gacha_id)
    {
        // Obtains the instance through MenuBaseSingleton with the prefab path, then stores
        // gacha_id unless it is -1.
        LotoMenuArmy lotoMenuArmy = MenuBaseSingleton<LotoMenuArmy>.GetInstance(
			"Prefabs/MyPage/Loto/LotoMenuArmy");
        if (gacha_id != -1)
        {
            lotoMenuArmy.m_StartGachaId = gacha_id;
        }
        return lotoMenuArmy;
    }

    /// <summary>
    /// Handed to MainMenu.ChangeMenu when a link inside the web view is followed.
    /// </summary>
    public MenuManagerBase Manager
    {
        get
        {
            return LotoMenu.GetInstance();
        }
    }

    /// <summary>
    /// Army type code to select on Begin; Awake fills it from LotoMenu.MyArmyType (0 when that is
    /// -1), and a later outside set replaces that value.
    /// </summary>
    public int StartArmyType
    {
        private get;
        set;
    }

    ////////////////////////////////////////////////////////////////
	//Methods
	////////////////////////////////////////////////////////////////

    // 行列データのXMLを取得
    private void LoadXML(System.Action complete)
    {
        // The wait icon stays up through the whole load chain and is stopped in Begin.
        WaitIcon.Go();
        // The error handler retries by calling LoadXML again with the same complete callback, so a
        // later success still continues the chain.
        dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml(
			"Loto/LotoMenuArmy.xml",
			delegate(CalreTo.SummonRoad.GetLayoutXmlResponse res)
			{
				// Any Rescode other than 0 opens an error popup and returns without calling
				// complete, so the rest of Initialize's chain does not run and IsInitializeEnd
				// stays false.
				switch (res.Rescode)
				{
					case 0:
						break;

					default:
						PopupError.Open(null, null);
						return;
				}
                // The XML must be parsed into m_GameParam before complete runs, since the next
                // steps read its atlas URL, background URL and army list.
                this.DecompressSwitching(res.XmlData);
                if (complete != null)
                {
                    complete();
                }
			}, PopupError.GetHandler(
			() =>
			{
				// リトライ時
				LoadXML(complete);
			}), null, null));
    }

    // Atlas読み込み
    private void LoadAtlas(string path, System.Action complete)
    {
		// The loaded asset is a GameObject whose UIAtlas is kept in m_Atlas; Begin and
		// SetListAndWebButton apply it to sprites.
		AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry(
			path,
			(asset) =>
			{
				GameObject asset_ = (GameObject)asset;
				this.m_Atlas = asset_.GetComponent<UIAtlas>();
				if (complete != null)
				{
					complete();
				}
			}, false, true);
    }

    // 背景読み込み
    private void LoadBG(string path, System.Action complete)
    {
		AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry(
			path,
			(asset) =>
			{
				// A background from an earlier load is destroyed first so only one instance sits
				// under m_BGPivot.
				if (this.m_BG != null)
				{
					Destroy(this.m_BG);
					this.m_BG = null;
				}
				this.m_BG = Instantiate(asset, Vector3.zero, Quaternion.identity) as GameObject;
				this.m_BG.transform.SetParent(this.m_BGPivot, false);
				if (complete != null)
				{
					complete();
				}
			}, false, true);
    }

    // 行列カードのテクスチャ読み込み
    private void LoadCards(System.Action complete)
    {
        // ユニットがあれば破棄
        if (this.m_UnitTextures != null)
        {
            // Destroys the previous textures' objects before loading a fresh set.
            for (int i = 0; i < this.m_UnitTextures.Length; i++)
            {
                Destroy(this.m_UnitTextures[i].gameObject);
                this.m_UnitTextures[i] = null;
            }
        }

        List<UITexture> texs = new List<UITexture>();
        List<string> paths = new List<string>();
        // One image path per army entry, in array order.
        for (int i = 0; i < this.m_GameParam.m_ArmyParam.Length; i++)
        {
            paths.Add(Global.GetMImageUrl(this.m_GameParam.m_ArmyParam[i].m_CardNo));
        }
        // load is declared before it is assigned so the delegate can call itself. Each finished
        // load removes the first path and starts the next, so images load one at a time and texs
        // follows m_ArmyParam's order. With three armies it runs three times, then stores the
        // array and calls complete.
        System.Action load = null;
        load = new System.Action(
            delegate()
            {
				AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry(
					paths[0],
					(asset) =>
					{
						GameObject texObject = Instantiate(
                            asset, Vector3.zero, Quaternion.identity) as GameObject;
						texObject.transform.SetParent(m_UnitPivot, false);
						// Hidden until SetArmyUnit activates the one for the selected army.
						texObject.SetActive(false);
				
						UITexture tex = texObject.GetComponent<UITexture>();
						tex.width = 870;
						tex.height = 544;
				
						texs.Add(tex);
						paths.RemoveAt(0);
                        if (paths.Count != 0)
                        {
                            load();
                        }
                        else
                        {
                            // m_UnitTextures is assigned here only after every image has loaded,
                            // so it never holds a partial set.
                            this.m_UnitTextures = texs.ToArray();
                            if (complete != null)
                            {
                                complete();
                            }
                        }
					}, false, true);
            }
		);
        load();
    }

    // 行列タブのカーソル読み込み
    private void LoadCursol(System.Action complete)
    {
        // カーソルがあれば破棄
        if (this.m_Cursol != null)
        {
            // An existing cursor is destroyed so a reload does not leave a second one.
            Destroy(this.m_Cursol);
            this.m_Cursol = null;
        }

        // The delegate runs once; the cursor starts under this menu's own transform until
        // ChangeArmyType moves it under a tab.
        System.Action load = null;
        load = new System.Action(
            delegate ()
            {
				AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry(
					"LotoImage/Loto_class_cursor",
					(asset) =>
					{
						this.m_Cursol = Instantiate(asset, Vector3.zero, Quaternion.identity) as GameObject;
						this.m_Cursol.transform.SetParent(base.transform, false);
                        if (complete != null)
                        {
                            complete();
                        }
					}, false, true);
            }
		);
        load();
    }

    // 召喚中の加護ガチャ一覧かシャトルだけ見た時の召喚一覧へ
    private void ChangeProductList()
    {
        // Opens the product list for the current army's ten-draw gacha id, read through
        // LotoMenu.MyArmyIndex.
        MyPageTransControl.Instance.Trans(
			"LotoProductListMenuID",
			this.m_GameParam.m_ArmyParam[LotoMenu.GetInstance().MyArmyIndex]
            .m_Summon10.gacha_id);
    }

    // アトラス設定
    private void SetAtlas(UIAtlas atlas)
    {
        // Sprites whose images come from this menu's downloaded atlas; SetAtlasCommon covers the
        // two summon button images from the shared atlas.
        string[] spriteList =
        {
            "TabFencerImage","TabSorcererImage","TabLancerImage","TabBerserkerImage","TabTrooperImage","TabArcherImage",
            "Frame","ArmyTitle","Phrase1","Phrase2","Phrase3","BonusRateImage"
        };
        System.Array.ForEach(spriteList, x => {m_Sprites[x].atlas = atlas;});
    }

    // 共通アトラス設定
    private void SetAtlasCommon(UIAtlas atlas)
    {
        string[] spriteList = { "Summon10Image", "Summon1Image" };
        System.Array.ForEach(spriteList, x => { m_Sprites[x].atlas = atlas; });
    }

    // 職種タブのクリック設定
    private void SetArmyTabClick()
    {
        // Tab to type mapping: fencer 0, sorcerer 4, lancer 1, berserker 5, trooper 3, archer 2,
        // the same codes as classArray in ChangeArmyType.
        this.m_Clicks["TabFencer"].m_Action = delegate()
        {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			ChangeArmyType(0);
        };
        this.m_Clicks["TabSorcerer"].m_Action = delegate()
        {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			ChangeArmyType(4);
        };
        this.m_Clicks["TabLancer"].m_Action = delegate()
        {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			ChangeArmyType(1);
        };
        this.m_Clicks["TabBerserker"].m_Action = delegate()
        {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			ChangeArmyType(5);
        };
        this.m_Clicks["TabTrooper"].m_Action = delegate()
        {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			ChangeArmyType(3);
        };
        this.m_Clicks["TabArcher"].m_Action = delegate()
        {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			ChangeArmyType(2);
        };
    }

    // 選択中の職種を変更
    private void ChangeArmyType(int army_type)
    {
		// The type is stored on LotoMenu at once, while the index is stored only after the
		// fade-out.
		LotoMenu.GetInstance().MyArmyType = army_type;
		UISprite[] tabs = new UISprite[]
        {
			this.m_Sprites["TabFencerImage"],
			this.m_Sprites["TabSorcererImage"],
			this.m_Sprites["TabLancerImage"],
			this.m_Sprites["TabBerserkerImage"],
			this.m_Sprites["TabTrooperImage"],
			this.m_Sprites["TabArcherImage"]	
		};
		string[] pre = new string[]
        {
			"tx_g_class_btn_fencer_",
			"tx_g_class_btn_sorcerer_",
			"tx_g_class_btn_lancer_",
			"tx_g_class_btn_berserker_",
			"tx_g_class_btn_trooper_",
			"tx_g_class_btn_archer_"
		};
		// classArray[i] is the type code of tab i, so tabs, pre and classArray line up by
		// position. For army_type 1 only i = 2 matches, giving the lancer tab "on" and the other
		// five "off".
		int[] classArray = new int[]
        {
            0,	4,	1,	5,	3,	2
		};
        for (int i = 0; i < tabs.Length; i++)
        {
			tabs[i].spriteName = pre[i] + ((army_type == classArray[i]) ? "on" : "off");
        }
        // Converts the type code to its position in m_ArmyParam. The cursor then uses that
        // position to pick a tab name, so the XML index attributes must follow the tab order
        // fencer, sorcerer, lancer, berserker, trooper, archer.
        this.m_NextSelectArmyIndex = System.Array.FindIndex(this.m_GameParam.m_ArmyParam, x=>x.m_Type == army_type);
        string[] tabNames = new string[]{
            "TabFencerImage","TabSorcererImage","TabLancerImage","TabBerserkerImage","TabTrooperImage","TabArcherImage"
        };
        this.m_Cursol.transform.SetParent(this.m_Sprites[tabNames[this.m_NextSelectArmyIndex]].transform, false);

        // フェードアウト＞情報更新＞フェードイン
        if (this.m_NextSelectArmyIndex != LotoMenu.GetInstance().MyArmyIndex)
        {
            // No fade runs when the tapped army is already shown, such as on Begin's call right
            // after MyArmyIndex was set from StartArmyType.
            this.OnChangeFade("start");
        }
    }

    // フレームのアルファ設定
    private void OnFrameAlpha(float alpha)
    {
        // iTween's onupdate target; iTween calls it by name with each tweened value, so renaming
        // the method stops the fade from showing.
        this.m_FadePanel.alpha = alpha;
    }

	// フェードアウトのコールバック
	// 切り替え先職種情報（タイトル、ユニット絵）を更新して
	// 状態を次（フェードインへ）へ変更
    private void OnChangeFade(string state)
    {
        iTween numberTween;
        Hashtable param = new Hashtable();
        // Any running tween on the panel is destroyed first, so a tap during a fade restarts from
        // the current alpha instead of running two tweens at once.
        numberTween = this.m_FadePanel.gameObject.GetComponent<iTween>();
        if (numberTween != null)
        {
            Destroy(numberTween);
        }
        // A three-step state machine driven by iTween's oncomplete: "start" fades out,
        // "completeOut" swaps content and fades in, and "completeIn" ends it. Each step names the
        // next one in oncompleteparams, so these strings must match the case labels.
        switch (state)
        {
            case "start":
                // The summon, product list and web view buttons stay disabled for the whole fade,
                // so no tap reads an army index that is about to change.
                this.m_Colliders["Summon1"].enabled = false;
                this.m_Colliders["Summon10"].enabled = false;
                this.m_Colliders["ProductList"].enabled = false;
                this.m_Colliders["ProductListMini"].enabled = false;
                this.m_Colliders["WebViewButton"].enabled = false;
                param.Add("from", this.m_FadePanel.alpha);
                param.Add("to", 0.0f);
                param.Add("time", this.m_FadeOutSecond);
                param.Add("easetype", this.m_FadeOut);
                param.Add("onupdate", "OnFrameAlpha");
                param.Add("onupdatetarget", base.gameObject);
                param.Add("oncomplete", "OnChangeFade");
                param.Add("oncompletetarget", base.gameObject);
                param.Add("oncompleteparams", "completeOut");
                iTween.ValueTo(this.m_FadePanel.gameObject, param);
                break;

            case "completeOut":
                // 切り替え先のインデックスに
                LotoMenu.GetInstance().MyArmyIndex = this.m_NextSelectArmyIndex;
                // Title and unit change while alpha is at 0, so the swap is not seen.
                this.SetArmyTitle(LotoMenu.GetInstance().MyArmyIndex);
                this.SetArmyUnit(LotoMenu.GetInstance().MyArmyIndex);

                // The fade-in starts from the panel's current alpha, which is 0 after a completed
                // fade-out.
                param.Add("from", this.m_FadePanel.alpha);
                param.Add("to", 1.0f);
                param.Add("time", this.m_FadeInSecond);
                param.Add("easetype", this.m_FadeIn);
                param.Add("onupdate", "OnFrameAlpha");
                param.Add("onupdatetarget", base.gameObject);
                param.Add("oncomplete", "OnChangeFade");
                param.Add("oncompletetarget", base.gameObject);
                param.Add("oncompleteparams", "completeIn");
                iTween.ValueTo(this.m_FadePanel.gameObject, param);
                break;

            case "completeIn":
                // The buttons come back only after the fade-in finishes.
                this.m_Colliders["Summon1"].enabled = true;
                this.m_Colliders["Summon10"].enabled = true;
                this.m_Colliders["ProductList"].enabled = true;
                this.m_Colliders["ProductListMini"].enabled = true;
                this.m_Colliders["WebViewButton"].enabled = true;
                break;
        }
    }

    /**
     @brief 行列タイトルの表示切り替え
     @attention spriteNameを変更
     */
    private void SetArmyTitle(int army_index)
    {
        // Indexed by army position, not type code, in the same tab order as ChangeArmyType's
        // arrays; index 2 gives "tx_g_class_title_lancer".
        string[] spriteNames = new string[]
        {
            "fencer", // 戦士
            "sorcerer", // 魔術師
            "lancer", // 槍騎兵
            "berserker", // 狂戦士
            "trooper", // 散兵
            "archer", // 弓兵
        };
        this.m_Sprites["ArmyTitle"].spriteName = "tx_g_class_title_" + spriteNames[army_index];
    }

    /**
     @brief 行列のユニットテクスチャを表示切り替え
     @attention array.SetActiveを変更
     */
    private void SetArmyUnit(int army_index)
    {
        // Only the texture at army_index is active; an index outside the array, such as -1, hides
        // them all.
        for (int i = 0; i < this.m_UnitTextures.Length; i++)
        {
            this.m_UnitTextures[i].gameObject.SetActive(i == army_index);
        }
    }

    /**
     @brief 召喚ボタンのクリック処理を設定
     */
    private void SetSummonButtonClick()
    {
        // The gacha is read from the current army at tap time, so a tab change takes effect
        // without rewiring the buttons.
        this.m_Clicks["Summon10"].m_Action = delegate ()
        {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			LitJson.CalreTo.GachaListContainer g = this.m_GameParam.m_ArmyParam[LotoMenu.GetInstance().MyArmyIndex].m_Summon10;	
			this.ClickGachaButton(g,
				() => { this.RunGacha(g, 1); },
				() => { MyPageTransControl.Instance.Trans("ShopMenu"); });
        };
        this.m_Clicks["Summon1"].m_Action = delegate ()
        {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			LitJson.CalreTo.GachaListContainer g = this.m_GameParam.m_ArmyParam[LotoMenu.GetInstance().MyArmyIndex].m_Summon1;
			this.ClickGachaButton(g,
				() => { this.RunGacha(g, 1); },
				() => { MyPageTransControl.Instance.Trans("ShopMenu"); });
		};
    }

    /**
     @brief ガチャを実行してLotoAnimMenuへ遷移
     */
    private void RunGacha(LitJson.CalreTo.GachaListContainer gacha_list, int amount)
    {
		// 消費ジュエル計算
		int prev_juel = dataContainer.UserBase.juel - gacha_list.value;
		// prev_juel is the balance minus the cost, worked out before the request. For example,
		// 3000 jewels and a 250 cost give 2750, which the response handler writes back over the
		// value SetUserBase stored.
		int prev_money = dataContainer.UserBase.money;
    	// レスポンス
    	System.Action run_gacha_response = delegate()
        {
	        // ジュエル消費分の計算が前後するので補正
	        dataContainer.UserBase.juel = prev_juel;
	        // Runs after SetUserBase in the response handler, so these two values replace the
	        // server's juel and money.
	        dataContainer.UserBase.money = prev_money;
			// MyPage情報のリセットを発行
			System.Action load = delegate () {
				FadeManager.Instance.Set(FadeManager.FadeColor.WHITE);
				FadeManager.Instance.Wait(false);
				// LotoMenuArmyへ戻る遷移
				int start_id = this.m_StartGachaId;
				// Type code of the army on display is captured now, so the return transition
				// reopens this menu on the same tab together with the starting gacha id.
				int prevSelectType = this.m_GameParam.m_ArmyParam[LotoMenu.GetInstance().MyArmyIndex].m_Type;
		    	System.Action result_ret = () => {
	                MyPageTransControl.Instance.Trans(
	                    "ArmyLotoMenuTrans",
	                    new MyPageTransControl.LOTO_ARMY_INFO(start_id, prevSelectType));
		    	};
				// Passed to the result screen for drawing again; it repeats the confirmation with
				// the same gacha and amount.
				System.Action result_again = delegate(){
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					this.ClickGachaButton(gacha_list,
						() => { this.RunGacha(gacha_list, amount); },
						() => { MyPageTransControl.Instance.Trans("ShopMenu"); });
				};
				// The highest-rarity card of the results, from dataContainer.GetRarest, is passed
				// to the animation together with both callbacks.
				MyPageTransControl.Instance.Trans("LotoAnimMenu",
                    new MyPageTransControl.LOTO_ANIM_INFO(
						result_ret,
						LotoMenuResultList.ResultType.Army,
						LotoAnimMenu.LOTO_STONE.Rare,
						dataContainer.GetRarest(dataContainer.GachaResultList),
						result_again));
			};
            LotoMenu.GetInstance().GetMyPage(load);
        };

        WaitIcon.Go();
        // The response is stored in dataContainer for the result screens; UserBase[0] is the
        // player's updated status.
        MyPageConnectAPI.RunGacha.Request(gacha_list.gacha_id, amount, (CalreTo.SummonRoad.RunGachaResponse runGachaRes) =>
        {
            dataContainer.GachaResultList = runGachaRes.GachaCardList.ToArray();
	        Debug.Log("GachaResultList len =" + dataContainer.GachaResultList.Length);
	        dataContainer.GachaNewJuel = runGachaRes.UserBase[0].juel;
	        dataContainer.GachaNewMoney = runGachaRes.UserBase[0].money;
	        dataContainer.GachaBonusItem = runGachaRes.PresentList.ToArray();
            dataContainer.SetUserBase(runGachaRes.UserBase[0]);
	        dataContainer.IsReloadUserCardList = true;
			dataContainer.AdjustGachaAwake();

            // 事前読み込みのアセットバンドルをリセットセット
            AssetBundleLoader temp = UnityEngine.Resources.Load<AssetBundleLoader>(
                "OnRom/MyPage/AssetBundleLoader");
            // A fresh AssetBundleLoader from Resources starts loading every result card's image
            // before the transition.
            AssetBundleLoader alr = (AssetBundleLoader)GameObject.Instantiate(temp);
            string[] urls = new string[dataContainer.GachaResultList.Length];
            for (int i = 0; i < dataContainer.GachaResultList.Length; i++)
            {
                urls[i] = Global.GetMImageUrl(dataContainer.GachaResultList[i].cardno);
            }
            alr.LoadAssetBundles(urls, 0, true);

            // The transition starts only after the results are stored and the preload is started.
            run_gacha_response();
        });
    }

    /// ガチャを引く前の確認ダイアログの表示
    private void ClickGachaButton(LitJson.CalreTo.GachaListContainer gacha_list, System.Action gacha, System.Action shop_ret)
    {
		// Only a balance strictly below the cost blocks the draw; an equal balance, e.g. 250
		// jewels for a 250 cost, goes to the confirmation.
		if (dataContainer.UserBase.juel < gacha_list.value) {
			PopupMessage.Builder builder = new PopupMessage.Builder();
			builder.setText(
                "[000000]ジュエルが不足しています。\n"+
                "購入しますか？\n\n"+
                "[ff0000]現在の所持ジュエル：" + dataContainer.UserBase.juel + "個"
                ).addButton (PopupButton.typeNo, null).addButton (PopupButton.typeYes,
			(x) =>
			{
				// Yes closes the popup and calls shop_ret when one is given; No is added with no
				// action.
				x.close ();
                if (shop_ret != null)
                {
                    shop_ret();
                }
			}).open ();
		} else {
			PopupMessage.Builder builder = new PopupMessage.Builder();
			builder.setTitle("召喚確認 ")
                .setText("[ff0000]" + gacha_list.name + "[000000]をしますか？\n"
                + "[ff0000]ジュエル" + gacha_list.value + "個[000000]必要")
			.addButton (PopupButton.typeNo, null)
			.addButton (PopupButton.typeYes, (x) =>
			{
				// The popup is closed before gacha runs, so the draw starts with no dialog left
				// open.
				x.close ();
				gacha();
			}).open ();
		}
    }

    // [URL][WebView]
    private void SetListAndWebButton()
    {
        // An empty unique means no web page is set for this army.
        string unique = string.Empty;
        int page = 0;
        if (dataContainer.LotoWebViews != null)
        {
            int gacha1_id = m_GameParam.m_ArmyParam[LotoMenu.GetInstance().MyArmyIndex]
                .m_Summon1.gacha_id;
            int gacha10_id = m_GameParam.m_ArmyParam[LotoMenu.GetInstance().MyArmyIndex]
                .m_Summon10.gacha_id;
            // The first LotoWebViews entry whose id equals either the single or the ten-draw gacha
            // id supplies the page url and page number.
            LotoMenuDataContainers.LotoWebView lwv
                = System.Array.Find(dataContainer.LotoWebViews, x => (x.id == gacha1_id) || (x.id == gacha10_id));
            if (lwv != null)
            {
                unique = lwv.url;
                page = lwv.page;
            }
        }

        // 情報ボタンの表示
        if (unique == string.Empty)
        {
            // Without a page only the large product list button shows; with one, the small list
            // button and the info button show instead. The choice follows the army selected when
            // Begin runs.
            m_Clicks["ProductList"].gameObject.SetActive(true);
            m_Clicks["ProductListMini"].gameObject.SetActive(false);
            m_Clicks["WebViewButton"].gameObject.SetActive(false);
        }
        else
        {
            m_Clicks["ProductList"].gameObject.SetActive(false);
            m_Clicks["ProductListMini"].gameObject.SetActive(true);
            // The info button's sprite is switched to this menu's atlas, so this must run after
            // LoadAtlas has filled m_Atlas.
            var sprite = m_Clicks["WebViewButton"].GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.atlas = m_Atlas;
                sprite.spriteName = "tx_g_class_btn_info";
                sprite.MakePixelPerfect();
            }
            m_Clicks["WebViewButton"].gameObject.SetActive(true);
            m_Clicks["WebViewButton"].m_Action = delegate()
            {
	            // The popup object is stored so Prev can close it; the close callback passed to
	            // Set sets it back to null.
	            MyWebViewObject = Global.CreateWebViewObject();
				WebViewPopup wvp = MyWebViewObject.GetComponent<WebViewPopup>();
	            WebViewPopup.InitialState wvi = new WebViewPopup.InitialState();
				// Opens InfoURL plus unique with the page number appended as a query parameter,
				// e.g. page 2 adds "&page=2". In full mode the main menu root is hidden on entry
				// and shown again on exit.
				wvp.Opening(
					wvi.Set("レア召喚", dataContainer.InfoURL + unique,
	                       () => { MyWebViewObject = null; })
					.SetURLParameter(string.Format("&page={0}", page))
	                .SetReceiver((link) => {
						CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
						// A link that ChangeMenu accepts closes the popup.
						if (MainMenu.GetInstance().ChangeMenu(link, Manager))
						{
							MyWebViewObject.GetComponent<WebViewPopup>().Close();
						}
					}).SetFullMode(
						new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60, 0))
					.SetFullModeAction(
						new WebViewPopup.InitialState.FullModeAction(
							()=>{
								// Menu非表示
								Global.SetActiveCompletion(
									MainMenu.GetInstance().hasRoot,
									false);
							},
							()=>{
								// Menu再表示
								Global.SetActiveCompletion(
									MainMenu.GetInstance().hasRoot,
									true);	
							}
						)
					));
	        };
		}
    }

    // 切り替え用
    private void DecompressSwitching(string xml_text)
    {
        // Reads only the Version element here; the versioned method parses the whole text again.
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml_text);
        XmlElement documentElement = doc.DocumentElement;
        string version = documentElement["Version"].InnerText;
        // Only "0.1" is handled; any other version leaves m_GameParam as Initialize set it.
        if (version == "0.1")
        {
            DecompressXmlVer_0_1(xml_text);
        }
    }

    /// <summary>
    /// Builds m_GameParam from the LotoData blocks, creating a new GameParam for each block that
    /// passes the checks.
    /// </summary>
    private void DecompressXmlVer_0_1(string xml_text)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml_text);
        XmlElement documentElement = doc.DocumentElement;
        XmlNodeList dataContainers = documentElement.GetElementsByTagName("LotoData");
        for (int i = 0; i < dataContainers.Count; i++)
        {
            XmlNode dataElement = dataContainers[i];
            XmlNode idAttr = dataElement.Attributes["id"];
            // A block without an id is skipped; int.Parse throws on a non-numeric id.
            if (idAttr == null) { continue; }
            int id = int.Parse(idAttr.Value);
            // Initialize leaves m_GameParam non-null, so no block is skipped here: each block on sale
            // replaces the one before until the starting gacha's block is taken (the loop stops
            // there), so with no such block the last one on sale wins.
            if ((id != this.m_StartGachaId) && (this.m_GameParam == null)) { continue; }
			// Blocks whose id is not in dataContainer.GachaList are skipped.
			if (!System.Array.Exists(
                dataContainer.GachaList,
                x => x.gacha_id == id))
		 	{
			    continue;
		    }
            this.m_GameParam = new GameParam();
            XmlNode bgNode = dataElement.SelectSingleNode("BG");
            if (bgNode != null)
            {
                this.m_GameParam.m_BGUrl = bgNode.InnerText;
            }
            XmlNode atlasNode = dataElement.SelectSingleNode("Atlas");
            if (atlasNode != null)
            {
                this.m_GameParam.m_AtlasUrl = atlasNode.InnerText;
            }
            XmlNode rateNode = dataElement.SelectSingleNode("BonusRate");
            if (rateNode != null)
            {
                // InnerXml keeps any markup inside BonusRate, so tags in it reach the bonus popup
                // text.
                this.m_GameParam.m_BonusRateText = rateNode.InnerXml;
            }
            XmlNodeList armyTabs = dataElement.SelectNodes("ArmyTab");
            // Sized by the count of ArmyTab nodes; a tab whose attributes do not parse leaves its
            // slot null.
            this.m_GameParam.m_ArmyParam = new ArmyParam[armyTabs.Count];
            for (int j = 0; j < armyTabs.Count; j++)
            {
                int index;
                // Each of the five attributes must parse as an integer, or the whole tab is
                // skipped.
                if (!int.TryParse(armyTabs[j].Attributes["index"].Value, out index)) { continue; }
                int type;
                if (!int.TryParse(armyTabs[j].Attributes["type"].Value, out type)) { continue; }
                int gacha1_id;
                if (!int.TryParse(armyTabs[j].Attributes["gacha1_id"].Value, out gacha1_id)) { continue; }
                int gacha10_id;
                if (!int.TryParse(armyTabs[j].Attributes["gacha10_id"].Value, out gacha10_id)) { continue; }
                int cardNo;
                if (!int.TryParse(armyTabs[j].Attributes["card_no"].Value, out cardNo)) { continue; }
                ArmyParam ap = new ArmyParam();
                ap.m_Type = type;
				ap.m_Summon1 = System.Array.Find(
					dataContainer.GachaList,
					x => x.gacha_id == gacha1_id);
				ap.m_Summon10 = System.Array.Find(
					dataContainer.GachaList,
					x => x.gacha_id == gacha10_id);

				ap.m_CardNo = cardNo;
                // Stored at the index attribute, not at j, so XML order does not matter; an index
                // at or beyond the tab count throws IndexOutOfRangeException.
                this.m_GameParam.m_ArmyParam[index] = ap;
            }
            if (id == this.m_StartGachaId) { break; }
        }
    }

    // 初期化
    public override void Initialize()
    {
        base.Initialize();
        // Reset before parsing, non-null, so a menu opened without a starting gacha id still takes
        // a block in DecompressXmlVer_0_1.
        this.m_GameParam = new GameParam();
		// 属グループ取得
		LotoMenuDataContainers.LotoData ld = dataContainer.LotoDatas.Find(
				x => x.id == m_StartGachaId);
		// The group is looked up from the starting gacha id; with no id or no match it stays -1.
		m_Group = -1;
		if (ld != null) {
			m_Group = ld.groupId;
		}
        // Both flags are cleared so a new run reports not ready until its own chain ends.
        m_IsBeginEnd = false;
        m_IsInitializeEnd = false;
        // Each step starts in the previous step's callback. The XML supplies the atlas and
        // background URLs and the army list the cards need, and the cursor must exist before
        // ChangeArmyType runs in Begin.
        this.LoadXML(
            () =>
            {
                this.LoadAtlas(
                    this.m_GameParam.m_AtlasUrl, () =>
                    {
                        this.LoadBG(
                            this.m_GameParam.m_BGUrl, () =>
                            {
                                this.LoadCards(
                                    () =>
                                    {
                                        this.LoadCursol(
                                            () =>
                                            {
                                                m_IsInitializeEnd = true;
                                            }
                                        );
                                    }
                                );
                            }
                        );
                    }
                );
            }
        );
    }

    public override bool IsInitializeEnd()
    {
        // False until the cursor finishes loading, the last step of Initialize's chain.
        return m_IsInitializeEnd;
    }

    public override void Begin()
    {
        // Awake hid the object; it is shown here.
        base.gameObject.SetActive(true);
        m_IsBeginEnd = true;
		WaitIcon.Stop();
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Loto);
		// The button key is "Army" plus m_Group, so a group of -1 yields "Army-1".
		LotoMenu.GetInstance().GetTopParts().SetActiveButton(
			"Army" + m_Group);
		// 回復アイテムボタン
		MenuStatusBar.GetInstance().SetMoneyJuelBar_Shop(() => 
		{
			// ショップの部屋に飛ばす
            MyPageTransControl.Instance.Trans("ShopMenu");
		}
		);
        // Army tabs and titles use this menu's downloaded atlas; the summon buttons use the shared
        // one from LotoMenu.
        SetAtlas(m_Atlas);
        SetAtlasCommon(LotoMenu.GetInstance().GetLotoAtlas(
            "Loto_Bundle_Common"));
        // MyArmyIndex -1 means no army is chosen yet; it is then set to the position of the entry
        // whose type is StartArmyType, e.g. the fencer entry for type 0.
        if (LotoMenu.GetInstance().MyArmyIndex == -1)
        {
            LotoMenu.GetInstance().MyArmyIndex = System.Array.FindIndex(
                this.m_GameParam.m_ArmyParam,
                x => x.m_Type == StartArmyType);
        }
        // Called after MyArmyIndex is set, so the start tab normally causes no fade; it also
        // places the cursor and marks the tab sprites.
        this.ChangeArmyType(StartArmyType);
    	this.SetArmyTabClick();
        this.SetSummonButtonClick();
        this.SetListAndWebButton();
        // Shows the BonusRate text from the XML in a popup.
        this.m_Clicks["BonusRateButton"].m_Action = () =>
        {
            PopupMessage.Builder builder = new PopupMessage.Builder();
            builder.setTitle("おまけ排出率一覧").setText(
                this.m_GameParam.m_BonusRateText).addButton(PopupButton.typeOk, null).open();
        };
        this.m_Clicks["ProductList"].m_Action = () =>
        {
	        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            this.ChangeProductList();
        };
        this.m_Clicks["ProductListMini"].m_Action = () =>
        {
	        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            this.ChangeProductList();
        };
        // Title and unit are set directly here because ChangeArmyType only swaps them through the
        // fade.
        SetArmyTitle(LotoMenu.GetInstance().MyArmyIndex);
        SetArmyUnit(LotoMenu.GetInstance().MyArmyIndex);
    }

    public override void Terminate()
    {
        base.Terminate();
    }
    public override void End()
    {
        base.End();
		// The top parts shown in Begin are hidden whenever this menu ends.
		LotoMenu.GetInstance().GetTopParts().gameObject.SetActive(false);
        // The object is destroyed only if Begin ran.
        if (m_IsBeginEnd)
        {
            Destroy(base.gameObject);
        }
    }

    // 戻る
    public override bool Prev()
    {
        // While an alert window is open, the back press is reported as not handled.
        if (LotoMenu.GetInstance().IsOpenAlretMessageWindow())
        {
            return false;
        }
        // An open web view is closed first; a second back press then leaves the menu.
        if (MyWebViewObject != null)
        {
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            MyWebViewObject.GetComponent<WebViewPopup>().Close();
            return true;
        }
        CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
        MyPageTransControl.Instance.Back();
        return true;
    }

	////////////////////////////////////////////////////////////////
	//MonoBehavior Message
	////////////////////////////////////////////////////////////////
	
	protected override void Awake()
	{
		base.Awake();
        // Collects the UISprite, OnClickCallAction and BoxCollider components that later code
        // reads by name.
        this.m_Sprites = MyPageUtility.ListupComponent<UISprite>(this.gameObject, false);
        this.m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(this.gameObject, false);
        this.m_Colliders = MyPageUtility.ListupComponent<BoxCollider>(this.gameObject, false);
        // A stored type of -1 means none has been chosen yet and falls back to fencer, type 0.
        if (LotoMenu.GetInstance().MyArmyType == -1)
		{
			StartArmyType = 0; // Fencer
		}
		else
		{
			StartArmyType = LotoMenu.GetInstance().MyArmyType;
		}		
		// Hidden until Begin, so nothing shows during the asynchronous loading.
		this.gameObject.SetActive(false);
	}
}

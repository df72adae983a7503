/*
 * Drives the home top menu. Awake collects the UI components under this object into dictionaries
 * keyed by name and wires the icon taps. Initialize chains a my-page request, a layout XML fetch
 * and an optional help-icon asset load, and IsInitializeEnd reports true once that chain finishes.
 * Begin fills the labels, gauges, badges and help icon from dataContainer and sets StartUp1.
 * Update then runs a state machine from StartUp1 through StartUp2 to Run, stopping on the way for
 * login bonus, achievements, news, panel mission or support popups. Several of these return by
 * setting the state back through callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;
using System;
using LitJson;

public class TopMenu : MenuBaseSingleton<TopMenu>
{
	/// <summary>
	/// When set through isGetMyPageSuppress, the next Initialize skips the my-page data chain.
	/// Initialize clears it again afterwards, so it lasts one visit.
	/// </summary>
	bool MyGetMyPageSuppress = false;
	/// <summary>
	/// Limits the achievement check in StartUp1 to one run per Initialize. Update sets it after the
	/// first check and Initialize resets it.
	/// </summary>
	bool MyAchievementCheck = false;

	/// <summary>
	/// Write-only. StartUp1 sets it before moving to the login bonus menu, so the Initialize that
	/// follows keeps the current data and state.
	/// </summary>
	public bool isGetMyPageSuppress
	{
		set
		{
			MyGetMyPageSuppress = value;
		}
	}

	/// <summary>
	/// UpdateHP and UpdateAp scale these widths by an integer percent. For example, 50% of 197
	/// gives 98 after integer division.
	/// </summary>
	const int HpGaugeBarWidth = 197;	// マイページの下のゲージ幅
	const int ApGaugeBarWidth = 197;	// マイページの下のゲージ幅

	//-----------------------------------------------------
	public static TopMenu GetInstance()
	{
		// Hands the prefab resource path to the base class's GetInstance overload.
		return GetInstance("Prefabs/MyPage/Home/TopMenu");
	}

	//-----------------------------------------------------
	// 外部に見せないパブリック変数

	public enum MenuState
	{
		Non,							//!< なし

		/// <summary>
		/// StartUp1 chooses the next step once Manager.isBegan is true. StartUp1_Wait idles while
		/// the card list loads. StartUp2 picks among popups until none is due, then moves to Run.
		/// </summary>
		StartUp1,						//!< init1
		StartUp1_Wait,					//!< init1
		StartUp2,						//!< init2

		Run,							//!< 演出開始

		/// <summary>
		/// Update does nothing in these states. It waits for a callback or another caller of
		/// setMenuState to change the state.
		/// </summary>
		LoginBonus,						//!< ログインボーナスウィンドウが出ている
		Achievement,					//!< アチーブメント処理中
		NewsWindow,						//!< おしらせウィンドウが出ている
		PanelMission,					//!< パネルミッション
		Support,						//!< パートナーから応援がとどいた
	};
	/// <summary>
	/// Update reads this every frame, and Prev acts only when it is Run.
	/// </summary>
	MenuState m_MenuState = MenuState.Non;			//<	ステートマシン

	/// <summary>
	/// Initialize sets this false before starting the load chain, and LoadIcon's final callback
	/// sets it true. IsInitializeEnd returns it. When the reload is suppressed, it keeps its
	/// previous value.
	/// </summary>
	bool m_isLoadMyPageData = false;						//!< マイページデータをロードしたか
	/// <summary>
	/// Loads the two banner XUI layouts, then requests my-page data. The response callback calls
	/// dataContainer.Cm.finish() first, stores the emblem count, refreshes the news count, and only
	/// then calls complete to continue the chain.
	/// </summary>
	void InitGetMyPage(System.Action complete)
	{
		/// おしらせクエストのステータスバナー
		XUIManager.getInstance().loadXml("XUI/mypage_sbanner/MypageSbanner.xml", false);
		/// おしらせクエストのロングバナー
		XUIManager.getInstance().loadXml("XUI/mypage_lbanner/MypageLbanner.xml", false);

		MyPageConnectAPI.GetMyPage.Request((getMyPageRes) =>
		{
			dataContainer.Cm.finish();
			m_NumEmblem = getMyPageRes.NumEmblem;

			TopNews.updateNumNew();

			if (complete != null)
			{
				complete();
			}
		});
	}

	/// <summary>
	/// Fetches the achieved list and unlocks those entries through the native game service, then
	/// sets the state back to StartUp1 so Update continues. It passes itself to
	/// PopupError.GetHandler, so the error handler can call it again.
	/// </summary>
	private void CheckAchievement()
	{
		dataContainer.Cm.setTask(dataContainer.Con.GetAndroidAchievedList((res) =>
		{
			NativeGameService.GetInstance.UnlockAchievements(res.AchievedList);

			// 今のやり方だとGetMyPageに入る前に、TopMenuのInitialize呼ばれるので無理やり他のステートに移行し、その後変更する
			m_MenuState = MenuState.StartUp1;
		}, PopupError.GetHandler(CheckAchievement)));
	}

	/// <summary>
	/// Requests the card list only when the card list or deck list is null or a reload is flagged.
	/// Otherwise it completes at once. complete runs on both paths, and Update relies on it to
	/// leave StartUp1_Wait.
	/// </summary>
	void InitUserCardList(System.Action complete)
	{
		/// ユーザー所持カードリスト
		if (dataContainer.UserCardList == null ||
			dataContainer.UserDeckList == null ||
			dataContainer.IsReloadUserCardList)
		{
			MyPageConnectAPI.UserCardList.Request((GetUserCardListRes) =>
			{
				if (complete != null)
				{
					complete();
				}
			});
		}
		else
		{
			if (complete != null)
			{
				complete();
			}
		}
	}

	//-----------------------------------------------------
	void LoadXml(System.Action complete)
	{
		// Declared as null first so the lambda can pass itself to the error handler for another
		// attempt.
		System.Action get_xml = null;
		get_xml = () =>
		{
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml("Home/TopMenu.xml", (GetLayoutXmlRes) =>
			{
				// Rescode 0 means the layout arrived and is parsed. Any other code gives the help
				// icon defaults with LimitRank 0, so Begin's rank check fails for any rank of 0 or
				// more and the icon stays hidden.
				if (GetLayoutXmlRes.Rescode == 0)
				{
					DecompressXmlVer_0_1(GetLayoutXmlRes.XmlData);
				}
				else
				{
					DefaultAtlasSetting();
				}

				if (complete != null)
				{
					complete();
				}
			}, PopupError.GetHandler(get_xml)));
		};
		get_xml();
	}

	//----------------------------------------------------
	void DefaultAtlasSetting()
	{
		m_HelpIcon.m_LimitRank = 0;					// 初心者ヘルプを表示するランク
		m_HelpIcon.m_FileName = string.Empty;											// アイコンのファイル名
		m_HelpIcon.m_Url = string.Empty;												// URL
	}

	//----------------------------------------------------
	void DecompressXmlVer_0_1(string xml_text)
	{
		XmlDocument doc = new XmlDocument();
		// A null XmlResolver stops the parser from resolving external entities or DTDs while
		// loading the text.
		doc.XmlResolver = null;
		doc.LoadXml(xml_text);
		XmlElement root = doc.DocumentElement;

		XmlNode help_icon = root.SelectSingleNode("HelpIcon");
		if (help_icon != null)
		{
			// 表示ランク
			XmlNode limit_rank = help_icon.SelectSingleNode("LimitRank");
			// A missing node or text such as "abc" ends at LimitRank 0, which keeps the icon
			// hidden.
			if (limit_rank == null || limit_rank.InnerXml == null ||
				!int.TryParse(limit_rank.InnerXml, out m_HelpIcon.m_LimitRank))
			{
				m_HelpIcon.m_LimitRank = 0;					// 初心者ヘルプを表示するランク
			}

			// ファイル名
			XmlNode file_name = help_icon.SelectSingleNode("FileName");
			if (file_name != null)
			{
				m_HelpIcon.m_FileName = file_name.InnerXml;												// アイコンのファイル名
			}

			// URL
			XmlNode url = help_icon.SelectSingleNode("URL");
			if (url == null || url.InnerXml == null)
			{
				m_HelpIcon.m_Url = string.Empty;												// URL
			}
			else
			{
				m_HelpIcon.m_Url = url.InnerXml;
			}

			// アイコンの片方の座標
			XmlNode pos1 = help_icon.SelectSingleNode("Pos1");
			if (pos1 != null)
			{
				XmlNode x, y;
				float fx, fy;
				x = pos1.Attributes["x"];
				// Invariant culture makes "1.5" parse as 1.5 on any device locale. Under a
				// comma-decimal locale it would otherwise fail and fall back to 0.
				if (!float.TryParse(x.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out fx))
				{
					fx = 0;
				}
				y = pos1.Attributes["y"];
				if (!float.TryParse(y.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out fy))
				{
					fy = 0;
				}
				// z is fixed at 0. Begin uses these vectors as the icon's localPosition.
				m_HelpIcon.m_Pos1 = new Vector3(fx, fy, 0);
			}
			// アイコンのもう一方の座標
			XmlNode pos2 = help_icon.SelectSingleNode("Pos2");
			if (pos2 != null)
			{
				XmlNode x, y;
				float fx, fy;
				x = pos2.Attributes["x"];
				if (!float.TryParse(x.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out fx))
				{
					fx = 0;
				}
				y = pos2.Attributes["y"];
				if (!float.TryParse(y.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out fy))
				{
					fy = 0;
				}
				m_HelpIcon.m_Pos2 = new Vector3(fx, fy, 0);
			}
		}
	}

	//-----------------------------------------------------
	void LoadIcon(System.Action complete)
	{
		// Skips loading when no file name is set or the icon already exists from an earlier
		// Initialize, so repeat visits do not create a second copy.
		if (string.IsNullOrEmpty(m_HelpIcon.m_FileName) || m_HelpIcon.m_Obj != null)
		{
			if (complete != null)
			{
				complete();
			}
			return;
		}
		AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry(m_HelpIcon.m_FileName, (asset) =>
		{
			// worldPositionStays is false, so the instance keeps its local layout under this menu,
			// and Begin's localPosition is relative to the menu.
			m_HelpIcon.m_Obj = (GameObject)Instantiate(asset);
			m_HelpIcon.m_Obj.transform.SetParent(base.transform, false);

			if (complete != null)
			{
				complete();
			}
		});
	}

	/// <summary>
	/// Passes the user's emblem id, the emblem anchor, 5, and whether the emblem count from the
	/// my-page response is above zero. End destroys the returned object.
	/// </summary>
	void EmblemView()
	{
		m_EmblemObj = MyPage.UserAward.Load(dataContainer.UserBase.user_emblem_id, m_Emblem, 5,(m_NumEmblem >0));
		m_EmblemObj.name = "EmblemIcon";
	}

	// リミテッドガチャが実行可能か
	bool isLotoLimitView()
	{
		if (m_GachaLimit == null)
		{
			return false;
		}
		return true;
	}

	//-----------------------------------------------------
	// 外部に見せる内部変数
	[SerializeField]
	LeaderCardImage m_LeaderCard = null;				// リーダーカード

	[SerializeField]
	Transform m_Emblem = null;				// エンブレム

	//-----------------------------------------------------
	/// ヘルプアイコンのアトラスデータ
	class HelpIcon
	{
		/// 表示ランク
		//				-1 : 未定義
		//				0 : 表示なし
		//				1 ~ 	: その値未満のランクに表示する
		public int m_LimitRank;					// 初心者ヘルプを表示するランク

		/// アイコンのファイル名
		public string m_FileName;											// アイコンのファイル名

		/// アイコンが押されたときの遷移先
		public string m_Url;												// URL

		/// ガチャ無しの場合のアイコンいちのベクタ値
		public Vector3 m_Pos1;

		/// ガチャ有りの場合のアイコンいちのベクタ値
		public Vector3 m_Pos2;

		/// アイコンのアウトゲームオブジェクト
		public GameObject m_Obj;								// アイコンのアウトゲームオブジェクト
	}

	//!< 初心者ヘルプアイコン
	HelpIcon m_HelpIcon = null;

	//-----------------------------------------------------

	protected override void Awake()
	{
		base.Awake();

		m_MenuState = MenuState.Non;

		/// XUI用のコンポーネントを検索してるらしい。
		m_Labels = MyPageUtility.ListupComponent<UILabel>(this.gameObject);
		m_Sprites = MyPageUtility.ListupComponent<UISprite>(this.gameObject);
        m_AtlasNumbers = MyPageUtility.ListupComponent<AtlasNumber>(this.gameObject);
        m_HelpIcon = new HelpIcon();
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(this.gameObject);

		m_Clicks["Icon_Friend"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("PostMenu");
		};

		m_Clicks["Icon_Present"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("PresentMenu");
		};

		m_Clicks["Icon_Trophy"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("TrophyMenu");
		};

		m_Clicks["Icon_Notice"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			OpenNewsWindow(false);
		};

		m_Clicks["PartyButton"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("PartyFormationMenu");
		};

		// Taps navigate only while limit data exists and has not run out. Otherwise only the
		// cancel sound plays.
		m_Clicks["LotoTimerButton"].m_Action = () =>
		{
			if (m_GachaLimit != null && !m_GachaLimit.IsLimitOver())
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans("LimitLotoMenu");
			}
			else
			{
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			}
		};

		m_Clicks["EmblemButton"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("UserEmblemMenuID", dataContainer.UserBase.user_id);
		};

		// The menu starts hidden. Begin activates it and End hides it again.
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// If active objects with both names below are found, both are destroyed before loading. The
	/// data chain then runs my-page data, then layout XML, then the help icon, each step starting
	/// the next from its callback.
	/// </summary>
	public override void Initialize()
	{
		//NCMBの初期化が二重で行われる不具合の暫定対応
		//MyPageから遷移した場合
		if (GameObject.Find("NCMBManager") != null && GameObject.Find("NCMBManager").activeSelf) {
			if (GameObject.Find("NCMBSettings") != null && GameObject.Find("NCMBSettings").activeSelf) {
				GameObject.Destroy (GameObject.Find ("NCMBManager"));
				GameObject.Destroy (GameObject.Find ("NCMBSettings"));
			}
		}

		// Update idles in Non until Begin sets StartUp1.
		m_MenuState = MenuState.Non;
		WaitIcon.Go(0.8f);			// ローディングアイコンのディレイ

		if (MyGetMyPageSuppress == false)
		{
			m_isLoadMyPageData = false;
			InitGetMyPage(() =>
			{
				LoadXml(() =>
				{
					LoadIcon(() =>
					{
						m_isLoadMyPageData = true;
					});
				});
			});
		}
		// The suppression lasts a single Initialize, and clearing the check flag lets the
		// achievement check run again on this visit.
		MyGetMyPageSuppress = false;
		MyAchievementCheck = false;
	}

	/// <summary>
	/// Polled by the menu framework. It stays false until LoadIcon's callback runs.
	/// </summary>
	public override bool IsInitializeEnd()
	{
		if (m_isLoadMyPageData == false)
		{
			return false;
		}

		return true;
	}

	//-----------------------------------------------------
	void UpdateExp()
	{
		// Indexes rank-1 and rank. Rank 0 would go out of range; at the top rank there is no
		// next entry and the gauge shows empty. Example: totals 100 and 250 with exp 175 give a fill of
		// 75/150 = 0.5.
		int cur_rank_exp = dataContainer.UserExpTbl[dataContainer.UserBase.rank - 1].total;	// このランクのトータル経験値
		int next_rank_exp = (dataContainer.UserBase.rank < dataContainer.UserExpTbl.Length) ? dataContainer.UserExpTbl[dataContainer.UserBase.rank].total : cur_rank_exp;	// 次のランクになるのに必要なトータル経験値
		int cur_exp = dataContainer.UserBase.exp;											// 今の経験値

		int up_exp = cur_exp - cur_rank_exp;												// 今の現在の量
		int up_exp_max = next_rank_exp - cur_rank_exp;										// 今の現在のマックス量

		if (up_exp_max < 1)
		{
			m_Sprites["ExpGauge"].fillAmount = 0.0f;
		}
		else
		{
			m_Sprites["ExpGauge"].fillAmount = (float)up_exp / (float)up_exp_max;			// ゲージの量
		}
	}

	//-----------------------------------------------------
	int _CompleteRestSecond()
	{
		TimeSpan timeDiff;
		timeDiff = DateTime.Now - dataContainer.UpdateUserBaseTime;

		double second = dataContainer.UserBase.comp_recovery_time - timeDiff.TotalMilliseconds;
		second /=  1000;
		if (second < 0)
		{
			second = 0;
		}

		return (int)(second);
	}

	//-----------------------------------------------------
	void UpdateHP()
	{
		// HP may exceed its maximum. In that case the label shows the value in yellow and the
		// gauge switches to the max sprite at full width.
		float f_hp = dataContainer.UserBase.hp;						// 現在のHP
		float f_max_hp = dataContainer.UserBase.max_hp;				// 現在のHPマックス値

		// Clamping the maximum to 1 keeps the percent below from dividing by zero.
		if (f_max_hp < 1.0)
		{
			f_max_hp = 1.0f;
		}

		int hp = (int)f_hp;
		int max_hp = (int)f_max_hp;

		// For example, 45 of 60 HP gives 75, so the gauge width is 197*75/100 = 147.
		float hp_rate = hp * 100 / f_max_hp;
		if (hp_rate > 100.0f)
		{
			m_Labels["HPLabel"].text = "[FFFF00]" + hp.ToString() + "[-] / " + max_hp.ToString();					// 表示テキスト
		}
		else
		{
			m_Labels["HPLabel"].text = hp.ToString() + " / " + max_hp.ToString();					// 表示テキスト
		}

		// Zero HP hides the gauge object instead of setting a zero width.
		if (hp_rate == 0.0f)
		{
			m_Sprites["HPGauge"].gameObject.SetActive(false);
		}
		else if (hp_rate > 100.0f)
		{
			m_Sprites["HPGauge"].gameObject.SetActive(true);
			m_Sprites["HPGauge"].GetComponent<UISprite>().spriteName = "tx_t_gauge_hp_max";
			m_Sprites["HPGauge"].width = HpGaugeBarWidth;
		}
		else
		{
			m_Sprites["HPGauge"].GetComponent<UISprite>().spriteName = "tx_t_gauge_hp";
			m_Sprites["HPGauge"].gameObject.SetActive(true);
			m_Sprites["HPGauge"].width = HpGaugeBarWidth * (int)hp_rate / 100;	// ゲージの幅
		}


		// HP回復用タイマー表示
		UILabel hp_recovery_time = m_Labels["HPTime"];
		if (dataContainer.UserBase.hp >= dataContainer.UserBase.max_hp)
		{
			hp_recovery_time.gameObject.SetActive(false);
		}
		else
		{
			hp_recovery_time.gameObject.SetActive(true);

			// recovery_time is milliseconds per recovery step. The seconds until the next step are
			// the total remaining seconds modulo that period, and a remainder of 0 shows a full
			// period. For example, 300 s per step with 598 s left gives 599 % 300 = 299, shown as
			// 4分59秒.
			int rec_sec		= dataContainer.UserBase.recovery_time / 1000;
			int comp_sec	= _CompleteRestSecond() +1;
			int rest_sec	= 0;

			// A zero period leaves rest_sec at 0, which then takes rec_sec, also 0, and the label
			// ends up empty.
			if(rec_sec != 0){
				rest_sec = comp_sec % rec_sec;
			}

			if (rest_sec == 0)
			{
				rest_sec = rec_sec;
			}

			int min_unit = rest_sec / 60;
			rest_sec -= (min_unit * 60);
			string time_text = string.Empty;

			// Zero parts are omitted, so 120 s shows only 2分.
			if (min_unit > 0)
			{
				time_text += min_unit.ToString() + "分";
			}
			if (rest_sec > 0)
			{
				time_text += rest_sec.ToString() + "秒";
			}

			hp_recovery_time.text = time_text;
		}
	}

	//-----------------------------------------------------
	void UpdateAp()
	{
		int f_ap =			dataContainer.UserBase.ap;						// 現在のAP
		int f_max_ap =		dataContainer.UserBase.max_ap;				// 現在のAPマックス値

		if (f_max_ap < 1)
		{
			f_max_ap = 1;
		}

		m_Labels["APLabel"].text = f_ap.ToString() + " / " + f_max_ap.ToString();					// 表示テキスト

		int ap_rate = f_ap * 100 / f_max_ap;
		if (ap_rate == 0)
		{
			m_Sprites["APGauge"].gameObject.SetActive(false);
		}
		else
		{
			m_Sprites["APGauge"].gameObject.SetActive(true);
			m_Sprites["APGauge"].width = ApGaugeBarWidth * ap_rate / 100;	// ゲージの幅
		}
	}



	//-----------------------------------------------------
	IEnumerator UpdateGachaLimit()
	{
		UILabel label;
		if (!m_Labels.TryGetValue("LotoTimerValue",out label))
		{
			yield break;
		}

		OnClickCallAction click;
		if (!m_Clicks.TryGetValue("LotoTimerButton", out click))
		{
			yield break;
		}

		if (m_GachaLimit == null)
		{
			click.gameObject.SetActive(false);
			yield break;
		}
		click.gameObject.SetActive(true);

		UserLimitData user_limit = m_GachaLimit;
		while(true)
		{
			TimeSpan limit = user_limit.GetElapsedTime();
			string limit_text = string.Empty;
			// More than a day shows days and hours. Less than a day shows hours when nonzero plus
			// minutes, with 0分 when minutes are 0, so 2:00:30 shows 2時間0分. Seconds are never
			// shown.
			if (limit.Days > 0)
			{
				limit_text += limit.Days.ToString() + "日";
				limit_text += limit.Hours.ToString() + "時間";
			}
			else
			{
				if (limit.Hours > 0)
				{
					limit_text += limit.Hours.ToString() + "時間";
				}
				if (limit.Minutes > 0)
				{
					limit_text += limit.Minutes.ToString() + "分";
				}else{
					limit_text += "0分";

				}
			}

            label.text = ""+limit_text;

			// The text is written before this check, so the final value stays visible after the
			// loop ends.
			if (user_limit.IsLimitOver())
			{
				yield break;
			}

			yield return null;
		}
	}

	//-----------------------------------------------------
	void OpenNewsWindow(bool is_startup)
	{
		TopNews.is_startup = is_startup;

		if (is_startup)
		{
			System.Action setMenuState = () =>
			{
				TopMenu.GetInstance().setMenuState(MenuState.StartUp2);
			};

			System.Action open = () =>
			{
				if (TopNews.isUpdatedNews())
				{
					TopNews.init(setMenuState);
				}
				else
				{
					setMenuState();
				}
			};

			XUIManager.getInstance().loadXmlEx("XUI/top_news/TopNewsUpdate.xml", open, setMenuState);
		}
		else
		{
			TopNews.init(null);
		}
	}

	//-----------------------------------------------------
	public void setMenuState(MenuState stat)
	{
		m_MenuState = stat;
	}

	//-----------------------------------------------------
	void OpenHelpWindow(string base_url, string page, string title)
	{
        WebViewPopup webViewPopup =  Global.CreateWebViewObject().GetComponent<WebViewPopup>();
        webViewPopup.Opening(new WebViewPopup.InitialState()
            .Set(title, dataContainer.InfoURL + base_url, () => {})
            .SetURLParameter(string.Format("&page={0}", page))
            .SetReceiver((link) => {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                if(MainMenu.GetInstance().ChangeMenu(link, Manager)) webViewPopup.Close();
            })
            .SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)((float)Screen.width * 0.90f),60,0))
            .SetFullModeAction(new WebViewPopup.InitialState.FullModeAction(() => {
                Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);
            }, () => {
                Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
            }))
            );
	}

	//-----------------------------------------------------
	public override void Begin()
	{
		base.gameObject.SetActive(true);

		XUIUtil.loadXml("XUI/top_news/TopNewsCount.xml");
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Home);
		BackGroundManager.SetBG((int)BackGroundManager.BGType.MYPAGE);
		m_MenuState = MenuState.StartUp1;



		// -----------------------------
		// リミテッドガチャのデータが
		// 現在実行可能なものでないなら破棄
		if (dataContainer.UserLimitList != null)
		{
			// Takes the first entry whose limit_id is 3, 4, 5 or 6. Find returns null when none
			// matches, which hides the timer button.
			m_GachaLimit = dataContainer.UserLimitList.Find(x => x.userLimit.limit_id == 3 || x.userLimit.limit_id == 4 || x.userLimit.limit_id == 5 || x.userLimit.limit_id == 6);
		}
		else
		{
			m_GachaLimit = null;
		}

		WaitIcon.Stop();
		int leader_card_id = dataContainer.UserBase.leader_card_id;			// カードim
		m_LeaderCard.Reload(Global.GetMImageUrl(leader_card_id));				// リーダーカードを作成

		UpdateExp();							// 経験値の表示を更新
		UpdateHP();								// ハートとMAXの表示更新
		UpdateAp();                             // APとMAXの表示更新
		StartCoroutine(UpdateGachaLimit());		// リミテッドガチャがある場合はタイマー表示



		// -------------------------
		// ヘルプアイコン
		// -------------------------
		if (dataContainer.UserBase.rank < m_HelpIcon.m_LimitRank && m_HelpIcon != null && m_HelpIcon.m_Obj != null)
		{
			m_HelpIcon.m_Obj.SetActive(true);
			OnClickCallAction click = m_HelpIcon.m_Obj.GetComponent<OnClickCallAction>();
			if (click != null)
			{
				click.m_Action = () =>
				{
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					OpenHelpWindow(m_HelpIcon.m_Url, "0", "初心者ヘルプ");
				};
			}

			/// ガチャのデータがありかつ有効か、
			if (m_GachaLimit != null)
			{
				m_HelpIcon.m_Obj.transform.localPosition = m_HelpIcon.m_Pos1;
			}
			else
			{
				m_HelpIcon.m_Obj.transform.localPosition = m_HelpIcon.m_Pos2;
			}
		}
		else
		{
			if (m_HelpIcon != null && m_HelpIcon.m_Obj != null) m_HelpIcon.m_Obj.SetActive(false);
		}

		m_Labels["UserName"].text = dataContainer.Username;							// プレイヤー名
		if (dataContainer.UserBase.clan_name != null && dataContainer.UserBase.clan_name != string.Empty)
		{
			m_Labels["Clan"].text = dataContainer.UserBase.clan_name;				// 宣誓
		}
		else
		{
			m_Labels["Clan"].text = "未所属";
		}

		/// 数字が1未満だったら/nullならメニュー非表示にする
		/// データはロード済み
		if (dataContainer.NumPresent < 1)
		{
			m_Sprites["PresentNumFrame"].gameObject.SetActive(false);
		}
		else
		{
			m_Sprites["PresentNumFrame"].gameObject.SetActive(true);
            m_AtlasNumbers["PresentValue"].m_Value = dataContainer.NumPresent;
		}

		if (dataContainer.NumTrophy < 1)
		{
			m_Sprites["TrophyNumFrame"].gameObject.SetActive(false);
		}
		else
		{
			m_Sprites["TrophyNumFrame"].gameObject.SetActive(true);
            m_AtlasNumbers["TrophyValue"].m_Value = dataContainer.NumTrophy;
		}

		if (dataContainer.NumFriendRequest < 1)
		{
			m_Sprites["FriendNumFrame"].gameObject.SetActive(false);
		}
		else
		{
			m_Sprites["FriendNumFrame"].gameObject.SetActive(true);
            m_AtlasNumbers["FriendValue"].m_Value = dataContainer.NumFriendRequest;
		}

        // Reads the notice count from the AtlasNumber on the first child's first child of the
        // object named Icon_Notice. This method only hides the frame when that count is 0 or less.
        if (GameObject.Find("Icon_Notice").transform.GetChild(0).GetChild(0).GetComponent<AtlasNumber>().m_Value <= 0)
		{
			m_Sprites["NoticeNumFrame"].gameObject.SetActive(false);
		}
        

		m_AtlasNumbers["Rank"].m_Value = dataContainer.UserBase.rank;

		// ガチャ券と石の表示
		MenuStatusBar.GetInstance().SetMoneyJuelBar_Shop(() =>
		{
			MyPageTransControl.Instance.Trans("ShopMenu");
		});
		// Creates the emblem last. End destroys it, so each Begin builds a fresh one.
		EmblemView();
	}

	//-----------------------------------------------------
	void OpenPanelMission()
	{
		// Update waits in PanelMission while the panel mission menu opens.
		m_MenuState = MenuState.PanelMission;

		//管理IDは通常のフレームワークのミッション管理に乗る為ここでは利用しない
		Debug.Log("PanelMission is firstTime.");

		MyPageTransControl.Instance.Trans("PanelMissionsMenu");
	}

	//-----------------------------------------------------
	public override bool IsBeginEnd()
	{
		return true;
	}

	//-----------------------------------------------------
	public override void Terminate()
	{
		// Stops the limit timer coroutine started in Begin.
		StopAllCoroutines();
	}

	//-----------------------------------------------------
	public override bool IsTerminateEnd()
	{
		return true;
	}

	//-----------------------------------------------------
	public override void End()
	{
		// Destroys the emblem made in EmblemView and hides the menu. The help icon object is kept
		// for the next visit.
		Destroy(m_EmblemObj);

		base.gameObject.SetActive(false);
	}

	//----------------------------------------------------
	public override bool Prev()
	{
		// Returns true without navigating while the news view is active. Returns false while any
		// popup exists or before the state reaches Run. Otherwise it plays the cancel sound and
		// navigates back.
		if (TopNews.isActive)
		{
			return true;
		}

		if (PopupBase.PopupBaseTotal() > 0)
		{
			return false;
		}

		if (m_PopupWindow != null)
		{
			return false;
		}

		if (m_MenuState != MenuState.Run)
		{
			return false;
		}

		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
	}

	//-----------------------------------------------------
	// 外部に見せない内部変数

	/// XUI用変数
	Dictionary<string, UISprite> m_Sprites = null;
	Dictionary<string, UILabel> m_Labels = null;
	Dictionary<string, AtlasNumber> m_AtlasNumbers = null;
	Dictionary<string, OnClickCallAction> m_Clicks = null;

	/// <summary>
	/// Set in Begin, and null when no matching limit entry exists.
	/// </summary>
	UserLimitData	m_GachaLimit = null;			// リミテッドガチャの有効状態データ
	GameObject		m_PopupWindow = null;			// ポップアップ用

	bool m_IsVersionCheck = false;					// バージョン情報の取得をチェックする
	GameObject m_EmblemObj = null;					// エンブレム

	/// <summary>
	/// Set from the my-page response. EmblemView passes whether it is above zero.
	/// </summary>
	int m_NumEmblem = 0;

	GameObject MyWebViewObject = null;

	/// <summary>
	/// Only StartUp1, StartUp2 and Run do work. The other states wait until something else sets the
	/// state.
	/// </summary>
	void Update()
	{
		switch (m_MenuState)
		{
			case MenuState.Non:
				{
					break;
				}

			case MenuState.StartUp1:
				{
					// Stays in StartUp1 until the manager reports that begin has finished.
					if(!Manager.isBegan)
					{
						return;
					}

					// Checks in priority order: first login or tutorial break goes to the login
					// bonus. Next comes a single achievement check when CheckServerVer(1000)
					// passes. Otherwise the card list loads and the state moves to StartUp2.
					if (dataContainer.FirstLoginData.is_first_login == 1 || Global.Get_TutorialBreak())
					{
						m_MenuState = MenuState.LoginBonus;
						dataContainer.FirstLoginData.is_first_login = 0;

						// 復帰時の情報取得が必要なポップアップによって、ステートが移行してしまうので、その対策
						TopMenu top = TopMenu.GetInstance();
						// Makes the Initialize that follows the login bonus skip the data chain.
						top.isGetMyPageSuppress = true;

						MyPageTransControl.Instance.Trans("LoginBonusMenu");
						Global.SetGVGInfoNotification();
					}
					else if (MyAchievementCheck == false && Global.CheckServerVer(1000))
					{
						// When GameService is not 1, the flag is still set and the state stays
						// StartUp1, so the next frame falls through to the card list.
						if (dataContainer.GameService == 1)
						{
							m_MenuState = MenuState.Achievement;
							CheckAchievement();
						}
						MyAchievementCheck = true;
					}
					else
					{
						m_MenuState = MenuState.StartUp1_Wait;
						InitUserCardList(() =>
							{
								WaitIcon.Stop();
								m_MenuState = MenuState.StartUp2;
							});
					}

					break;
				}

			case MenuState.StartUp1_Wait:
				{
					break;
				}

			case MenuState.StartUp2:
				{
					// Takes one branch per frame: panel mission, then a fade-in, then post-login
					// news, then the support popup, and otherwise Run. News and support come back
					// to StartUp2 through their callbacks.
					if (Global.Get_PanelMissionIsFirst() || dataContainer.UserBase.is_update_mission == 1)
					{
						OpenPanelMission();
					}
					//フェードスパム防止のため、フェード状況を確認してからフェードするようにしてみました
					else if (FadeManager.Instance.isActive && !FadeManager.Instance.isFade)
					{
						FadeManager.Instance.FadeIn(0.4f);
					}
					else if (MyPageData.m_LoginAfterNews)
					{
						MyPageData.m_LoginAfterNews = false;
						m_MenuState = MenuState.NewsWindow;
						OpenNewsWindow(true);
					}
					else if (dataContainer.SupportCount > 0 && dataContainer.SupportFp > 0)
					{
						m_MenuState = MenuState.Support;

						//パートナーから応援が届いていた
						string support_message = string.Empty;
						if (dataContainer.SupportCount < 1)
						{
							support_message = "[000000]特にありません。";
						}
						else if (dataContainer.SupportCount == 1)
						{
							// A single supporter shows the name and FP. Several show the best
							// supporter's name, the count and the total FP.
							support_message = 
								"[ff0000]" + dataContainer.BestSupportUserName + "[000000]さんから\n" +
								"パートナーのお礼が届いています。\n\n" +
								"付与FP：[ff0000]" + dataContainer.SupportFp;
						}
						else
						{
							support_message =
								"[ff0000]" + dataContainer.BestSupportUserName + "[000000]さん達" +
								"[ff0000]" + dataContainer.SupportCount + "[000000]人から\n" +
								"パートナーのお礼が届いています。\n\n" +
								"合計付与FP：[ff0000]" + dataContainer.SupportFp;
						}
						
						new PopupMessage.Builder()
							.setTitle("パートナーのお礼")
							.setText(support_message)
							.addButton(PopupButton.typeOk, (popup) =>
							{
								popup.close();
								m_MenuState = MenuState.StartUp2;
							})
							.open();

						dataContainer.SupportCount = 0;
						dataContainer.SupportFp = 0;
					}
					else
					{
						m_MenuState = MenuState.Run;
					}
					break;
				}

			case MenuState.Run:
				{
					// HP, including its recovery timer, is redrawn each frame only while MainMenu
					// flags it.
					if (MainMenu.GetInstance().isHPUpdate)
					{
						UpdateHP();
					}
					break;
				}

			case MenuState.LoginBonus:
				{
					break;
				}

			case MenuState.Achievement:
				{
					break;
				}

			case MenuState.NewsWindow:
				{
					break;
				}

			case MenuState.PanelMission:
				{
					break;
				}

			case MenuState.Support:
				{
					break;
				}
		}
	}
}

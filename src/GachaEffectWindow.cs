/*
 * Plays gacha result effects, one card at a time, in a single window. Static Open, Close and
 * IsOpen forward to the instance registered in Awake. GachaEffectInit starts loading a card's
 * assets and enters Init. Update shows an error popup with a retry when a load fails, starts the
 * rarity effect and any new or awaken overlay once loading is done, waits for the fade, then
 * installs the tap handler. Taps either seek the animations to their end or advance to the next
 * result. CompleteEffect fires the caller's static callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson.CalreTo;

public class GachaEffectWindow : MonoBehaviour
{
	/// <summary>
	/// The one registered instance. Open, Close and IsOpen dereference it, so an instance must have
	/// run Awake first.
	/// </summary>
	private static GachaEffectWindow _implemented;

	/// <summary>
	/// Caller hooks. OnLastaAnimEnd, OnComplete and OnFadeEnd are each set to null after firing, so
	/// each fires once per assignment.
	/// </summary>
	public static Action OnLastaAnimEnd;
	public static Action OnComplete;
	public static Action OnFadeEnd;
	public static Action OnNextGachaAnim;
	public static Action OnForceRelease;

	//loto画面で使用したbgを流用できるように読み込んだアセットを保持する
	[SerializeField]
	private AssetBundleLoadObject MyLotoBGLoader;

	[SerializeField]
	private List<GachaEffect> m_EffectPrefab = new List<GachaEffect>();
	/// <summary>
	/// One instance per prefab, in prefab order, indexed by the card's rarity, so every rarity
	/// value must be a valid index.
	/// </summary>
	private List<GachaEffect> m_Effect = new List<GachaEffect>();

	[SerializeField]
	private GachaEffectNew m_EffectNewPrefab;
	private GachaEffectNew m_EffectNew;

	[SerializeField]
	private GachaEffectAwake m_EffectAwakePrefab;
	private GachaEffectAwake m_EffectAwake;

	[SerializeField]
	private OnClickCallAction m_Plane;

	[SerializeField]
	private AudioManager m_AudioManager;

	[SerializeField]
	private OnClickCallAction m_SkipButton;

	private AssetBundleObjects m_Card;
	private AssetBundleObjects m_Voice;

	/// <summary>
	/// Kept so the voice can be stopped before the next card's voice is set and when the window
	/// closes.
	/// </summary>
	private int m_VoiceID;
	private bool m_IsNewEffect;
	//新規よりもレア度が高い限定の時にawake演出に入る
	private bool m_IsAwakeEffect;
	private int m_PrevDepth = 0;

	//カードの読み込みに失敗した時にリトライ用として、最後に読み込んだカード番号を保持しておく
	private int m_LastLoadImageNo = -1;
	//同上
	private int m_LastLoadVoiceNo = -1;

	private bool m_IsAllSkip;

	private LitJson.CalreTo.MasterCardContainer[] m_Results;
	private int m_ResultNum;
	private bool m_Friend;

	private short m_Rarity;

	/// <summary>
	/// Handles returned by the asset bundle manager, used to unload each bundle once its asset is
	/// taken.
	/// </summary>
	private int card_load_no = Global.LoadInitialValue;
	private int voice_load_no = Global.LoadInitialValue;

	/// <summary>
	/// Non is idle, Init waits for loads, Anim1 waits for the fade, and TouchWait has the tap
	/// handler installed.
	/// </summary>
	enum State
	{
		Non = 0,
		Init,
		Anim1,
		TouchWait,
	}

	State m_State;

	/// <summary>
	/// Only the registered instance clears the statics, so destroying a duplicate leaves them
	/// alone.
	/// </summary>
	void OnDestroy()
	{
		if (_implemented != this)
			return;

		_implemented = null;

		OnLastaAnimEnd = null;
		OnComplete = null;
		OnFadeEnd = null;
	}

	public static void Close()
	{
		_implemented._Close();
	}

	public static void Open(LitJson.CalreTo.MasterCardContainer[] results, int nNo = -1)
	{
		_implemented._Open(results, nNo);
	}

	public static bool IsOpen()
	{
		return _implemented._IsOpen();
	}

	/// <summary>
	/// Holds a white fade while loading and hides every effect. Then it picks the overlay: the new
	/// effect also loads the voice, while the awaken effect reuses only the card texture.
	/// </summary>
	void GachaEffectInit(LitJson.CalreTo.MasterCardContainer result)
	{
		FadeManager.Instance.Set(FadeManager.FadeColor.WHITE);
		FadeManager.Instance.Wait(true);

		m_State = State.Init;

		// Open saves the previous depth, and Close restores it.
		FadeManager.Instance.hasDepth = 3;

		for (int i = 0; i < m_Effect.Count; i++)
		{
			m_Effect[i].gameObject.SetActive(false);
		}
		m_EffectNew.gameObject.SetActive(false);
		m_EffectAwake.gameObject.SetActive(false);

		m_Rarity = result.rarity;

		m_IsNewEffect = false;
		m_IsAwakeEffect = false;
		// 0=初獲得 1=再獲得/覚醒前：覚醒演出あり
		// 2=タイムアウト：新規限定演出なし
		// 3=覚醒後：新規限定演出なし
		if (result.g_state == 0)
			m_IsNewEffect = true;
		else if (result.g_state == 1)
		{
			m_IsAwakeEffect = true;
		}

		//演出のチュートリアルが完了していないなら何が何でも演出を再生させる
		bool is_tutorial = MyPageTutorialData.Get(MyPageTutorialData.TutorialType.GachaAction);
		if (is_tutorial == false)
			m_IsNewEffect = true;

		//とりあえず読み込ませることで処理を止める
		m_LastLoadImageNo = result.cardno;

		LoadCardImage(result.cardno);

		if(m_IsNewEffect)
		{
			m_LastLoadVoiceNo = result.cardno;
			LoadVoiceImage(result.cardno);
		}
	}

	/// <summary>
	/// Load returns a handle; Get returns the progress object that Update polls for isDone or
	/// isError.
	/// </summary>
	void LoadCardImage(int card_no)
	{
		string image_url = Global.GetMImageUrl(card_no);
		card_load_no = Global.assetBundleManager.Load(image_url);
		m_Card = Global.assetBundleManager.Get(card_load_no);
	}

	void LoadVoiceImage(int card_no)
	{
		string voice_url = Global.GetVoiceDataUrl(card_no);
		voice_load_no = Global.assetBundleManager.Load(voice_url);
		m_Voice = Global.assetBundleManager.Get(voice_load_no);
	}

	/// <summary>
	/// Goes idle under a black fade. OnLastaAnimEnd fires at once. OnComplete fires immediately
	/// when everything was skipped, otherwise on the next tap. The BGM switch needs the last card
	/// of a multi-card pull outside friend mode; for example, with 10 results and m_ResultNum 9, 10
	/// == 9 + 1.
	/// </summary>
	void CompleteEffect()
	{
		m_State = State.Non;

		FadeManager.Instance.Set(FadeManager.FadeColor.BLACK);

		System.Action complete = () =>
		{
			if(OnComplete != null)
			{
				if(dataContainer.UserBase != null  && m_Results.Length == (m_ResultNum+1) && m_Results.Length > 1 && m_Friend == false)
				{
					CommonAudio.StopBGM();
					CommonAudio.PlayBGM(CommonAudio.BGM.COMMON_THEME);
				}

				OnComplete();
				OnComplete = null;
			}
		};

		if(OnLastaAnimEnd != null)
		{
			OnLastaAnimEnd();
			OnLastaAnimEnd = null;
		}

		if(m_IsAllSkip)
		{
			complete();
		}
		else
		{
			m_Plane.m_Action = () =>
			{
				complete();
			};
		}
	}

	/// <summary>
	/// A duplicate destroys only this component, not its GameObject. The registered instance
	/// creates every effect as a child and starts inactive until Open.
	/// </summary>
	void Awake()
	{
		if (_implemented != null)
		{
			GameObject.Destroy(this);
		}
		else
		{
			_implemented = this;

			for(int i = 0; i < m_EffectPrefab.Count; i++)
			{
				m_Effect.Insert(i, GameObject.Instantiate(m_EffectPrefab[i]));
				// Setting parent keeps the world transform, so scale and position are reset to
				// local values afterwards.
				m_Effect[i].transform.parent = transform;

				m_Effect[i].transform.localScale = Vector3.one;
				m_Effect[i].transform.localPosition = Vector3.zero;
			}

			m_EffectNew = GameObject.Instantiate(m_EffectNewPrefab);
			m_EffectNew.transform.parent = transform;

			m_EffectNew.transform.localScale = Vector3.one;
			m_EffectNew.transform.localPosition = new Vector3(0, -125f, -10.5f);

			m_EffectAwake = GameObject.Instantiate(m_EffectAwakePrefab);
			m_EffectAwake.transform.parent = transform;

			m_EffectAwake.transform.localScale = Vector3.one;
			m_EffectAwake.transform.localPosition = new Vector3(0, 0, -0.8f);

			gameObject.SetActive(false);

			m_State = State.Non;
		}
	}

	void Start()
	{
		MyLotoBGLoader.Load("BackGround/asset_l_bg0");
	}

	/// <summary>
	/// With a start index given, playback begins there and friend mode stays off. Otherwise friend
	/// mode turns on when UserBase exists and there is more than one result. An empty array leaves
	/// the window active without starting any card.
	/// </summary>
	private void _Open(LitJson.CalreTo.MasterCardContainer[] results, int nSetNo = -1)
	{
		gameObject.SetActive(true);

		m_Friend = false;
		m_Results = new LitJson.CalreTo.MasterCardContainer[results.Length];

		results.CopyTo(m_Results,0);
		m_ResultNum = 0;

		if(nSetNo != -1)
		{
			m_ResultNum = nSetNo;
		}else if(null != dataContainer.UserBase && 1 < m_Results.Length)
        {
			m_Friend = true;
        }

		if (m_Results == null || m_Results.Length == 0 )
		{
			return;
		}

		m_LastLoadImageNo = -1;
		m_LastLoadVoiceNo = -1;
		m_PrevDepth = FadeManager.Instance.hasDepth;
		GachaEffectInit(m_Results[m_ResultNum]);

		// Until Anim1 installs the real handler, a tap only plays the tap sound.
		m_Plane.m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		};

		m_IsAllSkip = false;
		m_SkipButton.gameObject.SetActive(false);

		// The skip button is wired only for multi-card pulls and is shown in Anim1 once the fade
		// ends.
		if (results.Length > 1)
		{
			m_SkipButton.m_Action = () =>
			{
				m_SkipButton.gameObject.SetActive(false);
				m_IsAllSkip = true;

				if(OnForceRelease != null)
					OnForceRelease();

				//結果画面に戻る為ここ
				if(null != dataContainer.UserBase && m_Friend == false)
				{
					CommonAudio.StopBGM();
					CommonAudio.PlayBGM(CommonAudio.BGM.COMMON_THEME);
				}

				CompleteEffect();
			};
		}
	}

	private void _Close()
	{
		bool is_tutorial = MyPageTutorialData.Get(MyPageTutorialData.TutorialType.GachaAction);
		if (is_tutorial == false)
			MyPageTutorialManager.Forward(MyPageTutorialManager.Type.GachaAction);

		m_AudioManager.StopVoice(m_VoiceID);
		m_AudioManager.mVoiceClip[0] = null;

		FadeManager.Instance.Wait(false);
		FadeManager.Instance.hasDepth = m_PrevDepth;

		OnLastaAnimEnd = null;
		gameObject.SetActive(false);

		Resources.UnloadUnusedAssets();
	}

	private bool _IsOpen()
	{
		return gameObject.activeSelf;
	}
		
	/// <summary>
	/// Load errors are checked before the state machine. Each handle is cleared so its popup opens
	/// once, and the retry reloads the last requested number.
	/// </summary>
	void Update()
	{
		if(m_Card != null && m_Card.isError)
		{
			PopupError.Open(m_Card, () =>
			{
				LoadCardImage(m_LastLoadImageNo);
			});

			m_Card = null;
			return;
		}

		if(m_Voice != null && m_Voice.isError)
		{
			PopupError.Open(m_Voice, () =>
			{
				LoadVoiceImage(m_LastLoadVoiceNo);
			});

			m_Voice = null;
			return;
		}

		switch (m_State)
		{
			case State.Non:
				break;

			case State.Init:
				if (m_Card != null && m_Card.isDone)
				{
					// The voice must be loaded only when the new effect will play.
					if(m_IsNewEffect == false || (m_Voice != null && m_Voice.isDone))
					{
						FadeManager.Instance.Wait(false);

						GameObject card = (GameObject)m_Card.Object[0].asset;
						// Each load handle is unloaded once its asset is taken; the texture and
						// clip are read from the loaded objects.
						Global.assetBundleManager.Unload(card_load_no);

						UITexture card_tex = card.GetComponent<UITexture>();

						if(m_IsNewEffect)
						{
							m_AudioManager.StopVoice(m_VoiceID);

							GameObject voice = (GameObject)m_Voice.Object[0].asset;
							Global.assetBundleManager.Unload(voice_load_no);

							m_AudioManager.mVoiceClip[0] = voice.GetComponent<AudioSource>().clip;

							m_EffectNew.SetNewVoiceTrigger(() =>
							{
								m_VoiceID = m_AudioManager.PlayVoice(0);

								m_EffectNew.SetNewVoiceTrigger(null);
							});
						}

						// Passing true includes inactive children, so every sound in the chosen
						// effect follows the SE volume.
						AudioSource[] seauso = m_Effect[m_Rarity].GetComponentsInChildren<AudioSource>(true);
						if(seauso != null)
						{
							foreach(AudioSource s in seauso)
							{
								s.volume = CommonAudio.GetSeVolume();
							}
						}

						m_Effect[m_Rarity].Set(card_tex.mainTexture);

						if(m_IsNewEffect)
						{
							m_EffectNew.Play();
						}
						else if(m_IsAwakeEffect)
						{
							m_EffectAwake.SetTexture(card_tex.mainTexture);
							m_EffectAwake.Play();
						}

						m_State = State.Anim1;
					}
				}
				break;

			case State.Anim1:
				if (FadeManager.Instance.isEnd)
				{
					if(OnFadeEnd != null)
					{
						OnFadeEnd();
						Debug.Log("OnFadeEnd!!!!!!!!!!!!!!!!!!");
						OnFadeEnd = null;
					}

					if(m_Results.Length > 1)
						m_SkipButton.gameObject.SetActive(true);
				}
				else
				{
					break;
				}

				// Before the tutorial is complete, taps do nothing until the rarity animation
				// ends. Otherwise, a tap while it runs seeks it and any overlay to their end, and
				// a later tap advances. With 10 results, the tap at m_ResultNum 9 makes it 10,
				// which is not below 10, so CompleteEffect runs. With UserBase set and friend mode
				// off, the window closes after each card and OnNextGachaAnim requests the next.
				m_Plane.m_Action = () =>
					{
						bool is_tutorial = MyPageTutorialData.Get(MyPageTutorialData.TutorialType.GachaAction);
						bool anim_end = m_Effect[m_Rarity].IsAnimEnd();
						//演出のチュートリアルが完了していればスキップさせる
						if(is_tutorial == true)
							anim_end = true;

						if(anim_end)
						{
							CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
							if (!m_Effect[m_Rarity].IsAnimEnd())
							{
								m_Effect[m_Rarity].SetAnimLast();

								if(m_IsAwakeEffect && !m_EffectAwake.IsAwakeEffectEnd())
								{
									m_EffectAwake.SeekEnd();
								}

								if(m_IsNewEffect && !m_EffectNew.IsNewEffectEnd())
								{
									m_EffectNew.SeekEnd();
								}
							}
							else
							{
								m_ResultNum++;
								if (m_ResultNum < m_Results.Length)
								{
									if(null == dataContainer.UserBase || m_Friend == true)
									{
										GachaEffectInit(m_Results[m_ResultNum]);
									}
									else
									{
										//マイメニューでは10連演出を未実装の為、1連ごとに閉じる
										Close();


										if(OnNextGachaAnim != null)
											OnNextGachaAnim();
									}
								}
								else
								{
									CompleteEffect();
								}
							}
						}
					};

				m_State = State.TouchWait;
				break;

			case State.TouchWait:
				// On the last card, completion happens without a tap once the animation ends.
				// CompleteEffect returns the state to Non, so this runs once.
				if (m_Effect[m_Rarity].IsAnimEnd() && ((m_ResultNum + 1) == m_Results.Length))
				{
					CompleteEffect();
				}
				break;
		}
	}
}

/*
 * Plays a card evolution animation from a single scene instance, reached through the static Open.
 * _Open starts asset bundle loads for the before and after card images and an optional voice,
 * fades the background and enters Init. Update watches the loads. On an error it opens a popup
 * whose retry reloads that asset. Once every load is done and the fade has ended, it builds
 * sprites, hands them to the animation manager and moves to Anim1. After the animation ends, the
 * next tap runs OnComplete and closes the window.
 */
using UnityEngine;
using System;

using CalreTo;
using CalreTo.SummonRoad;

public class EvolutionWindow : MonoBehaviour
{
	/// <summary>
	/// Flow: Non, then Init while loading, Anim1 during the animation, TouchWait until a tap, and
	/// back to Non.
	/// </summary>
	private enum State : int
	{
		Non = 0,
		Init,
		Anim1,
		TouchWait,
	}

	/// <summary>
	/// The first instance registers itself in Awake; later ones destroy their own component. Open
	/// assumes an instance is registered.
	/// </summary>
	private static EvolutionWindow _implemented = null;
	[SerializeField] FadeSprite		m_Fade = null;
	[SerializeField] EvoAnimManager m_PrefabAnimManager = null;
	[SerializeField] OnClickCallAction m_Plane = null;
	[SerializeField] AssetBundleLoadObject MyLotoBGLoader;
	[SerializeField] AudioManager m_AudioManager;

	private EvoAnimManager m_AnimManager = null;
	private State m_State;

	private int m_ElementType;
	private AssetBundleObjects m_BeforeCard = null;
	private AssetBundleObjects m_AfterCard = null;
	private AssetBundleObjects m_Voice = null;
	/// <summary>
	/// Each load handle keeps Global.LoadInitialValue until its load starts.
	/// </summary>
	private int	before_load_no = Global.LoadInitialValue;
	private int	after_load_no = Global.LoadInitialValue;
	private int	voice_load_no = Global.LoadInitialValue;

	private int m_BeforeImageID;
	private int m_AfterImageID;
	private int m_VoiceNo;
	
	private int	m_PrevBGDepth;

	/// <summary>
	/// Only the registered instance clears the static pointer and the OnComplete callback.
	/// </summary>
	private void OnDestroy()
	{
		if (_implemented != this)
		{
			return;
		}
		_implemented = null;
		OnComplete = null;
	}

	private static void Close()
	{
		_implemented._Close();
	}

	public static void Open(int prev_card_no, int next_card_no, int element_type, int voice_no = -1)
	{
		_implemented._Open(prev_card_no, next_card_no, element_type, voice_no);
	}

	void  _Open(int before_card_no, int after_card_no, int element_type, int voice_no = -1)
	{
		this.gameObject.SetActive(true);
		if(m_AnimManager == null)
		{
			m_AnimManager = (EvoAnimManager)Instantiate(m_PrefabAnimManager);
			m_AnimManager.transform.parent = this.transform;
			m_AnimManager.transform.localPosition = new Vector3(0, 0, -10);// カード自体より上に
			m_AnimManager.transform.localScale = Vector3.one;
			m_AnimManager.gameObject.SetActive(false);
		}

		m_ElementType = element_type;
		m_BeforeImageID = before_card_no;
		LoadBeforeImage(m_BeforeImageID);
		m_AfterImageID = after_card_no;
		LoadAfterImage(m_AfterImageID);
		
		// A voice_no of -1 means no voice, and Init then stops waiting for one.
		if (voice_no != -1)
		{
			m_VoiceNo = voice_no;
			LoadVoiceImage(m_VoiceNo);
		}else{
			m_VoiceNo = -1;
			m_Voice = null;
		}

		m_State = State.Init;
		m_Fade.FadeOut (0.4f, 1f);
		// The previous depth is saved so _Close can restore it.
		m_PrevBGDepth = m_Fade.Depth;
		m_Fade.SetDepth (-10);
		// Until the animation ends, a tap only plays a sound.
		m_Plane.m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		};
		MyLotoBGLoader.gameObject.SetActive (false);
	}

	void LoadBeforeImage(int before_card_no)
	{
		// Setting Init here also lets an error-popup retry return to waiting.
		m_State = State.Init;
		string url = Global.GetMImageUrl(before_card_no);
		before_load_no = Global.assetBundleManager.Load(url, null, false, false);
		m_BeforeCard = Global.assetBundleManager.Get(before_load_no);
	}

	void LoadAfterImage(int after_card_no)
	{
		m_State = State.Init;
		string url = Global.GetMImageUrl(after_card_no);
		after_load_no = Global.assetBundleManager.Load(url, null, false, false);
		m_AfterCard = Global.assetBundleManager.Get(after_load_no);
	}

	void LoadVoiceImage(int card_no)
	{
		m_State = State.Init;
		string url = Global.GetVoiceDataUrl(card_no, false);
		voice_load_no = Global.assetBundleManager.Load(url, null, false, false);
		m_Voice = Global.assetBundleManager.Get(voice_load_no);
	}

	void _Close()
	{
		m_Fade.Fade (0);
		m_Fade.SetDepth(m_PrevBGDepth);
		Destroy(m_AnimManager.gameObject);
		this.gameObject.SetActive(false);
	}

	void Awake()
	{
		if(_implemented != null)
		{
			Destroy(this);
			return;
		}
		_implemented = this;
		
		this.gameObject.SetActive(false);

		m_State = State.Non;
	}

	void Start()
	{
		MyLotoBGLoader.Load("BackGround/asset_l_bg0", null, false);
	}

	void Update()
	{
		// At most one failed asset is handled per frame. Its reference is cleared so the popup
		// opens once, and Non halts progress until the retry reloads it.
		if ((m_BeforeCard != null) && (m_BeforeCard.isError == true)) {
			m_State = State.Non;
			PopupError.Open(m_BeforeCard, () => {LoadBeforeImage(m_BeforeImageID);});
			m_BeforeCard = null;
		}else if ((m_AfterCard != null) && (m_AfterCard.isError == true)) {
			m_State = State.Non;
			PopupError.Open(m_AfterCard, () => {LoadAfterImage(m_AfterImageID);});
			m_AfterCard = null;
		}else if ((m_Voice != null) && (m_Voice.isError == true)) {
			m_State = State.Non;
			PopupError.Open(m_Voice, () => {LoadVoiceImage(m_VoiceNo);});
			m_Voice = null;
		}
		switch(m_State)
		{
		case State.Non:
			break;
		case State.Init:
			// Advances only when both images are loaded, the voice is loaded or not requested, and
			// the fade has ended.
			if((m_BeforeCard != null) && (m_BeforeCard.isDone))
			{
				if((m_AfterCard != null) && (m_AfterCard.isDone))
				{
					if((m_VoiceNo == -1) || 
						((m_Voice != null) && (m_Voice.isDone)
						 ))
					{
						if(m_Fade.IsEnd())
						{
							GameObject BeforeImageGameObject = (GameObject)m_BeforeCard.Object[0].asset;
							GameObject AfterImageGameObject = (GameObject)m_AfterCard.Object[0].asset;
							// The bundles are unloaded after the asset objects are taken; their
							// textures are still read below.
							Global.assetBundleManager.Unload(before_load_no);
							Global.assetBundleManager.Unload(after_load_no);

							UITexture beforeImage = BeforeImageGameObject.GetComponent<UITexture>();
							UITexture afterImage = AfterImageGameObject.GetComponent<UITexture>();

							Texture2D bTexture = (Texture2D)beforeImage.mainTexture;
							Texture2D aTexture = (Texture2D)afterImage.mainTexture;

							// Sprites use the full texture, a centred pivot and 1 pixel per unit.
							var bpSprite = UnityEngine.Sprite.Create(bTexture, new Rect(0,0,bTexture.width, bTexture.height), new Vector2(0.5f, 0.5f), 1);
							var apSprite = UnityEngine.Sprite.Create(aTexture, new Rect(0,0,aTexture.width, aTexture.height), new Vector2(0.5f, 0.5f), 1);
							
							// The default no-op means Set always gets an action; with a voice
							// loaded, it plays voice clip 0 instead.
							Action endAudioAction = () => {};
							if (m_Voice != null)
							{
								GameObject voice_obj = (GameObject)m_Voice.Object[0].asset;
								m_AudioManager.mVoiceClip[0] = voice_obj.GetComponent<AudioSource>().clip;
								endAudioAction = () => {
									m_AudioManager.PlayVoice(0);
								};
								Global.assetBundleManager.Unload(voice_load_no);
							}
							m_AnimManager.Set(bpSprite, apSprite, m_ElementType, endAudioAction);
							CommonAudio.PlaySE(CommonAudio.SE.UNIT_EVOLUTION);
							m_Fade.FadeIn (0.4f, 0);
							MyLotoBGLoader.gameObject.SetActive (true);
							
							m_State = State.Anim1;
						}
					}
				}
			}
			break;
		case State.Anim1:
			// The tap handler is replaced only after the animation reports its end, so an early
			// tap cannot close the window.
			if(m_AnimManager.isEnd)
			{
				m_Plane.m_Action = () => {
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					if (OnComplete != null)
					{
						OnComplete();
					}
					_Close ();
					m_State = State.Non;
				};
				m_State = State.TouchWait;
			}
			break;
		case State.TouchWait:
			break;
		}
	}
	/// <summary>
	/// OnComplete is static and is not cleared after it runs; it is cleared only when the
	/// registered instance is destroyed.
	/// </summary>
	public static System.Action OnComplete = null;
}

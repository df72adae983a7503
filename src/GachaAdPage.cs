/*
 * Fills one gacha ad page from a parts record. Type 0 loads a banner texture. Type 1 loads the
 * card image, then the voice, then an optional decoration, each started from the previous load's
 * callback, and fills the skill and CV labels. IsLoadEnd turns true only when that chain finishes,
 * so callers poll it. PlayVoice hands the loaded clip to the shared audio manager. Awake builds
 * the label dictionary that Initialize reads by key, so Initialize must run after Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GachaAdPage : MonoBehaviour 
{
	public const string PrefabPath = "Prefabs/MyPage/Loto/GachaAdPage";

	//テクスチャ表示位置
	[SerializeField]
	private List<Transform> m_Objects = new List<Transform>();

	//Loto画面で使用するアトラスの画像
	[SerializeField]
	private List<UISprite> m_LotoAtlasSprites = new List<UISprite>();

	[SerializeField]
	private UITexture m_UnitImage;

	[SerializeField]
	private UITexture m_BannerImage;

	[SerializeField]
	private UISprite m_FrameImage;

	private Dictionary<string, UILabel> m_Labels;

	private AudioManager m_AudioManager;
	private AudioClip m_VoiceClip;

	private LitJson.CalreTo.GachaPartsContainer m_PartsData;

	public bool IsLoadEnd { get; private set; }

	/// <summary>
	/// The atlas is assigned to every listed sprite before branching. For a type other than 0 or 1,
	/// no load starts and IsLoadEnd stays false.
	/// </summary>
	public void Initialize(LitJson.CalreTo.GachaPartsContainer parts, UIAtlas loto_atlas, string unit_name_plate = "")
	{
		m_PartsData = parts;

		m_LotoAtlasSprites.ForEach(x =>
		{
			x.atlas = loto_atlas;
		});

		IsLoadEnd = false;

		// タイプ0：バナー、タイプ1：ガチャユニット
		if(parts.type == 0)
		{
			LoadBannerStart (m_PartsData.url, () =>
			{
				IsLoadEnd = true;
			});
			
			// Index 0 holds the unit layout and index 1 the banner layout, so the list needs at
			// least two entries.
			m_Objects[0].gameObject.SetActive (false);
			m_Objects[1].gameObject.SetActive (true);
		}
		else if(parts.type == 1)
		{
			string card_path = Global.GetMImageUrl(m_PartsData.card_no);
			string voice_path = Global.GetVoiceDataUrl(m_PartsData.root_id, false);

			string deco_url = string.Empty;
			if(m_PartsData != null)
				deco_url = m_PartsData.deco_url;

			LoadCardStart (card_path, () =>
			{
				LoadVoiceStart (voice_path, () =>
				{
					//デコメはガチャカードアセットよりあとにロードする必要がある。
					LoadDeco(deco_url, () =>
					{
						IsLoadEnd = true;
					});
				});
			});

			// The audio manager is only looked up for type 1, so on banner pages PlayVoice returns
			// -1.
			m_AudioManager = GameObject.Find ("CommonAudio").GetComponent<AudioManager>();

			m_Objects[0].gameObject.SetActive (true);
			m_Objects[1].gameObject.SetActive (false);

			string[] frame_status_spname = new string[]
			{
				"tx_g_frame_status_r",//属性情報枠（赤色）
				"tx_g_frame_status_b",//属性情報枠（青色）
				"tx_g_frame_status_g",//属性情報枠（緑色）
				"tx_g_frame_status_y",//属性情報枠（黄色）
				"tx_g_frame_status_p",//属性情報枠（紫色）
			};

			// element_type indexes the five names directly and must be 0 to 4; for example, 2
			// selects the green frame.
			m_FrameImage.spriteName = frame_status_spname[parts.element_type];

			// ユニット名表示
			m_LotoAtlasSprites[0].spriteName = unit_name_plate;
			// MakePixelPerfect resizes the sprite to the native size of the newly named sprite, so
			// plates of different widths are not stretched.
			m_LotoAtlasSprites[0].MakePixelPerfect();

			// リーダースキル表示
			m_Labels["LeaderSkillNameValue"].text = this.m_PartsData.leader_skill_name;
			m_Labels["LeaderSkillInfo"].text = this.m_PartsData.leader_skill_info;

			// ユニットスキル表示
			m_Labels["UnitSkillNameValue"].text = this.m_PartsData.unit_skill_name;
			m_Labels["UnitSkillInfo"].text = this.m_PartsData.unit_skill_info;

			// CV表示
			m_Labels["CV"].text = "CV. " + this.m_PartsData.cv;
		}
	}


	/// <summary>
	/// Returns -1 when no audio manager was found. Otherwise it writes the clip into slot 0,
	/// replacing whatever was there, and returns the ID the manager gives for that playback.
	/// </summary>
	public int PlayVoice()
	{
		if(m_AudioManager == null)
			return -1;
		
		m_AudioManager.mVoiceClip [0] = m_VoiceClip;
		int vo_id = m_AudioManager.PlayVoice (0);

		return vo_id;
	}



	/// <summary>
	/// Expects the asset to be a GameObject with a UITexture. Its texture is copied onto the banner
	/// and resized to native size, and complete runs even when no UITexture is found.
	/// </summary>
	private void LoadBannerStart(string path, Action complete)
	{
		AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry(path, asset =>
		{
			GameObject obj = asset as GameObject;
			UITexture tex = obj.GetComponent<UITexture>();

			if(tex != null)
			{
				m_BannerImage.mainTexture = tex.mainTexture;
				m_BannerImage.MakePixelPerfect();
				m_BannerImage.SetDirty();
			}

			if(complete != null)
				complete();

		}, false, true);
	}

	/// <summary>
	/// Like the banner load, but the unit image keeps its preset size instead of being made pixel
	/// perfect.
	/// </summary>
	private void LoadCardStart(string path, Action complete)
	{
		AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry(path, asset =>
		{
			GameObject obj = asset as GameObject;
			UITexture tex = obj.GetComponent<UITexture>();

			if(tex != null)
			{
				m_UnitImage.mainTexture = tex.mainTexture;
			}

			if(complete != null)
				complete();

		}, false, true);
	}

	/// <summary>
	/// Stores the clip of the asset's AudioSource for a later PlayVoice call; complete then
	/// continues the chain to the decoration.
	/// </summary>
	private void LoadVoiceStart(string path, Action complete)
	{
		AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry(path, asset =>
		{
			GameObject obj = asset as GameObject;
			AudioSource auso = obj.GetComponent<AudioSource>();

			m_VoiceClip = auso.clip;
			if(complete != null)
				complete();

		}, false, true);
		
	}

	/// <summary>
	/// A null or empty path completes at once, so pages without a decoration still reach IsLoadEnd.
	/// </summary>
	private void LoadDeco(string path, Action complete)
	{
		if(string.IsNullOrEmpty(path))
		{
			if(complete != null)
				complete();

			return;
		}

		AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry(path, asset =>
		{
			// If the page was destroyed during the load, nothing is spawned and complete is not
			// called, so IsLoadEnd stays false.
			if( this != null && this.gameObject != null )
			{
				GameObject obj = (GameObject)GameObject.Instantiate(asset, Vector3.zero, Quaternion.identity);
				// Passing false keeps the spawned object's local transform, so it sits relative to
				// the unit image.
				obj.transform.SetParent(m_UnitImage.transform, false);

				if(complete != null)
					complete();
			}

		}, false, true);
	}

	void Awake()
	{
		m_Labels = MyPageUtility.ListupComponent<UILabel>(this.gameObject, false);
	}
}

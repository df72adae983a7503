/*
 * Loads and shows a clickable banner from an asset bundle. A plain url becomes an image copied
 * into a UITexture; a url starting with anim_ becomes an instantiated prefab whose Animator is
 * kept. Loading is asynchronous: Load clears m_IsLoaded, and the bundle callback sets it and grows
 * m_MainWidget to the largest widget. Callers can poll IsLoaded before View shows the texture at a
 * scale. Deco prefabs layered on top are tracked, so the next deco Load or Release destroys them.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LitJson.CalreTo;

/// <summary>
/// バナーコンポーネント
/// </summary>
public class Banner : MonoBehaviour {

    [SerializeField]
    private UIWidget m_MainWidget;
    [SerializeField]
    private UITexture m_Texture;
    [SerializeField]
    private OnClickCallAction m_Click;
    // Decoバナー用のオブジェクト
    [SerializeField]
    private List<GameObject> m_DecoList;
    // アニメーション用
    [SerializeField]
    private Transform m_ScalePivot;
    // Animator
    private Animator m_Animator;

    // ロード完了したかどうか
    bool m_IsLoaded = false;

    /// <summary>
    /// インスタンスの取得
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static Banner GetInstance(Transform parent = null)
    {
        var b = "Prefabs/MyPage/Common/Banner";
        var obj = Resources.Load<Banner>(b);
        var banner = Instantiate(obj, Vector3.zero, Quaternion.identity) as Banner;
        if (parent != null) banner.transform.SetParent(parent, false);
        return banner;
    }

    private void Awake()
    {
        // The texture stays hidden until View or an empty-url image load enables it. Each instance
        // starts with an empty deco list.
        this.m_Texture.enabled = false;
        this.m_DecoList = new List<GameObject>();
    }

    /// <summary>
    /// Stored by Load for callers; nothing in this class reads it.
    /// </summary>
    public EventQuestContainer EventData { get; set; }

    /// <summary>
    /// ロード
    /// </summary>
    /// <param name="url"></param>
    /// <param name="click"></param>
    /// <param name="event_data"></param>
    public void Load(string url, System.Action click, EventQuestContainer event_data = null)
    {
        // Resetting the flag means a reused banner reports not loaded until the new asset arrives.
        this.m_Click.m_Action   = click;
        this.EventData = event_data;
		this.m_IsLoaded         = false;
		
		// StartsWith is called on url, so url must not be null here.
		if(url.StartsWith("anim_")) {
			LoadAnimBanner(url, click, event_data);
		}else{
        	LoadImageBanner(url, click, event_data);
		}
    }

    /// <summary>
    /// ロード
    /// Decoバナーも同時に表示
    /// </summary>
    /// <param name="url"></param>
    /// <param name="deco_url"></param>
    /// <param name="click"></param>
    /// <param name="event_data"></param>
    public virtual void Load(string url, string[] deco_url, System.Action click, EventQuestContainer event_data = null)
    {
        // 処理はBannerと同じ
        this.Load(url, click, event_data);

        // 前に出していたデコバナーは削除
        this.DestroyDecoObject();

        // nullでなければデコバナー表示
        // nullならデコなし
        if (deco_url == null)
            return;

        // デコバナー分表示
        for (var i = 0; i < deco_url.Length; ++i)
        {
            // Each deco url starts its own load; the prefab is parented and tracked when it
            // arrives.
            this.LoadPrefab(deco_url[i]);
        }
    }

    /// <summary>
    /// 画像バナーのロード
    /// </summary>
    /// <param name="url"></param>
    /// <param name="click"></param>
    /// <param name="event_data"></param>
    private void LoadImageBanner(string url, Action click, EventQuestContainer event_data = null)
    {
        // An empty url shows the current texture but never sets m_IsLoaded, so IsLoaded stays
        // false.
        if(string.IsNullOrEmpty(url) == true) {
            this.m_Texture.enabled = true;
            return;
        }

        // URLが空じゃないので読込開始
        this.LoadImage(url);
    }

    /// <summary>
    /// アニメバナーのロード
    /// </summary>
    /// <param name="url"></param>
    /// <param name="click"></param>
    /// <param name="event_data"></param>
    private void LoadAnimBanner(string url, Action click, EventQuestContainer event_data = null)
    {
        if (string.IsNullOrEmpty(url) == true)
            return;
        // URLが空じゃないので読込開始
        this.LoadAnimation(url);
    }

    /// <summary>
    /// 画像読込開始
    /// </summary>
    /// <param name="url"></param>
    private void LoadImage(string url)
    {
        // 表示を消す
        this.m_Texture.enabled = false;
        // The asset is cast to a GameObject, and only its UITexture's image is copied; the object
        // itself is not instantiated.
        AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry
        (
            url,
            (asset) =>
            {
				// Unity's overloaded comparison makes this false once the banner is destroyed, so
				// a callback that arrives late does nothing.
				if(this != null && this.gameObject != null) {
					// ロードに成功したら設定
					var setObj = (GameObject)asset;
					var texture = setObj.GetComponent<UITexture>();
					if (texture != null)
					{
						// 画像を設定
						this.m_Texture.mainTexture = texture.mainTexture;
						// アトラスサイズと同じにする
						this.m_Texture.MakePixelPerfect();
						this.m_Texture.SetDirty();
					}

					// Set even when the asset had no UITexture.
					this.m_IsLoaded = true;

					// The main widget only grows, to the largest width and height among the
					// banner's widgets. For example, children of 300x100 and 200x150 give at least
					// 300x150.
					UIWidget[] widgetList = this.gameObject.GetComponentsInChildren<UIWidget>();
					for (int i = 0; i < widgetList.Length; i++)
					{
						// 縦横の大きい方を設定
						m_MainWidget.width  = Math.Max(m_MainWidget.width , widgetList[i].width );
						m_MainWidget.height = Math.Max(m_MainWidget.height, widgetList[i].height);
					}
				}
            }
        );
    }

    /// <summary>
    /// バナー用アニメ読込開始
    /// </summary>
    /// <param name="url"></param>
    private void LoadAnimation(string url) {
		// Cleared so IsLoaded is not the only sign that an animation is pending; it is set again
		// when the prefab arrives.
		this.m_Animator = null;
		
		AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry(url, (asset) =>	{
			if(this != null && this.gameObject != null) {
				// ロードに成功したら設定
				GameObject load = Instantiate(asset, Vector3.zero, Quaternion.identity) as GameObject;
				this.m_Animator = load.GetComponent<Animator>();
				// Without worldPositionStays false, the world position is kept, unlike the deco
				// prefabs.
				load.transform.SetParent(this.transform);
				
				this.m_IsLoaded = true;
				
				UIWidget[] widgetList = this.gameObject.GetComponentsInChildren<UIWidget>();
				for(int i = 0; i < widgetList.Length; i++) {
					// 縦横の大きい方を設定
					m_MainWidget.width  = Math.Max(m_MainWidget.width , widgetList[i].width );
					m_MainWidget.height = Math.Max(m_MainWidget.height, widgetList[i].height);
				}
            }
        });
    }

    private void LoadPrefab(string bundle_url)
    {
        AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry
        (
            bundle_url,
            (asset) =>
            {
				if(this != null && this.gameObject != null) {
					// ロードに成功したらPrefabを指定の位置に生成
					GameObject prefab = Instantiate(asset, Vector3.zero, Quaternion.identity) as GameObject;
					if (prefab != null)
					{
						prefab.transform.SetParent(this.transform, false);

						// Tracked so DestroyDecoObject can remove it on the next deco Load or on
						// Release.
						m_DecoList.Add(prefab);
					}
				}
            }
        );
    }

    private void DestroyDecoObject()
    {
        if (m_DecoList == null)
            return;

        for(int i = 0; i < m_DecoList.Count; ++i)
        {
            Destroy(m_DecoList[i]);
        }
        m_DecoList.Clear();
    }

    /// <summary>
    /// リリース
    /// </summary>
    public void Release()
    {
        // Clears the click, the texture and the deco prefabs; m_IsLoaded keeps its value.
        this.m_Click.m_Action = null;
        this.m_Texture.enabled  = false;
        this.m_Texture.mainTexture  = null;
        this.DestroyDecoObject();
    }

    // 読み込み完了したかどうか
    public bool IsLoaded()
    {
        return this.m_IsLoaded;
    }

    /// <summary>
    /// 表示情報の設定
    /// </summary>
    /// <param name="scale"></param>
    public virtual void View(float scale = 1.0f)
    {
        // 表示を有効化
        this.m_Texture.enabled = true;
        // サイズを設定
        float width = m_Texture.width * scale;
        // Starts from the texture's current size and truncates to int, so 301 wide at scale 0.5
        // gives 150. A second View compounds the scale.
        float height = m_Texture.height * scale;
        m_Texture.width = (int)width;
        m_Texture.height = (int)height;
        // 設置面のサイズも変更
        m_MainWidget.width = (int)width;
        // Replaces the size grown during load with exactly the scaled texture size.
        m_MainWidget.height = (int)height;
    }
    
    // 渡されたオブジェクトをScalePivot配下に追加する
    public void AddGameObject(GameObject add_obj)
    {
        // Null objects are ignored. Others go under m_ScalePivot with their local layout kept, so
        // they follow the pivot's scaling.
        if (add_obj == null)
            return;
        // 親をScale付きオブジェクトにする
        add_obj.transform.SetParent(this.m_ScalePivot, false);
    }
}

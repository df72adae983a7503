/*
 * Drives the gacha draw presentation by passing calls on to one GachaScene. That scene is created
 * from m_Prefab on the first Initilaize and reused after that. Initilaize resets the scene's look
 * to the defaults captured at creation, applies the friend look for some gacha types, and hands
 * over the rarity, camera and completion callback. Begin, NextGachaAnim and SetSkipDraw use the
 * scene without a null check, so they need Initilaize first. The other passing methods do nothing
 * before then, and GetListNo returns -1.
 */
using UnityEngine;

/// ガチャシーンを管理
public class GachaSceneManager : MonoBehaviour
{
    #region メンバー変数
    Camera m_MainCamera; //メインカメラ格納

    //シーンのPrefab
    [SerializeField]
    private GachaScene m_Prefab;

    private GachaScene m_GachaScene;

    //通常ガチャの見た目
    private Texture m_DefaultJewelImage;
    private GameObject m_DefaultEffWait;
    private GameObject m_DefaultEffPull;
    #endregion

	// フレンドガチャ演出
	public Texture friendImage;
	public GameObject friendEffWait;
	public GameObject friendEffPull;

    public enum GachaType {
        Non,//通常
        Friend,//フレンドガチャ
        Chance,//超チャンスガチャ
		Rare,//レアじゃないやつ
		Event,// イベントガチャ
    }

    #region メソッド
    //初期化処理
    private void Awake()
    {
        m_MainCamera = Camera.main;//メインカメラ格納
    }

    //rarityは引いたガチャラリティを入れる
    public void Initilaize(System.Action effectComplete = null, int rarity = 0,GachaType gacha_type = GachaType.Non)
    {
        if(m_GachaScene == null)
        {
            // This runs only on first use. The prefab's own texture and effect objects are saved
            // here so that each later call can restore them after a friend-style draw.
            m_GachaScene = Instantiate(m_Prefab) as GachaScene;
            m_DefaultJewelImage = m_GachaScene.jewelModel.renderer.material.mainTexture;
            m_DefaultEffWait = m_GachaScene.effectJewelWait;
            m_DefaultEffPull = m_GachaScene.effectJewelPull;
        }
        m_GachaScene.gameObject.SetActive(true);

        //★1～★3の範囲に収める
        if(rarity < 1)
        {
            // Rarity is clamped to 1..3, so 0 becomes 1 and 5 becomes 3.
            rarity = 1;
        }
        else if(rarity > 3)
        {
            rarity = 3;
        }
		// フレンドガチャ判定
		m_GachaScene.friendFlag = false;
		// Defaults are restored before the switch so that a look set by an earlier Friend or
		// Chance draw does not carry into a Non, Rare or Event draw.
		m_GachaScene.jewelModel.renderer.material.mainTexture = m_DefaultJewelImage;
		m_GachaScene.effectJewelWait = m_DefaultEffWait;
		m_GachaScene.effectJewelPull = m_DefaultEffPull;
		switch(gacha_type){
		case GachaType.Friend:
			m_GachaScene.jewelModel.renderer.material.mainTexture = friendImage;
			m_GachaScene.effectJewelWait = friendEffWait;
			m_GachaScene.effectJewelPull = friendEffPull;
			m_GachaScene.friendFlag = true;
			break;
		// Chance uses the same friend image, effects and flag as Friend.
		case GachaType.Chance:
			m_GachaScene.jewelModel.renderer.material.mainTexture = friendImage;
			m_GachaScene.effectJewelWait = friendEffWait;
			m_GachaScene.effectJewelPull = friendEffPull;
			m_GachaScene.friendFlag = true;
			break;
		}
        m_GachaScene.setRarity(rarity);
        m_GachaScene.setCamera(m_MainCamera);//カメラを指定対応してない由
        m_GachaScene.releaseGacha();
        // This is integer division, so a screen 1920 pixels high gives 640.
        m_GachaScene.movement = Screen.height / 3;
        m_GachaScene.effectComplete = effectComplete;
    }
    
    //ガチャ実行(JUICE)
    public void Begin()
    {
        m_GachaScene.playGacha();
    }

	// チュートリアルでガチャ実行
	public void SetTutorialWait(bool isActive)
	{
		if (m_GachaScene != null) {
			m_GachaScene.isTutorialWait = isActive;
		}
	}

	//戻るボタン対応
	public void ForceRelease()
	{
		if (m_GachaScene != null) {
			m_GachaScene.ForceRelease(true);
		}
	}

	//戻るボタン対応
	public void ForceReleaseOnly()
	{
		if (m_GachaScene != null) {
			m_GachaScene.ForceReleaseOnly();
		}
	}

	// アニメーション回避時、次のガチャ演出を実行
	public void NextGachaAnim()
	{
		m_GachaScene.NextGachaAnim();
	}

	// リストナンバー取得
	public int GetListNo()
	{
		if (m_GachaScene != null) {
			return m_GachaScene.GetListNo();
		}
		// -1 means no scene has been created yet.
		return -1;
	}

	// スキップボタン押下時に線虫画面へ移行させたい場合は必要な処理をここに入れる
	public void SetSkipDraw(System.Action SkipDraw = null)
	{
		m_GachaScene.OnSkipDraw = SkipDraw;
	}
    #endregion
}

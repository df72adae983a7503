/*
 * Keeps battle effects as inactive template objects and spawns clones of them onto a main panel or
 * a UI panel when asked. Awake sizes the tables. LoadSetting must then receive the two panels and
 * the UI camera before any spawn call, because it fills the templates from the battle root. These
 * are a fixed common set indexed by eParticleList, plus skill and bullet templates held as
 * parallel ID and object arrays with a fill count. Spawn methods find a template by a linear scan
 * of those IDs, so the first registration of a duplicate ID wins, and an unknown ID spawns
 * nothing.
 */
using Battle;
using UnityEngine;

public class EffectManager_Script : MonoBehaviour
{
    /// <summary>
    /// Indexes the common effect table. eEfcMax is the count, and LoadResourcesParticle reads
    /// exactly that many entries from the battle root's common effect array, so new entries go
    /// before it and in the same order as that array.
    /// </summary>
    public enum eParticleList
    {
        eEfcMagicCircle = 0,    // 魔方陣
        eEfcGattu,              // 合体

        eEfcButtonTap,          // ボタンのタップ
        eEfcGattuCard,          // 合体カード

        eEfcButtonMagic,        // ボタンでのスキル発動

        eEfcUnitHit,            // ユニットの攻撃(複数ユニットで共通利用)
        eEfcEnemyHit,           // 敵のダメージ
        eEfcUnitBurest,         // ユニットの死亡時
        eEfcUnitSummon,         // モンスター召喚

        eEfcItemKona,           // コナ煙幕アイテム

        eEfcBossDeath,          // ボスの死亡時
        eEfcArrowRed,           // 矢(赤)
        eEfcArrowBlue,          // 矢(青)
        eEfcArrowGreen,          // 矢(緑)
        eEfcArrowYellow,          // 矢(黄)
        eEfcArrowPurple,        // 矢(紫)

        eEfcMajicRed,           // 砲台スキル：炎
        eEfcMajicBlue,          // 砲台スキル：水
        eEfcMajicGreen,         // 砲台スキル：草
        eEfcMajicYellow,          // 砲台スキル：光
        eEfcMajicPurple,        // 砲台スキル：闇

        eEfcBossDeath1,          // ボスの死亡時(黄金の鍵)

        //------------
        eEfcMax,
    }

    // スキル最大数
    private const int SKILL_PARTICLE_MAX = 40;

    // 弾最大数
    private const int BULLET_PARTICLE_MAX = 40;

    /// <summary>
    /// Every template comes through its mBattleRoot, so it must be assigned before LoadSetting
    /// runs.
    /// </summary>
    public BattleManager_Script mBattleManager;                 // バトルマネージャー参照

    private GameObject mPanelMainObj;                           // メインパネルのオブジェクト
    private GameObject mPanelUIObj;                             // UIパネルのオブジェクト
    private Camera mUICamera;                                   // UIカメラ

    /// <summary>
    /// Scratch vector shared by both UI spawn methods; each call overwrites it, so it carries no
    /// meaning between calls.
    /// </summary>
    private Vector3 mUIPos;                                     // UIの表示座標

    /// <summary>
    /// Indexed by eParticleList and filled with inactive clones by LoadResourcesParticle.
    /// </summary>
    private GameObject[] mParticleObj;                          // 共通パーティクルオブジェクト

    private GameObject[] mSkillParticleObj;                     // スキルパーティクルオブジェクト
    private GameObject[] mBulletParticleObj;                    // 弾パーティクルオブジェクト

    private int[] mSkillParticleID;                             // スキルパーティクルオブジェクト管理ID
    /// <summary>
    /// Number of filled skill slots; lookups scan only indices below it, and the next registration
    /// writes at this index.
    /// </summary>
    private int mSkillParticleCount;
    private int[] mBulletParticleID;                            // 弾パーティクルオブジェクト管理ID
    /// <summary>
    /// Number of filled bullet slots, capped at BULLET_PARTICLE_MAX by
    /// LoadResourcesUnitBulletParticle.
    /// </summary>
    private int mBulletParticleCount;

    // 共通エフェクトのGameObjectを返却
    public GameObject GetParticle(int ID)
    {
        // The common template is inactive, so the returned clone stays inactive until the caller
        // places and activates it. ID must be a valid eParticleList index or the array access
        // throws.
        GameObject retObj = Instantiate(mParticleObj[ID], new Vector3(0, 0, 0), Quaternion.identity) as GameObject;

        return (retObj);
    }

    // 指定の弾エフェクトのGameObjectを返却
    public GameObject GeBullettParticle(int ID)
    {
        // Scans only the registered bullet templates and returns the first match; when the ID was
        // never registered it logs and returns null.
        for(int i=0; i<mBulletParticleCount; i++)
        {
            if(mBulletParticleID[i] == ID)
            {
                GameObject retObj = Instantiate(mBulletParticleObj[i], new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                return (retObj);
            }
        }

        Debug.Log("No Bullet Effect");

        return (null);
    }

    // 指定弾エフェクトの位置設定
    public void OneShotBulletParticle(int ID, float posX, float posY)
    {
        for(int i=0; i<mBulletParticleCount; i++)
        {
            if( mBulletParticleID[i] == ID)
            {
                GameObject createObj = Instantiate(mBulletParticleObj[i], new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                // Parenting first and then setting localPosition makes posX and posY coordinates
                // local to the main panel, with z fixed at 15.
                createObj.transform.parent = mPanelMainObj.transform;
                createObj.transform.localPosition = new Vector3( posX, posY, 15);
                // Scale is reset to 1 because assigning transform.parent keeps the world scale,
                // which would otherwise carry the panel's scaling into the effect.
                createObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                // Activation comes last so the effect starts only once it is in place.
                createObj.SetActive(true);
                return;
            }
        }

        Debug.Log("No Bullet Effect");
        return;
    }

    // 指定の共通エフェクトの位置設定
    public void OneShotParticle( int ID, float posX, float posY)
    {
        // Same placement as the bullet version, but indexed directly by eParticleList value with
        // no search.
        GameObject createObj = Instantiate(mParticleObj[ID], new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        createObj.transform.parent = mPanelMainObj.transform;
        createObj.transform.localPosition = new Vector3(posX, posY, 15);
        createObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        createObj.SetActive(true);
    }

    // 指定の共通エフェクトの位置設定
    public void OneShotParticle(int ID, Vector3 vPos )
    {
        // This overload takes a full local position, z included, instead of fixing z at 15.
        GameObject createObj = Instantiate(mParticleObj[ID], new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        createObj.transform.parent = mPanelMainObj.transform;
        createObj.transform.localPosition = vPos;
        createObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        createObj.SetActive(true);
    }

    // 指定のエフェクトをUIレイヤーに出す(マルチタップでのポジションはposX,posYでスクリーン指定)
    public void OneShotUIParticle( int ID, float posX, float posY, bool bTapPos = false)
    {
        // posX and posY are panel-local coordinates when bTapPos is false and screen pixels when
        // it is true.
        mUIPos.x = posX;
        mUIPos.y = posY;
        mUIPos.z = 0.0f;

        // パーティクルを生成して、アニメーション・パーティクルコンポーネントを使用して
        // アニメーションを再生する。パーティクル自体のTransformを操作して表示
        GameObject createObj = Instantiate(mParticleObj[ID], new Vector3(0, 0, 0), Quaternion.identity) as GameObject;

        // 親設定で UIルートを指定
        createObj.transform.parent = mPanelUIObj.transform;

        if(bTapPos == false)
        {
            // Both branches end with z at -10 in the UI panel's local space.
            mUIPos.z = -10.0f;
            createObj.transform.localPosition = mUIPos;
        }
        else
        {
            // マルチタップの表示処理だけ、表示がずれてしまうため表示変換を行う
            mUIPos = mPanelUIObj.transform.InverseTransformPoint(mUICamera.ScreenToWorldPoint(mUIPos));
            mUIPos.z = -10.0f;
            createObj.transform.localPosition = mUIPos;
        }

        // スケールは初期化して表示する。
        createObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        createObj.SetActive(true);
    }

    //----------------------------------------
    // スキルの個別パーティクルを返却
    //----------------------------------------
    public GameObject GetSkillParticle( int nID )
    {
        // Returns an inactive clone of the first skill template matching nID, or null with no log
        // when none is registered.
        for (int i = 0; i < mSkillParticleCount; i++)
        {
            if (mSkillParticleID[i] == nID)
            {
                GameObject retObj = Instantiate(mSkillParticleObj[i], new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                retObj.SetActive(false);
                return (retObj);
            }
        }

        return (null);
    }


    //----------------------------------------
    // 指定のスキルパーティクルの表示
    //----------------------------------------
    public void OneShotSkillParticle( int nID, float fPosX, float fPosY)
    {
        // Stops at the first matching slot, so an ID registered twice spawns only the earlier
        // template; an unknown ID does nothing.
        for (int i = 0; i < mSkillParticleCount; i++)
        {
            if (mSkillParticleID[i] == nID)
            {
                GameObject createObj = Instantiate(mSkillParticleObj[i], new Vector3(0, 0, 0), Quaternion.identity) as GameObject;

                createObj.transform.parent = mPanelMainObj.transform;
                createObj.transform.localPosition = new Vector3(fPosX, fPosY, 15);
                createObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                createObj.SetActive(true);

                break;
            }
        }
    }

    /// <summary>
    /// Same lookup as the overload above, but with a caller-supplied local position that includes
    /// z.
    /// </summary>
    public void OneShotSkillParticle(int nID, Vector3 vPos)
    {
        for (int i = 0; i < mSkillParticleCount; i++)
        {
            if (mSkillParticleID[i] == nID)
            {
                GameObject createObj = Instantiate(mSkillParticleObj[i], new Vector3(0, 0, 0), Quaternion.identity) as GameObject;

                createObj.transform.parent = mPanelMainObj.transform;
                createObj.transform.localPosition = vPos;
                createObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                createObj.SetActive(true);

                break;
            }
        }
    }

    // スキルパーティクルをUIレイヤーに出す(マルチタップでのポジションはposX,posYでスクリーン指定)
    public void OneShotUISkillParticle(int nID, float fPosX, float fPosY, bool bTapPos = false)
    {
        mUIPos.x = fPosX;
        mUIPos.y = fPosY;
        mUIPos.z = 0.0f;

        // mUIPos is filled before the search, so it is overwritten even when nID is not found.
        for (int i = 0; i < mSkillParticleCount; i++)
        {
            if (mSkillParticleID[i] == nID)
            {
                GameObject createObj = Instantiate(mSkillParticleObj[i], new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                createObj.transform.parent = mPanelUIObj.transform;

                if (bTapPos == false)
                {
                    mUIPos.z = -10.0f;
                    createObj.transform.localPosition = mUIPos;
                }
                else
                {
                    // マルチタップの表示処理だけ、表示がずれてしまうため表示変換を行う
                    mUIPos = mPanelUIObj.transform.InverseTransformPoint(mUICamera.ScreenToWorldPoint(mUIPos));
                    mUIPos.z = -10.0f;
                    createObj.transform.localPosition = mUIPos;
                }

                // スケールは初期化して表示する。
                createObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                createObj.SetActive(true);
                break;
            }
        }
    }
    //----------------------------------------
    // 初期化
    //----------------------------------------
    // 起動時
    void Awake()
    {
        // Awake only allocates; the templates arrive later through LoadSetting.
        mUIPos = new Vector3();

        mParticleObj = new GameObject[(int)eParticleList.eEfcMax];

        mSkillParticleObj = new GameObject[SKILL_PARTICLE_MAX];     // スキルパーティクル用の描画があるならその数でreserveする
        mSkillParticleID = new int[SKILL_PARTICLE_MAX];
        mSkillParticleCount = 0;

        mBulletParticleObj = new GameObject[BULLET_PARTICLE_MAX];   // 弾用の描画がないのならばここでreserve数を抑えてよい
        mBulletParticleID = new int[BULLET_PARTICLE_MAX];
        mBulletParticleCount = 0;

        // エフェクトIDの初期化
        for (int i = 0; i < SKILL_PARTICLE_MAX; i++ )
        {
            // Empty slots hold -1; lookups stop at the fill count, so these values are never
            // compared.
            mSkillParticleID[i] = -1;
        }

        for (int i = 0; i < BULLET_PARTICLE_MAX; i++)
        {
            mBulletParticleID[i] = -1;
        }
    }

    //---------------------------
    // エフェクトテーブルの読み込み
    //---------------------------
    // エフェクトに必要な、各パネルのオブジェクトとカメラを受け取る
    public void LoadSetting( GameObject cMain, GameObject cUI, Camera cUiCamera)
    {
        // Every spawn method dereferences these panels, and the UI tap path also uses the camera,
        // so they must be set before any effect is shown.
        mPanelMainObj = cMain;  // バトル共通用パネル
        mPanelUIObj = cUI;      // エフェクト表示用パネル(エフェクトが一通り表示が終わったら解除する)
        mUICamera = cUiCamera;

        // Templates are built only after the panels and camera are stored.
        LoadResourcesParticle();
    }

    // リソースからエフェクトを読み込み
    private void LoadResourcesParticle()
    {
        // 共通エフェクト
        for (int i = 0; i < (int)eParticleList.eEfcMax; i++)
        {
            // Each common effect is cloned and deactivated, so spawn calls clone an inactive copy
            // that they position before activating.
            mParticleObj[i] = Instantiate(mBattleManager.mBattleRoot.mCommonEffectObj[i]) as GameObject;
            mParticleObj[i].SetActive(false);
        }

        // スキルのエフェクト
        for( int i=0; i<mBattleManager.mBattleRoot.mPlayerSkillParam.Length;i++)
        {

            // スキルエフェクトはメイン用とサブ用(スキルの種類が変わったエフェクト用)を使い分け
            if( mBattleManager.mBattleRoot.mPlayerSkillParam[i].paramEffectID != -1 )
            {
                LoadResourcesSkillParticle(mBattleManager.mBattleRoot.mPlayerSkillParam[i].paramEffectID, mBattleManager.mBattleRoot.mSkillEffectObj[i]);
            }

            // スキルエフェクトはメイン用とサブ用(スキルの種類が変わったエフェクト用)を使い分け
            if (mBattleManager.mBattleRoot.mPlayerSkillParam[i].paramEffectSubID != -1)
            {
                LoadResourcesSkillParticle(mBattleManager.mBattleRoot.mPlayerSkillParam[i].paramEffectSubID, mBattleManager.mBattleRoot.mSkillSubEffectObj[i]);
            }
            
            // ユニット限定のスキルエフェクトはメイン用とサブ用(スキルの種類が変わったエフェクト用)を使い分け
            if (mBattleManager.mBattleRoot.mPlayerSkillParam[i].paramEffectUnitID != -1)
            {
                LoadResourcesUnitSkillParticle(mBattleManager.mBattleRoot.mPlayerSkillParam[i].paramEffectUnitID, mBattleManager.mBattleRoot.mSkillUnitEffectObj[i]);
            }

            if (mBattleManager.mBattleRoot.mPlayerSkillParam[i].paramEffectUnitSubID != -1)
            {
                LoadResourcesUnitSkillParticle(mBattleManager.mBattleRoot.mPlayerSkillParam[i].paramEffectUnitSubID, mBattleManager.mBattleRoot.mSkillSubUnitEffectObj[i]);
            }
        }

        // ユニットの弾エフェクト
        for( int i=0; i<mBattleManager.mBattleRoot.mLoadBulletCountMax; i++)
        {
            // LoadResourcesUnitBulletParticle logs and drops any bullet beyond
            // BULLET_PARTICLE_MAX.
            LoadResourcesUnitBulletParticle( mBattleManager.mBattleRoot.mLoadBulletList[i], mBattleManager.mBattleRoot.mBulletObj[i]);
        }

        // レイドのスキルエフェクト
        if( mBattleManager.mBattleRoot.mLoadRaidEffectCountMax > 0 )
        {
            // Raid effects go into the same skill table, so their IDs share one lookup space with
            // the player skill effects.
            for (int i = 0; i < mBattleManager.mBattleRoot.mLoadRaidEffectCountMax; i++)
            {
                LoadResourcesSkillParticle( mBattleManager.mBattleRoot.mLoadRaidEffectList[i], mBattleManager.mBattleRoot.mRaidEffectObj[i]);
            }
        }
    }

    /// <summary>
    /// 個別のリソース読み込み
    /// 基本はOneShotParticle関数の処理で生成時にオートデストラクト
    /// スキル系もパーティクル切り替え制御無く、クールダウンで制御されるスキルなら再利用出来るので、できれば処理負荷軽減に使われているユニークスキルをここに移行させたい
    /// </summary>
    // スキルのエフェクトを読み込み(スキル毎でデータが変わるため)
    public void LoadResourcesSkillParticle( int nID, GameObject cObj)
    {
        // Stores the given object itself, not a clone, as the template, at the slot given by the
        // current fill count.
        mSkillParticleID[mSkillParticleCount] = nID;
        mSkillParticleObj[mSkillParticleCount] = cObj;

        mSkillParticleCount++;
    }

    // ユニットスキルのエフェクトを読み込み
    // OneShotParticleで使い回しすると表示が崩れてしまう(コンポーネント依存)もののため、
    // ジェネレートして、アニメーション・パーティクルコンポーネントによる、オートデストラクタ関数を追加する
    // 倉庫描画では定型で使う必要がない、生成したら自壊していくものらしいので、事前にひっぱっておいて貼る
    public void LoadResourcesUnitSkillParticle(int nID, GameObject cObj)
    {
        mSkillParticleID[mSkillParticleCount] = nID;
        // Unlike the plain skill path, the source is cloned, so the auto-destruct component added
        // below lands on a private template and is copied onto every spawn.
        mSkillParticleObj[mSkillParticleCount] = Instantiate(cObj) as GameObject;

        // スキルパーティクルの実体が Animatorと Particleのいずれかで
        Animator pAnimator = mSkillParticleObj[mSkillParticleCount].GetComponent<Animator>();

        // An Animator takes precedence; only objects without one get the particle-system
        // destructor, and objects with neither get no destructor.
        if (pAnimator)
        {
            // Animatorを読み込みアニメーション再生終了時に自壊
            AutoDestructMecanim pAdm = mSkillParticleObj[mSkillParticleCount].AddComponent<AutoDestructMecanim>();
            // Tells the destructor which Animator to watch.
            pAdm.Anim = pAnimator;
        }
        else if (mSkillParticleObj[mSkillParticleCount].particleSystem)
        {
            // particle.IsAlive() で検知して自壊するスクリプト
            AutoDestructParticleSystem pAds = mSkillParticleObj[mSkillParticleCount].AddComponent<AutoDestructParticleSystem>();
        }

        // Deactivated so the template itself never plays; spawns clone it inactive and activate
        // the clone after placement.
        mSkillParticleObj[mSkillParticleCount].SetActive(false);
        mSkillParticleCount++;
    }

    // ユニットの弾エフェクトを読み込みセットアップ
    // 定型じゃないオブジェクトは読み込みしちゃって、ボックスにしまっておかないといけないらしい
    public void LoadResourcesUnitBulletParticle(int nID, GameObject cObj)
    {
        // Guards the fixed table: once 40 bullet templates exist, later ones are logged and
        // ignored, and their IDs will not be found by the lookups.
        if (mBulletParticleCount < BULLET_PARTICLE_MAX)
        {
            mBulletParticleID[mBulletParticleCount] = nID;
            mBulletParticleObj[mBulletParticleCount] = Instantiate(cObj) as GameObject;
            mBulletParticleObj[mBulletParticleCount].SetActive(false);
            mBulletParticleCount++;
        }
        else
        {
            Debug.Log("Over Bullet Effect");
        }
    }

}

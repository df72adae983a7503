using Battle;
using UnityEngine;

//回転アルファ背景
public class AlphaEffectMap : MonoBehaviour
{
	/// <summary>
	/// 背景のサイズ
	/// </summary>
	const float BG_HEIGHT_SIZE = 256.0f;
	/// <summary>
	/// 背景開始座標
	/// </summary>
	const float BG_POS_START = 160.0f;
	/// <summary>
	/// 背景座標ずらし量
	/// </summary>
	const int BG_POS_RANGE_VAL = 160;
	/// <summary>
	/// 背景最大数
	/// </summary>
	const int BG_MAX = 3;

	//管理系
	/// <summary>
	/// バトルマネージャー
	/// </summary>
	private BattleManager_Script mBattleManager;
	/// <summary>
	/// バトルのメイン階層
	/// </summary>
	private Transform mPanelMain;
	
	//背景系
	/// <summary>
	/// 背景
	/// </summary>
	private GameObject[] mAlphaBg;
	/// <summary>
	/// スプライトレンダー
	/// </summary>
	private SpriteRenderer[] mSpRenderer;
	/// <summary>
	/// 背景部分スプライト2枚
	/// </summary>
	private Sprite[] mAlphaSprite;
	/// <summary>
	/// アルファ値の色
	/// </summary>
	private Color[] mColor;
	/// <summary>
	/// 座標
	/// </summary>
	private Vector3[] mAlphaBgPos;
	/// <summary>
	/// 縦スクロールスピード
	/// </summary>
	private float mScrollSpeed;
	/// <summary>
	/// 横スクロールスピード
	/// </summary>
	private float mSideSpeed;
	/// <summary>
	/// 消えるまでのカウント
	/// </summary>
	private int[] mAlphaCount;
	/// <summary>
	/// アルファの描画カウント
	/// </summary>
	private int[] mAlphaWaitCount;
	/// <summary>
	/// アルファの最大描画カウント
	/// </summary>
	private int mAlphaMaxCount;
	/// <summary>
	/// アルファMAXカウント/2
	/// </summary>
	private int mAlphaHalfCount;
	/// <summary>
	/// アルファ値のMAX幅
	/// </summary>
	private int mAlphaWait;
	/// <summary>
	/// Before星ID
	/// </summary>
	private int mBgID;
	/// <summary>
	/// アルファBG最大数
	/// </summary>
	private int mAlphaBgMax;
	
	/// <summary>
	/// 背景のIDをセットする
	/// </summary>
	/// <param name='ID'>
	/// ID
	/// </param>
	public void SetBGID( int ID ){
		mBgID = ID;
	}
	
	/// <summary>
	/// 背景のIDを取得する
	/// </summary>
	public int GetBGID(){
		return mBgID;
	}
	
	public void SetAlphaBGMax( int max ){
		mAlphaBgMax = max;
	}
	/// <summary>
	/// 背景の最大数
	/// </summary>
	/// <returns>
	/// The alpha BGM ax.
	/// </returns>
	public int GetAlphaBGMax(){
		return mAlphaBgMax;
	}
	
	/// <summary>
	/// スクロールスピードをセットします。
	/// </summary>
	/// <param name='speed'>
	/// スピード.
	/// </param>
	public void SetScrollSpeed( float speed ){
		mScrollSpeed = speed;
	}
	/// <summary>
	/// スクロールスピードの取得
	/// </summary>
	/// <returns>
	/// The scroll speed.
	/// </returns>
	public float GetScrollSpeed(){
		return mScrollSpeed;
	}
	
	/// <summary>
	/// 横スクロールスピード
	/// </summary>
	/// <param name='speed'>
	/// 横スピード.
	/// </param>
	public void SetSideSpeed( float speed ){
		mSideSpeed = speed;
	}
	/// <summary>
	/// 横スクロールスピードの取得
	/// </summary>
	/// <returns>
	/// The side speed.
	/// </returns>
	public float GetSideSpeed(){
		return mSideSpeed;
	}
	
	/// <summary>
	/// アルファ値の０になるまでのカウント
	/// </summary>
	/// <param name='count'>
	/// Count.
	/// </param>
	public void SetAlphaMaxCount( int count ){
		mAlphaMaxCount = count;
		mAlphaHalfCount = mAlphaMaxCount / 2;
	}
	
	/// <summary>
	/// Gets the alpha max count.
	/// </summary>
	/// <returns>
	/// The alpha max count.
	/// </returns>
	public float GetAlphaMaxCount(){
		return mAlphaMaxCount;
	}
	
	/// <summary>
	/// アルファの値待ち
	/// </summary>
	/// <param name='wait'>
	/// Wait.
	/// </param>
	public void SetAlphaWait( int wait ){
		mAlphaWait = wait;
	}
	/// <summary>
	///  アルファ値の待ちを取得
	/// </summary>
	/// <returns>
	/// The alpha wait.
	/// </returns>
	public float GetAlphaWait(){
		return mAlphaWait;
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	void Start () {
		mBattleManager = GameObject.Find("BattleManager").transform.GetComponent<BattleManager_Script>();
		mPanelMain  = mBattleManager.GetPanelMainTransform();
		
		// Pool size is BG_MAX while the sprite array is sized by mAlphaBgMax, so SetAlphaBGMax
		// must be called before Start runs or no sprites are loaded.
		mAlphaBg = new GameObject[BG_MAX];
		mSpRenderer = new SpriteRenderer[BG_MAX];
		mColor = new Color[BG_MAX];
		mAlphaBgPos = new Vector3[BG_MAX];
		mAlphaCount = new int[BG_MAX];
		mAlphaWaitCount = new int[BG_MAX];
		mAlphaSprite = new Sprite[mAlphaBgMax];
		
		GameObject bgAlpha = Resources.Load("OnRom/BattleData/Bg/BattleBg" + mBgID +"/BattleBg" + mBgID + "b") as GameObject;
		Sprite[] alpha_sprite = Resources.LoadAll<Sprite>("OnRom/BattleData/Bg/BattleBg" + mBgID +"/Texture/tx_BattleBg"+mBgID+"b");
		
		// Sprites are matched by name suffix "_Alpha_0" up to mAlphaBgMax-1; a missing name leaves
		// a null slot that may later be picked at random.
		for( int i = 0; i < mAlphaBgMax; i++ ){
			mAlphaSprite[i] = System.Array.Find(alpha_sprite, (Sprite sprite) => sprite.name.Equals("tx_BattleBg"+mBgID+"b_Alpha_"+i));
		}
		
		//初期化
		for( int b = 0; b < BG_MAX; b++ ){
			// Every layer starts at the full count, so all three begin fully transparent and fade
			// in together on the first cycle.
			mAlphaCount[b] = mAlphaMaxCount;
			mAlphaWaitCount[b] = 0;
			mColor[b] = Color.white;
			mColor[b].a = 0.0f;
			mAlphaBg[b] = Instantiate( bgAlpha ) as GameObject;
			mSpRenderer[b] = mAlphaBg[b].GetComponent<SpriteRenderer>();
			mSpRenderer[b].sprite = mAlphaSprite[mBattleManager.GetRandom(0,mAlphaBgMax)];
			mAlphaBg[b].transform.parent = mPanelMain;
			mAlphaBgPos[b].x = 0;
			mAlphaBgPos[b].y = BG_POS_START;
			// Layers are stacked BG_POS_RANGE_VAL apart downward, e.g. y = 160, 0, -160 before the
			// panel offset.
			mAlphaBgPos[b].y -= BG_POS_RANGE_VAL*b;
			// Subtracting the panel's own y keeps the layers fixed on screen however the main
			// panel has been shifted.
			mAlphaBgPos[b].y -= mPanelMain.transform.localPosition.y;
			mAlphaBgPos[b].z = 5.0f;
			mAlphaBg[b].transform.localPosition = mAlphaBgPos[b];
		}
	}
	
	void Update () {
		CalcAplhaPos();
	}
	
	/// <summary>
	/// 背景の移動計算
	/// </summary>
	private void CalcAplhaPos(){
		for( int i = 0; i < BG_MAX; i++ ){
			// One count per frame; when it reaches zero the layer is reset with a new random
			// sprite and position.
			mAlphaCount[i]--;
			
			//座標位置の初期化
			if( mAlphaCount[i] <= 0 ){
				mColor[i] = Color.white;
				mAlphaCount[i] = mAlphaMaxCount;
				mSpRenderer[i].sprite = mAlphaSprite[mBattleManager.GetRandom(0,mAlphaBgMax)];
				mAlphaWaitCount[i] = 0;
				mAlphaBgPos[i].x = 0;
				mAlphaBgPos[i].y = BG_POS_START;
				mAlphaBgPos[i].y -= BG_POS_RANGE_VAL*i;
				mAlphaBgPos[i].y -= mPanelMain.transform.localPosition.y;
				// On respawn a random offset is added on top of the stacked position so the layers
				// do not repeat the same spot.
				mAlphaBgPos[i].y -= mBattleManager.GetRandom(-160,BG_POS_RANGE_VAL);
			}else{
				mAlphaBgPos[i].x += mSideSpeed;
				mAlphaBgPos[i].y += mScrollSpeed;
			}
			mAlphaBg[i].transform.localPosition = mAlphaBgPos[i];
				
			//フェード計算
			float alpha = 0;
			// Upper half of the count fades in: alpha = 1 - (count - half) / half, e.g. max 100,
			// count 75 gives 0.5.
			if( mAlphaCount[i] > mAlphaHalfCount ){
				int hlf_count = mAlphaCount[i] - mAlphaHalfCount;
				float val = (float)hlf_count;
				float del = ( float )mAlphaHalfCount;
				alpha = 1.0f - val / del;
				mColor[i].a = alpha;
				mAlphaWaitCount[i] = 0;
			}else{
				//止める位置まで来たら待ちカウントを参照
				if( mAlphaWaitCount[i] < mAlphaWait ){
					mAlphaWaitCount[i]++;
					mAlphaCount[i] = mAlphaHalfCount;
				}else{
					// Lower half fades out linearly, count / half, reaching 0 as the count hits
					// zero and triggers the reset.
					alpha = (float)mAlphaCount[i] / (float)mAlphaHalfCount;
					mColor[i].a = alpha;
				}
			}
			mSpRenderer[i].color = mColor[i];
		}
	}
}

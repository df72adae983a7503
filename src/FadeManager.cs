using UnityEngine;

/// <summary>
/// フェード管理クラス
/// </summary>
public class FadeManager : MonoBehaviour
{
	#region フィールド
	/// <summary>
	/// フェードスプライト
  	/// </summary>
	[SerializeField]
	private UI2DSprite	MyFadeSprite = null;
	/// <summary>
	/// インスタンス
  	/// </summary>
	private static FadeManager MyInstance = null;
	/// <summary>
	/// フェードの状態
  	/// </summary>
	private State MyState = State.NONE;
	/// <summary>
	/// フェードにかかる時間
  	/// </summary>
	private float MyFadeSecond;
	/// <summary>
	/// フェード用アルファトゥイーン
  	/// </summary>
	private TweenAlpha	MyTweenAlpha = null;
	#endregion

	#region プロパティ
	/// <summary>
	/// 実装インスタンス
	/// </summary>
	public static FadeManager Instance {
		get { return MyInstance; }
	}
	/// <summary>
	/// フェードの状態
	/// </summary>
	public State hasState {
		get { return MyState; }
	}
	/// <summary>
	/// 描画深度
	/// </summary>
	public int hasDepth {
		get { return MyFadeSprite.depth; }
		set { MyFadeSprite.depth = value; }
	}
	/// <summary>
	/// 終了判定
	/// </summary>
	public bool isEnd {
		// True when no tween has started yet; the tween disables itself when it finishes.
		get {
			if (MyTweenAlpha == null)
				return true;
			return !MyTweenAlpha.enabled;
		}
	}
	/// <summary>
	/// フェード中判定
	/// </summary>
	public bool isFade {
		get {
			if (MyTweenAlpha == null)
				return false;
			return MyTweenAlpha.enabled;
		}
	}
	/// <summary>
	/// 表示中判定
	/// </summary>
	public bool isActive {
		get {
			// True even while a wait or finished fade-out leaves the sprite opaque.
			return MyFadeSprite.color.a > 0f;
		}
	}
	#endregion

	#region メソッド
	/// <summary>
	/// フェード色
	/// </summary>
	public enum FadeColor {
		BLACK = 0,
		WHITE,
    }
	/// <summary>
	/// 色を設定
	/// </summary>
	public void Set(FadeColor color)
	{
		switch (color)
		{
		// Alpha starts at 0; only the colour channels are kept by later fades.
		case FadeColor.BLACK: MyFadeSprite.color = new Color (0f, 0f, 0f, 0f); break;
		case FadeColor.WHITE: MyFadeSprite.color = new Color (255f, 255f, 255f, 0f); break;
		}
	}
	/// <summary>
	/// 状態
	/// </summary>
	public enum State {
		NONE	= 0,
		IN,
		OUT,
		WAIT,
	}
	/// <summary>
	/// 待機
	/// </summary>
	public void Wait(bool flg = true)
	{
		// Passing false hides the overlay at once and resets the state.
		if (flg == true) {
			_Wait();
		}
		else {
			End();
		}
	}
	/// <summary>
	/// フェードイン
	/// </summary>
	public void FadeIn(float sec=0.4f)
	{
		_FadeIn(sec);
	}
	/// <summary>
	/// フェードアウト
	/// </summary>
	public void FadeOut(float sec=0.4f)
	{
		_FadeOut(sec);
	}

	/// <summary>
	/// 初回処理
	/// </summary>
	private void Init()
	{
		// Made 1.2 times the screen size so the edges stay covered.
		MyFadeSprite.width = (int) (dataContainer.ScreenWidth * 1.2f);
		MyFadeSprite.height = (int) (dataContainer.ScreenHeight * 1.2f);
		gameObject.SetActive(true);
	}

	/// <summary>
	/// 終了
	/// </summary>
	private void End()
	{
		MyState = State.NONE;
		gameObject.SetActive(false);
	}
	/// <summary>
	/// フェード
	/// </summary>
	private void _Fade(float alpha)
	{
		// Keeps the colour chosen by Set and changes only the alpha.
		MyFadeSprite.color = new Color(MyFadeSprite.color.r, MyFadeSprite.color.g, MyFadeSprite.color.b, alpha);
	}
	/// <summary>
	/// 待機
	/// </summary>
	private void _Wait()
	{
		Init();
		_Fade(1f);

		// Removes any running tween so it cannot overwrite the opaque wait screen.
		TweenAlpha tweenAlpha = MyFadeSprite.gameObject.GetComponent<TweenAlpha>();
		if (tweenAlpha != null)
			Destroy(tweenAlpha);
		
		MyState = State.WAIT;
	}
	/// <summary>
	/// フェードイン
	/// </summary>
	private void _FadeIn(float sec)
	{
		Init();
		_Fade(1f);
		// Runs from opaque to clear; Update hides the object when it ends.
		MyTweenAlpha = TweenAlpha.Begin(MyFadeSprite.gameObject, sec, 0);
		MyState = State.IN;
	}
	/// <summary>
	/// フェードアウト
	/// </summary>
	private void _FadeOut(float sec)
	{
		Init();
		_Fade(0f);
		// Runs from clear to opaque and stays active afterwards, covering the screen until
		// Wait(false) or another fade.
		MyTweenAlpha = TweenAlpha.Begin(MyFadeSprite.gameObject, sec, 1f);
		MyState = State.OUT;
	}
	#endregion

	#region Unity標準関数
	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		if (MyInstance != null)
		{
			Destroy(gameObject);
			return;
		}
		MyInstance = this;
		// Hidden until the first fade call.
		End();
	}
	/// <summary>
	/// 毎フレーム更新
	/// </summary>
	void Update()
	{
		// Only a fade-in ends on its own; a fade-out and a wait remain shown.
		if (MyState == State.IN && isEnd)
			End();
	}
	/// <summary>
	/// 破棄
	/// </summary>
	void OnDestroy()
	{
		if (MyInstance == this)
			MyInstance = null;
	}
	#endregion
}

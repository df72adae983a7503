using UnityEngine;

/// <summary>
/// エールエフェクト表示ウィンドウ
/// </summary>
public class CheerEffectWindow : PopupBase
{
	/// <summary>
	/// エールエフェクト開始処理
	/// </summary>
	public static void Open()
	{
		load<CheerEffectWindow>("Prefabs/Frontmost/CheerEffectWindow")._Open();
	}

	/// <summary>
	/// アニメーションを開始
	/// </summary>
	private void _Open()
	{
		// An invisible fence under this window catches touches while the animation plays.
		PopupFence.create().setParent(transform).setAlpha(0);
		gameObject.SetActive(true);
		m_CheerAnim.Play(0);
	}

	/// <summary>
	/// ウィンドウの初期化。破棄されないからウィンドウ？
	/// </summary>
	void Awake()
	{
		// Starts hidden; _Open activates it once the fence is in place.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// アニメーションが終了したら自動的に閉じる
	/// </summary>
	void Update()
	{
		// normalizedTime reaches 1 at the end of the first loop of the current state, so the
		// window closes after one play.
		if(m_CheerAnim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
		{
			this.close();
		}
	}

	/// <summary>
	/// アニメーター
	/// </summary>
	[SerializeField]
	private Animator m_CheerAnim;

	/// <summary>
	/// クリック動作
	/// </summary>
	[SerializeField]
	private OnClickCallAction m_Click;
}

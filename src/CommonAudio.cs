using UnityEngine;

/// <summary>
/// Static front over one AudioManager; every static call goes through the single registered
/// instance, so it must be awake before any caller uses it.
/// </summary>
public class CommonAudio : MonoBehaviour
{
	/// <summary>
	/// 実装インスタンス
	/// </summary>
	private static CommonAudio _implemented = null;
	
	/// <summary>
	/// 汎用管理クラス
	/// </summary>
	[SerializeField]
	AudioManager classAudio = null;
	
	/// <summary>
	/// 汎用管理クラス
	/// </summary>
	public static AudioManager Manager { get { return _implemented.classAudio; } }

    /// <summary>
	/// BGM番号
	/// </summary>
	public enum BGM {
		/// <summary>
		/// Values are cast to int and passed to AudioManager as indices, so order and numbering
		/// must match its clip list.
		/// </summary>
		OPENING=0,
		COMMON_THEME,
		GUILD_THEME,
		GACHA_THEME,
		SAMPLE
	}

    /// <summary>
	/// SE番号
	/// </summary>
	public enum SE {
		/// <summary>
		/// Cast to int for PlaySe, so each value must keep its position in the AudioManager's SE
		/// list.
		/// </summary>
		NOMAL_TAP = 0,
		MAIN_MENU_TAP,
		CANCEL,
		VAL_COUNTUP_ONCE,
		VAL_COUNTUP_LOOP,
		LOGIN_BONUS,
		UNIT_LVUP,
		UNIT_EVOLUTION,
		UNIT_AROUSAL,
		GACHA_PULL,
		GACHA_THROW,
		GACHA_DROP,
		GACHA_CIRCLE
	}

    /// <summary>
	/// VOICE番号
	/// </summary>
	public enum VOICE {
		/// <summary>
		/// Cast to int for PlayVoice; inserting a value shifts every later index.
		/// </summary>
		_TITLE = 0,
		LOADING1,
		LOADING2,
		LOADING3,
		
		TAP1,
		TAP2,
		TAP3,

		LOGIN_BONUS,

		QUEST_WIN,
		QUEST_LOSE,
		TITLE_CALL
	}

	

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		// Keeps the first instance; a later one removes only this component.
		if (_implemented != null)
		{
			Destroy(this);
			return;
		}
		_implemented = this;
	}

	/// <summary>
	/// 初回処理
	/// </summary>
	void Start()
	{
		// 初期値のセット
		SetBGMVoluem(MyPageData.m_BGMVolume);
		// Volumes are applied in Start so that MyPageData is read after every Awake has run.
		SetSeVolume(MyPageData.m_SEVolume);
		SetVoiceVolume(MyPageData.m_VoiceVolume);
	}
	
	/// <summary>
	/// 破棄 
	/// </summary>
	void OnDestroy()
	{
		// Clears the static when this is the registered instance, so static calls after this throw until another instance registers.
		if (_implemented == this)
		{
			_implemented = null;
		}
	}

	// 以下static

	/// <summary>
	/// BGMの再生
	/// </summary>
	public static void PlayBGM(BGM no, bool loop=true)
	{
		// Needs a live instance; this throws if none has registered.
		_implemented._PlayBGM(no, loop);
	}
	/// <summary>
	/// BGMの再生
	/// </summary>
	public void _PlayBGM(BGM no, bool loop)
	{
		// Looping is set after PlayBgm, so the loop flag is applied to the track that has just
		// started.
		classAudio.PlayBgm((int) no);
		classAudio.SetLoopBgm(loop);
	}
	
	/// <summary>
	/// BGMの停止
	/// </summary>
	public static void StopBGM()
	{
		_implemented._StopBGM();
	}
	/// <summary>
	/// BGMの停止
	/// </summary>
	public void _StopBGM()
	{
		classAudio.StopBgm();
	}

	/// <summary>
	/// BGMの停止
	/// </summary>
	public static void StopFadeBGM()
	{
		_implemented._StopFadeBgm();
	}
	/// <summary>
	/// BGMの停止
	/// </summary>
	public void _StopFadeBgm()
	{
		classAudio.StopFadeBgm();
	}
	/// <summary>
	/// BGMの停止判定
	/// </summary>
	public static bool IsFadeBGM()
	{
		return _implemented._IsFadeBGM();
	}
	/// <summary>
	/// BGMの停止判定
	/// </summary>
	public bool _IsFadeBGM()
	{
		return classAudio.IsFadeBgm();
	}

	/// <summary>
	/// BGM音量の取得
	/// </summary>
	public static float GetBGMVoluem()
	{
		return _implemented._GetBgmVoluem(); 
	}
	/// <summary>
	/// BGM音量の取得
	/// </summary>
	public float _GetBgmVoluem()
	{
		return classAudio.GetBgmVolume();
	}

	/// <summary>
	/// BGM音量の変更
	/// </summary>
	public static void SetBGMVoluem(float volume)
	{
		_implemented._SetBgmVoluem(volume); 
	}
	/// <summary>
	/// BGM音量の変更
	/// </summary>
	public void _SetBgmVoluem(float volume)
	{
		classAudio.SetBgmVolume(volume);
	}

	/// <summary>
	/// BGMソースの追加
	/// </summary>
	public static int AddBGM(AudioClip clip)
	{
		return _implemented._AddBGM(clip);
	}
	/// <summary>
	/// BGMソースの追加
	/// </summary>
	public int _AddBGM(AudioClip clip)
	{
		// The returned ID is the handle that DelBGM takes.
		return classAudio.AddBGM(clip);
	}

	/// <summary>
	/// BGMソースの削除
	/// </summary>
	public static bool DelBGM(int nID)
	{
		return _implemented._DelBGM(nID);
	}
	/// <summary>
	/// BGMソースの削除
	/// </summary>
	public bool _DelBGM(int nID)
	{
		return classAudio.DelBGM(nID);
	}

	/// <summary>
	/// SEの再生
	/// </summary>
	public static int PlaySE(SE no)
	{
		return _implemented._PlaySE(no);
	}
	/// <summary>
	/// SEの再生
	/// </summary>
	public int _PlaySE(SE no)
	{
		// The returned ID is the handle that StopSE takes, not the SE enum value.
		return classAudio.PlaySe((int)no);
	}

	/// <summary>
	/// SEの停止
	/// </summary>
	public static void StopSE(int no)
	{
		_implemented._StopSE(no);
	}
	/// <summary>
	/// SEの停止
	/// </summary>
	public void _StopSE(int no)
	{
		classAudio.StopSe(no);
	}

	/// <summary>SEの音量を取得</summary>
	public static float GetSeVolume()
	{
		return _implemented._GetSeVolume();
	}
	/// <summary>SEの音量を取得</summary>
	public float _GetSeVolume()
	{
		return classAudio.GetSeVolume();
	}
	/// <summary>SEの音量を変更</summary>
	public static void SetSeVolume(float volume)
	{
		_implemented._SetSeVolume(volume);
	}
	/// <summary>SEの音量を変更</summary>
	public void _SetSeVolume(float volume)
	{
		classAudio.SetSeVolume(volume);
	}

	/// <summary>
	/// ボイスの再生
	/// </summary>
	public static int PlayVOICE(VOICE no)
	{
		return _implemented._PlayVOICE(no);
	}
	/// <summary>
	/// ボイスの再生
	/// </summary>
	public int _PlayVOICE(VOICE no)
	{
		// The returned ID is the handle that StopVOICE and isPlayVOICE take.
		return classAudio.PlayVoice((int)no);
	}
	/// <summary>
	/// ボイスの停止
	/// </summary>
	public static void StopVOICE(int no)
	{
		_implemented._StopVOICE(no);
	}
	/// <summary>
	/// ボイスの停止
	/// </summary>
	public void _StopVOICE(int no)
	{
		classAudio.StopVoice(no);
	}
	/// <summary>
	/// ボイスの再生状況
	/// </summary>
	public static bool isPlayVOICE(int no)
	{
		return _implemented._isPlayVOICE(no);
	}
	/// <summary>
	/// ボイスの再生状況
	/// </summary>
	public bool _isPlayVOICE(int no)
	{
		return classAudio.IsPlayVoice(no);
	}

	/// <summary>
	/// ボイスの音量を取得
	/// </summary>
	public static float GetVoiceVolume()
	{
		return _implemented._GetVoiceVolume();
	}
	/// <summary>
	/// ボイスの音量を取得
	/// </summary>
	public float _GetVoiceVolume()
	{
		return classAudio.GetVoiceVolume();
	}

	/// <summary>
	/// ボイスの音量を設定
	/// </summary>
	public static void SetVoiceVolume(float volume)
	{
		_implemented._SetVoiceVolume(volume);
	}
	/// <summary>
	/// ボイスの音量を設定
	/// </summary>
	public void _SetVoiceVolume(float volume)
	{
		classAudio.SetVoiceVolume(volume);
	}
}

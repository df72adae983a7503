using UnityEngine;

/// <summary>
/// Receives the BGM and SE events of a Mecanim animation (the clips call OnEventBgm/OnEventSe) and
/// keeps the number until the owner reads and clears it. -1 means no event; a BGM of -2 asks to
/// stop the BGM.
/// </summary>
public class MecanimEvent : MonoBehaviour
{
	/// <summary>
	/// BGMイベント
	/// </summary>
	private int mEventBgm = -1;

	/// <summary>
	/// SEイベント
	/// </summary>
	private int mEventSe = -1;

	/// <summary>
	/// BGMのイベントが発動した場合に実行される。
	/// </summary>
	public void OnEventBgm( int nNo )
	{
		mEventBgm = nNo;
	}

	/// <summary>
	/// SEのイベントが発動した場合に実行される。
	/// </summary>
	public void OnEventSe( int nNo )
	{
		mEventSe = nNo;
	}

	public int GetEventBgm()
	{
		return mEventBgm;
	}

	public void OffEventBgm()
	{
		mEventBgm = -1;
	}

	public int GetEventSe()
	{
		return mEventSe;
	}

	public void OffEventSe()
	{
		mEventSe = -1;
	}
}

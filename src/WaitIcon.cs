using UnityEngine;

/// <summary>
/// 通信中のとき表示するウェイトアイコン
/// </summary>
public class WaitIcon
{
	/// <summary>
	/// 通信開始
	/// </summary>
	/// <param name="timeout">アルファ値</param>
	public static void Go(float timeout = 0.8f) {
		LoadingIcon.Instance.ON();
	}

	/// <summary>
	/// 通信終了
	/// </summary>
	public static void Stop() {
		LoadingIcon.Instance.OFF();
	}

	public static void Progress(float progress)
	{
	}

	/// <summary>
	/// Check if the progress icon is still moving
	/// </summary>
	/// <returns>True is still moving; otherwise false</returns>
	public static bool IsMoving() {
		// Mirrors the LoadingIcon's active flag, so it stays true from Go until Stop.
		return LoadingIcon.Instance.isActive;
	}
}

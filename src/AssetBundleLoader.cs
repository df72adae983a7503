using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// AssetBundle群を先読みする
/// </summary>
/// <remarks>
/// Made from the prefab "OnRom/MyPage/AssetBundleLoader". The bundles are only loaded, so that
/// later loads of the same files find them in the download cache (or, with cache, in the
/// AssetBundleManager's cache). A failed file counts as finished; no popup is shown.
/// </remarks>
public class AssetBundleLoader : MonoBehaviour {

	/// <summary>
	/// ロード待ちのURL群
	/// </summary>
	private Queue<string> MyWaitList = new Queue<string>();

	/// <summary>
	/// ロード中の数
	/// </summary>
	private int MyLoadingCount = 0;

	/// <summary>
	/// 同時にロードする数（0以下なら全て同時）
	/// </summary>
	private int MyParallel = 0;

	/// <summary>
	/// キャッシュの有無
	/// </summary>
	private bool MyCache = false;

	/// <summary>
	/// AssetBundle群のロードを開始する
	/// </summary>
	/// <param name="urls">ロードするパス群</param>
	/// <param name="parallel">同時にロードする数（0以下なら全て同時）</param>
	/// <param name="cache">キャッシュの有無</param>
	public void LoadAssetBundles(string[] urls, int parallel = 0, bool cache = false) {
		MyParallel = parallel;
		MyCache = cache;

		foreach(string url in urls) {
			MyWaitList.Enqueue(url);
		}

		_LoadNext();
	}

	/// <summary>
	/// 全てのロードが終わったか
	/// </summary>
	public bool IsComplete() {
		return MyWaitList.Count == 0 && MyLoadingCount == 0;
	}

	/// <summary>
	/// 空きがあれば次のロードを開始する
	/// </summary>
	private void _LoadNext() {
		while(MyWaitList.Count > 0 && (MyParallel <= 0 || MyLoadingCount < MyParallel)) {
			string url = MyWaitList.Dequeue();
			MyLoadingCount++;
			AssetBundleLoadAuto.GetInstance(this).LoadStart(url, (asset) => _LoadEnd(), _LoadEnd, MyCache);
		}
	}

	/// <summary>
	/// 一つのロードが終わった
	/// </summary>
	private void _LoadEnd() {
		MyLoadingCount--;
		_LoadNext();
	}
}

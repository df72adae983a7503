/*
 * Tracks AssetBundle downloads by load number and controls when they are released. Load turns a
 * name or URL into the full server URL, with a CRC when the hash table has one, and hands out a
 * new number. Several numbers can share one AssetBundleObjects component per URL, held either in a
 * live dictionary or in a cache of up to 32 entries. Unload drops a number, and when no number
 * refers to a URL any more, that URL is queued; LateUpdate destroys queued live bundles once they
 * finish or fail. LateUpdate also sets the shared unload flag that the download coroutines wait
 * on. Failed loaders can be queued with AddRetryList and restarted from the prompt in RetryWindow.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;

/// <summary>
/// AssetBundleの管理を行う
/// </summary>
public class AssetBundleManager : MonoBehaviour {

	/// <summary>
	/// 何回ロードしたか
	/// </summary>
	[SerializeField]
	private int MyAssetBundleCount;

	/// <summary>
	/// ガベージコレクトを行った時点のアンロード数
	/// </summary>
	[SerializeField]
	private int MyAssetBundleGCTiming;

	/// <summary>
	/// AssetBundleUnload操作
	/// </summary>
	public bool MyAssetBundleUnloadFlg;

	/// <summary>
	/// ロード中のAssetBundle群
	/// </summary>
	public List<string> MyAssetBundleLoadList = new List<string>();

	/// <summary>
	/// ロードが完了したAssetBundle群
	/// </summary>
	public List<string> MyAssetBundleUnloadList = new List<string>();

	/// <summary>
	/// アンロードしたAssetBundleの数
	/// </summary>
	public int MyAssetBundleUnloadCount = 0;

	/// <summary>
	/// リミット数
	/// </summary>
	public int MyAssetBundleLoadLimit = 1;

	/// <summary>
	/// AssetBundleのパス情報群
	/// </summary>
	[SerializeField]
	private Dictionary<int, string> MyAssetBundlePathDictionary = new Dictionary<int, string>();

	/// <summary>
	/// AssetBundleのデータ群
	/// </summary>
	private Dictionary<string, AssetBundleObjects> MyAssetBundleObjectsDictionary = new Dictionary<string, AssetBundleObjects>();

	/// <summary>
	/// 消去リスト
	/// </summary>
	private LinkedList<string> MyAssetBundleObjectsDestroyList = new LinkedList<string>();

	/// <summary>
	/// AssetBundleのキャッシュ
	/// </summary>
	private Dictionary<string, AssetBundleObjects> MyAssetBundleCacheDictionary = new Dictionary<string, AssetBundleObjects>();

	/// <summary>
	/// AssetBundleの追加された順にメモリする
	/// </summary>
	private List<string> MyAssetBundleCacheList = new List<string>();

	/// <summary>
	/// AssetBundleのリトライリスト
	/// </summary>
	private LinkedList<AssetBundleLoadBase> MyAssetBundleRetryList = new LinkedList<AssetBundleLoadBase>();

	/// <summary>
	///  AssetBundleのリトライ時に参照する過去のシーン名
	/// </summary>
	private string MyBeforeSceneName = string.Empty;

	/// <summary>
	/// AssetBundleの保持できる上限
	/// </summary>
	private const int MyAssetBundleCacheMaxValue = 32;

	/// <summary>
	/// 実行時の挙動
	/// </summary>
	public enum GOTO_SCENE
	{
		/// <summary>
		/// Picks the scene RetryWindow loads when the player declines to retry: TITLE loads "Title"
		/// and HOME loads "MyPage".
		/// </summary>
		TITLE,
		HOME
	}

	/// <summary>
	/// ロード数の有無を取得
	/// </summary>
	/// <value>The count of the has load.</value>
	public int hasLoadList {
		// Counts bundles whose download coroutine has started but not yet finished downloading;
		// AssetBundleObjects adds and removes its own URL.
		get {
			return MyAssetBundleLoadList.Count;
		}
	}

	/// <summary>
	/// キャッシュ開放を行う
	/// </summary>
	public void CacheRelease() {
		// Moves every cached bundle into the live dictionary, where Unload and LateUpdate can
		// destroy it once no load number refers to it. The insertion-order list is cleared
		// together with the cache.
		if(MyAssetBundleCacheDictionary.Count > 0) {
			foreach(var item in MyAssetBundleCacheDictionary) {
				MyAssetBundleObjectsDictionary.Add(item.Key, item.Value);
			}
			MyAssetBundleCacheDictionary.Clear();
			MyAssetBundleCacheList.Clear();
		}
	}

	/// <summary>
	/// 開放を行う
	/// </summary>
	public void Release() {
	}

	/// <summary>
	/// AssetBundleのロードを解除する
	/// </summary>
	/// <param name="no">AssetBundleのロード番号</param>
	public void Unload(int no) {
		// An unknown number means this load was already unloaded, so repeated calls, such as from
		// both AssetBundleLoadBase.Update and OnDestroy, do nothing.
		if(!MyAssetBundlePathDictionary.ContainsKey(no)) {
			// すでに消去リストに追加されている
			return;
		}

		string file_name = MyAssetBundlePathDictionary[no];
		MyAssetBundlePathDictionary.Remove(no);

		// 登録者のいなくなったAssetBundleを登録する
		if(!MyAssetBundlePathDictionary.ContainsValue(file_name) && !MyAssetBundleObjectsDestroyList.Contains(file_name)) {
			// Several numbers can share one URL, so a URL is queued only when its last number is
			// removed; the Contains check keeps duplicates out of the queue.
			MyAssetBundleObjectsDestroyList.AddLast(file_name);
		}
	}

	/// <summary>
	/// AssetBundleからデータを取り出す
	/// </summary>
	/// <returns>AssetBundleのデータ</returns>
	/// <param name="no">AssetBundleのロード番号.</param>
	public AssetBundleObjects Get(int no) {
		// A null result makes AssetBundleLoadBase fall back to its own error and done flags.
		if(!MyAssetBundlePathDictionary.ContainsKey(no)) {
			return null;
		}

		AssetBundleObjects asset_bundle_objects = null;

		string file_name = MyAssetBundlePathDictionary[no];

		// The result is also null when the URL is in neither dictionary, which is the case after
		// LateUpdate has destroyed it.
		if(MyAssetBundleObjectsDictionary.ContainsKey(file_name)) {
			asset_bundle_objects = MyAssetBundleObjectsDictionary[file_name];
		}
		else if(MyAssetBundleCacheDictionary.ContainsKey(file_name)) {
			asset_bundle_objects = MyAssetBundleCacheDictionary[file_name];
		}

		return asset_bundle_objects;
	}

	/// <summary>
	/// AssetBundleのロードを行う
	/// </summary>
	/// <returns>AssetBundleの読み込み番号</returns>
	/// <param name="url">URL（拡張子や英語名込みのフルパス）</param>
	/// <param name="names">ファイル群</param>
	/// <param name="cache">キャッシュ化の有無</param>
	/// <param name="loadOnly">ロードのみの有無</param>
	public int Load(string url, string[] names = null, bool cache = false, bool loadOnly = false) {

		uint url_hash = 0;
		string url_replace = url;

		// Strips a server prefix and extension the caller may have included; the rebuilt
		// URL below uses the stripped name.
		url_replace = url_replace.Replace(dataContainer.serverUrl, string.Empty);
		url_replace = url_replace.Replace(".unity3d", string.Empty);
		
		// The table is keyed by the stripped name; when found, its value goes into the query string
		// and is also passed as the CRC.
		if(AssetBundleData.BundleHashTbl.ContainsKey(url_replace)) {
			// Example: if the table holds 1234 for the stripped name "a", the URL becomes
			// serverUrl + "a.unity3d?crc=1234" and the CRC is 1234. Without an entry, the URL is
			// serverUrl + "a.unity3d" and the CRC stays 0.
			url_hash = (uint)AssetBundleData.BundleHashTbl[url_replace];
			url_replace = dataContainer.serverUrl + url_replace + ".unity3d?crc=" + url_hash;
		}
		else {
			url_replace = dataContainer.serverUrl + url_replace + ".unity3d";
		}

		// The rebuilt URL keys every dictionary, so a request made with or without the prefix or
		// the extension maps to the same entry.
		return _Load(url_replace, names, url_hash, cache, loadOnly);
	}

	/// <summary>
	/// リトライリストに追加する
	/// </summary>
	/// <param name="assetBundleLoad">AssetBundleの操作データ</param>
	public void AddRetryList(AssetBundleLoadBase assetBundleLoad) {
		// Queued loaders are re-run by Retry and discarded by Update when the scene changes.
		MyAssetBundleRetryList.AddLast(assetBundleLoad);
	}

	/// <summary>
	/// リトライを促すポップアップを表示する
	/// </summary>
	/// <param name="assetBundleLoad">AssetBundleの操作データ</param>
	/// <param name="gotoScene">ポップアップがNoを選択した場合の実行</param>
	/// <param name="act">ポップアップがYesを選択した場合の実行</param>
	public void RetryWindow(AssetBundleLoadBase assetBundleLoad, GOTO_SCENE gotoScene, Action act) {
		// Nothing is shown while any popup is open, so failures that happen at the same time
		// produce a single prompt.
		if(PopupBase.PopupBaseTotal() != 0) {
			return;
		}

		System.Action _retry = () => {
			Retry(act);
		};

		System.Action _goHome = () => {
			string sceneName = string.Empty;
			string text = string.Empty;

			switch(gotoScene) {
			case AssetBundleManager.GOTO_SCENE.TITLE:
				sceneName = "Title";
				text = "タイトルへ戻ります。";
				break;
			case AssetBundleManager.GOTO_SCENE.HOME:
				sceneName = "MyPage";
				text = "ホームへ戻ります。";
				break;
			}
			
			Action _loadLevel = () => {
				Application.LoadLevel(sceneName);			
			};

			PopupMessage.Builder message = new PopupMessage.Builder();
			message
			.setText(text)
			.addButton(PopupButton.typeOk, (PopupMessage x) => {
				x.close();
				_loadLevel();
			})
			.open();
		};

		string notice = string.Format("通信に失敗しました。{0}\nリトライしますか？", Global.getErrorCauseString(assetBundleLoad.hasAssetBundleObjects));
		
		PopupMessage.Builder list_packet_request_message = new PopupMessage.Builder();
		list_packet_request_message
		.setText(notice)
		.addButton(PopupButton.typeNo, (PopupMessage x) => {
			x.close();
			_goHome();
		})
		.addButton(PopupButton.typeYes, (PopupMessage x) => {
			x.close();
			_retry();
		})
		.open();
	}

	/// <summary>
	/// リトライを行う
	/// </summary>
	/// <param name="act">リトライを行った後の実行</param>
	public void Retry(Action act) {
		// An empty list skips both the retries and act.
		if(MyAssetBundleRetryList.Count != 0) {
			LinkedListNode<AssetBundleLoadBase> next = MyAssetBundleRetryList.First;
			
			do {
				// The next node is saved first because a node removed from a LinkedList no longer
				// links to its successor.
				var temp = next.Next;
				// Each loader's Retry unloads its old number and requests a new one through Load,
				// in the order the loaders were queued.
				next.Value.Retry();
				MyAssetBundleRetryList.Remove(next);
				next = temp;
			}while(next != null);

			MyAssetBundleRetryList.Clear();

			act();
		}
	}

	/// <summary>
	/// 内部的なロード
	/// </summary>
	/// <returns>AssetBundleの読み込み番号</returns>
	/// <param name="url">URL</param>
	/// <param name="names">ファイル群</param>
	/// <param name="crc">CRC</param>
	/// <param name="cache">キャッシュ化の有無</param>
	/// <param name="loadOnly">ロードのみの有無</param>
	private int _Load(string url, string[] names, uint crc, bool cache, bool loadOnly) {

		// Without names, a single asset named after the URL's file name is requested.
		if(names == null || names[0] == null) {
			names = new string[1];
			names[0] = System.IO.Path.GetFileNameWithoutExtension(url);
		}

		// A URL that is already live or cached is reused: no component is created, the new number
		// shares the existing object, and this call's cache flag has no effect.
		if(MyAssetBundleObjectsDictionary.ContainsKey(url) || MyAssetBundleCacheDictionary.ContainsKey(url)) {

		}
		else if(!cache) {
			AssetBundleObjects obj = base.gameObject.AddComponent("AssetBundleObjects") as AssetBundleObjects;
			obj.Set(url, names, crc, loadOnly);
			MyAssetBundleObjectsDictionary.Add(url, obj);
		}
		else {
			AssetBundleObjects obj = base.gameObject.AddComponent("AssetBundleObjects") as AssetBundleObjects;
			obj.Set(url, names, crc, loadOnly);

			MyAssetBundleCacheDictionary.Add(url, obj);
			MyAssetBundleCacheList.Add(url);

			// Keeps at most 32 cached bundles. Adding a 33rd moves the oldest, by insertion order,
			// into the live dictionary, where it can be destroyed once unreferenced.
			while(MyAssetBundleCacheMaxValue < MyAssetBundleCacheDictionary.Count) {
				var key = MyAssetBundleCacheList.First();
				MyAssetBundleObjectsDictionary.Add(key, MyAssetBundleCacheDictionary[key]);
				MyAssetBundleCacheDictionary.Remove(key);
				MyAssetBundleCacheList.Remove(key);
			}
		}

		// Numbers come from a counter that only increases, so no number is handed out twice; the
		// value from before the increment is returned.
		int bundle_no = MyAssetBundleCount;
		MyAssetBundlePathDictionary.Add(MyAssetBundleCount, url);
		MyAssetBundleCount++;

		// これがないと無限バグ発生する！絶対排除！！
		if(Get(bundle_no).isError) {
			// A reused bundle that had failed restarts its download here, using this call's names,
			// CRC and load-only flag.
			Get(bundle_no).Set(url, names, crc, loadOnly);
		}

		return bundle_no;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	void Awake() {
		// Only one manager survives: any later instance destroys its own GameObject before
		// registering.
		if(Global.assetBundleManager != null) {
			Destroy(base.gameObject);
			return;
		}

		Global.assetBundleManager = this;

		DontDestroyOnLoad(this);

		Application.backgroundLoadingPriority = ThreadPriority.High;

		// 機種に合わせて同時DL数を調整する
		if(SystemInfo.systemMemorySize <= 512) {
			// 512以下のメモリなら2DL開始
			MyAssetBundleLoadLimit = 2;
		}
		else {
			// This limit is used by LateUpdate, both as the number of finished bundles that may
			// wait before unloading is forced and as the garbage-collection interval in the
			// download scenes.
			MyAssetBundleLoadLimit = 5;
		}

		MyBeforeSceneName = Application.loadedLevelName;
	}

	void Update() {
		// Retry entries from the previous scene are discarded once another scene is loaded, so
		// Retry never restarts their loaders.
		if(Application.loadedLevelName != MyBeforeSceneName)
		{
			MyAssetBundleRetryList.Clear();
			MyBeforeSceneName = Application.loadedLevelName;
		}
	}

	/// <summary>
	/// The unload flag releases the AssetBundleObjects coroutines that keep a finished bundle open,
	/// and while it is raised, freshly downloaded bundles wait before extracting their assets. It
	/// is raised when nothing is downloading but some bundles wait to unload, or, outside the
	/// battle scenes, when the waiting count reaches the limit. It is lowered once none wait.
	/// </summary>
	void LateUpdate() {
		// DL終了時にアンロードすることをやめる
		if(MyAssetBundleUnloadFlg && MyAssetBundleUnloadList.Count == 0) {
			MyAssetBundleUnloadFlg = false;
		}

		// AssetBundleのロード量を確認して、
		if(MyAssetBundleLoadList.Count == 0 && MyAssetBundleUnloadList.Count != 0) {
			MyAssetBundleUnloadFlg = true;
		}


		// シーンごとに主にバトルのアンロードを制御する。
		if(Application.loadedLevelName != "BattleLoad" && Application.loadedLevelName != "Battle") {
			if(MyAssetBundleUnloadList.Count >= MyAssetBundleLoadLimit) {
				MyAssetBundleUnloadFlg = true;
			}

			// First download または Full download表示の時DLがリミット数溜まるごとに、ガベージコレクトを促す。
			if(Application.loadedLevelName == "FirstDownload" || Application.loadedLevelName == "FullDownload") {
				// Example: with a limit of 5 and the last collection made at 10 unloads, the next
				// one runs when the count reaches 15.
				if((MyAssetBundleUnloadCount - MyAssetBundleGCTiming) >= MyAssetBundleLoadLimit) {
					MyAssetBundleGCTiming = MyAssetBundleUnloadCount;
					Global.GarbageCollection(true, false);
				}
			}
		}

		// 消去リストにあるAssetBundleのデータ群を実際に消去する
		if(MyAssetBundleObjectsDestroyList.Count > 0) {
			LinkedListNode<string> next = MyAssetBundleObjectsDestroyList.First;

			do {
				var temp = next.Next;
				string key = next.Value;

				// A URL that a new load number has taken again is removed from the queue and stays
				// alive.
				if(MyAssetBundlePathDictionary.ContainsValue(key)) {
					MyAssetBundleObjectsDestroyList.Remove(next);
				}
				else if(MyAssetBundleObjectsDictionary.ContainsKey(key)) {
					// Bundles that are still loading, or in the TIMEOUT state, stay queued and are
					// checked again next frame. Cached URLs also stay queued until CacheRelease or
					// eviction moves them into the live dictionary.
					if(MyAssetBundleObjectsDictionary[key].m_State == AssetBundleObjects.NodeState.FINISH || MyAssetBundleObjectsDictionary[key].m_State == AssetBundleObjects.NodeState.ERROR) {
						Destroy(MyAssetBundleObjectsDictionary[key]);
						MyAssetBundleObjectsDictionary.Remove(key);
						MyAssetBundleObjectsDestroyList.Remove(next);
					}
				}
				else if(MyAssetBundleCacheDictionary.ContainsKey(key)) {

				}
				else {
					// A URL found in no dictionary is logged and removed from the queue.
					Debug.LogError("行方不明 : " + key);
					MyAssetBundleObjectsDestroyList.Remove(next);
				}

				next = temp;
			}while(next != null);
		}
	}
}

using UnityEngine;

/// <summary>
/// AssetBundleMng基礎
/// </summary>
public class AssetBundleLoadBase : MonoBehaviour {

	/// <summary>
	/// AssetBundleMng番号
	/// </summary>
	[SerializeField]
	protected int MyAssetBundleNo = -1;

	/// <summary>
	/// ファイルパス
	/// </summary>
	[SerializeField]
	protected string MyPath = string.Empty;

	/// <summary>
	/// アセットバンドルに包まれたオブジェクト名群
	/// </summary>
	[SerializeField]
	protected string[] MyFiles;

	/// <summary>
	/// キャッシュフラグ
	/// </summary>
	protected bool MyCache = false;

	/// <summary>
	/// （実行不可）ロードのみ
	/// </summary>
	protected bool MyLoadOnly = false;

	/// <summary>
	/// エラー
	/// </summary>
	protected bool MyLoadError = false;

	/// <summary>
	/// 読み込み完了
	/// </summary>
	protected bool MyLoadDone = false;

	/// <summary>
	/// エラー時
	/// </summary>
	protected System.Action<AssetBundleLoadBase> MyErrorAction = null;

	/// <summary>
	/// エラーの有無を取得
	/// </summary>
	/// <value><c>true</c> if this instance is error; otherwise, <c>false</c>.</value>
	public bool isError {
		get {
			// While the manager still maps this number, its bundle state wins; once released, the
			// flags cached by Update are reported instead.
			return hasAssetBundleObjects != null ? hasAssetBundleObjects.isError : MyLoadError;
		}
	}

	/// <summary>
	/// ロード完了の有無を取得
	/// </summary>
	/// <value><c>true</c> if this instance is done; otherwise, <c>false</c>.</value>
	public bool isDone {
		get {
			return hasAssetBundleObjects != null ? hasAssetBundleObjects.isDone : MyLoadDone;
		}
	}

	/// <summary>
	/// ロード成功 or 失敗の有無を取得
	/// </summary>
	/// <value><c>true</c> the drive is end; otherwise, <c>false</c>.</value>
	public bool isLoadDone {
		get {
			return MyLoadDone;
		}
	}

	/// <summary>
	/// ロード状態の有無を取得
	/// </summary>
	public bool isEnd {
		get {
			return isError || isDone;
		}
	}

	/// <summary>
	/// ロードしているパスを取得
	/// </summary>
	public string hasPath {
		get {
			return MyPath;
		}
	}

	/// <summary>
	/// ロードしているアセットバンドルファイルを取得
	/// </summary>
	/// <value>ロードしているアセットバンドルファイル</value>
	public AssetBundleObjects hasAssetBundleObjects {
		get {
			// Returns null once the number has been unloaded or was never issued (-1), so every
			// caller must null-check.
			return Global.assetBundleManager.Get(MyAssetBundleNo);
		}
	}

	/// <summary>
	/// ファイル名群からロードする
	/// </summary>
	/// <param name="act">Act.</param>
	/// <param name="cache">キャッシュの有無.</param>
	public virtual void Load(System.Action<AssetBundleLoadBase> act = null, bool cache = false) {
		MyFiles = null;
		MyErrorAction = act;
		MyCache = cache;
		_Load();
	}

	/// <summary>
	/// パスからロードする
	/// </summary>
	/// <param name="path">ロードするパス.</param>
	/// <param name="act">エラー時に行うコールバック.</param>
	/// <param name="cache">キャッシュの有無.</param>
	public virtual void Load(string path, System.Action<AssetBundleLoadBase> act = null, bool cache = false) {
		// Reloads only when the path changed or the last attempt failed; a repeat call for a
		// loaded path is ignored.
		if(MyPath != path || isError) {
			MyPath = path;
			MyFiles = null;
			MyErrorAction = act;
			MyCache = cache;
			_Load();
		}
	}

	/// <summary>
	/// パスと名前群からロードする
	/// </summary>
	/// <param name="path">ロードするパス.</param>
	/// <param name="files">ファイル名群.</param>
	/// <param name="act">エラー時に行うコールバック.</param>
	/// <param name="cache">キャッシュの有無.</param>
	public virtual void Load(string path, string[] files, System.Action<AssetBundleLoadBase> act, bool cache = false) {
		// Array comparison is by reference, so a new array with the same names still triggers a
		// reload.
		if(MyPath != path || MyFiles != files || isError) {
			MyPath = path;
			MyFiles = files;
			MyErrorAction = act;
			MyCache = cache;
			_Load();
		}
	}

	/// <summary>
	/// リトライする
	/// </summary>
	public virtual void Retry() {
		_Load();
	}

	/// <summary>
	/// 内部的なロード
	/// </summary>
	protected virtual void _Load() {
		// Release the previous number first so its bundle can be queued for destruction once no
		// other loader holds it.
		if(MyAssetBundleNo != -1) {
			Global.assetBundleManager.Unload(MyAssetBundleNo);
		}
		
		MyAssetBundleNo = Global.assetBundleManager.Load(MyPath, MyFiles, MyCache, MyLoadOnly);
		// Flags are cleared after a new number is issued, so isError/isDone follow the new bundle
		// until Update caches a result.
		MyLoadError = false;
		MyLoadDone = false;
	}

	/// <summary>
	/// 生成する
	/// </summary>
	protected virtual void Create() {

	}

	/// <summary>
	/// 破棄時に行われる処理
	/// </summary>
	protected virtual void OnDestroy() {
		if(hasAssetBundleObjects != null) {
			Global.assetBundleManager.Unload(MyAssetBundleNo);
		}
	}

	protected virtual void Awake() {

	}

	/// <summary>
	/// 常時行う場合は以下Updateを使用する
	/// </summary>
	protected virtual void Update() {
		// Each outcome unloads the number, so hasAssetBundleObjects turns null and this block runs
		// at most once per load.
		if(hasAssetBundleObjects != null) {
			if(hasAssetBundleObjects.isError) {
				MyLoadError = true;
				MyLoadDone = false;

				// エラーアクションが存在するなら実行する
				if(MyErrorAction != null) {
					// Runs before Unload so the callback can still read the bundle, e.g. for the
					// error text in RetryWindow.
					MyErrorAction(this);
				}

				Global.assetBundleManager.Unload(MyAssetBundleNo);
			}
			else if(hasAssetBundleObjects.isDone) {
				// Create runs while the number is still registered, so subclasses can read the
				// loaded objects here.
				Create();

				MyLoadError = false;
				MyLoadDone = true;

				Global.assetBundleManager.Unload(MyAssetBundleNo);
			}
		}
	}
}

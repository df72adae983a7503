using UnityEngine;
using System.Collections;

/// <summary>
/// オブジェクト情報を格納するクラス
/// </summary>
public class AssetBundleObject {

	public object asset { get; private set; }

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AssetBundleObject() {
		asset = null;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="obj">実際に格納するデータ</param>
	public AssetBundleObject(object obj) {
		asset = obj;
	}
}

/// <summary>
/// AssetBundleが格納するオブジェクトを制御する
/// </summary>
public class AssetBundleObjects : MonoBehaviour {

	/// <summary>
	/// 格納するオブジェクト名群
	/// </summary>
	private string[] MyNames;

	/// <summary>
	/// CRCチェック用
	/// </summary>
	private uint MyCRC;

	/// <summary>
	/// エラーの有無
	/// </summary>
	private bool MyError;

	/// <summary>
	/// ロード完了の有無
	/// </summary>
	private bool MyDone;

	/// <summary>
	/// ロードのみの有無
	/// </summary>
	private bool MyLoadOnly;

	/// <summary>
	/// AssetBundleのステート
	/// </summary>
	public enum NodeState
	{
		LOAD_ASSETBUNDLE,
		EXPAND_ASSETBUNDLE,
		FINISH,
		TIMEOUT,
		ERROR,
	}

	/// <summary>
	/// AssetBundleのステートを取得
	/// </summary>
	/// <value>AssetBundleのステート</value>
	public NodeState m_State { get; private set; }
	
	/// <summary>
	/// ファイル名群を取得
	/// </summary>
	/// <value>ファイル名群</value>
	public string m_Path { get; private set; }
	
	/// <summary>
	/// エラーの走ったもとの文字列を取得
	/// </summary>
	/// <value>エラーの走ったもとの文字列</value>
	public string m_Error { get; private set; }

	/// <summary>
	/// アセットバンドリクエストを取得
	/// </summary>
	/// <value>アセットバンドリクエスト</value>
	public AssetBundleRequest[] m_Request { get; private set; }

	/// <summary>
	/// 格納したオブジェクトデータ群を取得
	/// </summary>
	/// <value>The object.</value>
	public AssetBundleObject[] Object { get; private set; }

	/// <summary>
	/// エラーの有無を取得
	/// </summary>
	/// <value><c>true</c> if this instance is error; otherwise, <c>false</c>.</value>
	public bool isError {
		get {
			return MyError;
		}
	}

	/// <summary>
	/// ロード完了の有無を取得
	/// </summary>
	/// <value><c>true</c> if this instance is done; otherwise, <c>false</c>.</value>
	public bool isDone {
		get {
			return MyDone;
		}
	}

	/// <summary>
	/// ロードの進行度を取得
	/// </summary>
	/// <value>The progress.</value>
	public float progress {
		get {
			float total = 0f;
			int num = m_Request.Length;

			foreach(AssetBundleRequest request in m_Request) {
				// Each request is weighted by 1/n, so the result runs 0 to 1; it fails if called
				// before Set.
				if(request != null) total += request.progress / num;
			}

			return total;
		}
	}

	/// <summary>
	/// AssetBundleのセット
	/// </summary>
	/// <param name="url">URL（拡張子や英語名込みのフルパス）</param>
	/// <param name="names">格納するオブジェクト名群</param>
	/// <param name="crc">CRCチェック用</param>
	/// <param name="loadOnly">ロードのみかの有無</param>
	public void Set(string url, string[] names, uint crc, bool loadOnly) {
		MyNames = names;
		MyCRC = crc;
		MyDone = false;

		// Set restarts the coroutine from scratch; it is also used to retry an errored bundle in
		// place.
		m_State = NodeState.LOAD_ASSETBUNDLE;
		m_Path = url;
		MyError = false;
		m_Error = string.Empty;

		MyLoadOnly = loadOnly;
		m_Request = new AssetBundleRequest[MyNames.Length];
		Object = new AssetBundleObject[MyNames.Length];

		StartCoroutine(LoadAssetBundle());
	}

	/// <summary>
	/// AssetBundleのロードを行う
	/// </summary>
	/// <returns>ロードを行うコルーチン</returns>
	private IEnumerator LoadAssetBundle() {

		while(!Caching.ready) {
			yield return null;
		}

		bool timeout = false;

		Global.assetBundleManager.MyAssetBundleLoadList.Add(m_Path);
		while(true)
		{	
			using(WWW www = WWW.LoadFromCacheOrDownload(m_Path, 0, MyCRC)) {

				// use timeout
				{
					// The timeout is an idle timeout: the deadline moves forward whenever progress
					// changes.
					float exit_time = Time.realtimeSinceStartup + dataContainer.WWW_TIMEOUT;
					float progress = 0;
					do {
						if(progress != www.progress) {
							progress = www.progress;
							exit_time = Time.realtimeSinceStartup + dataContainer.WWW_TIMEOUT;

							Debug.Log(string.Format("{0} : {1}%", m_Path, progress));
						}

						yield return null;
					}while(!www.isDone && Time.realtimeSinceStartup < exit_time);

					if(!www.isDone) {
						GameData.DebugLog = string.Format("ASSETWWW TIMEOUT ({0}) - {1}", timeout, m_Path);

						// The first stall restarts the download once; only a second stall reports
						// TIMEOUT.
						if(!timeout) {
							timeout = true;
							continue;
						}

						MyError = true;
						m_Error = www.error;
						m_State = NodeState.TIMEOUT;

						Global.assetBundleManager.MyAssetBundleLoadList.Remove(m_Path);
						yield break;
					}
				}
				
				if(!string.IsNullOrEmpty(www.error)) {

					GameData.DebugLog = string.Format("ASSETWWW ERROR ({0}) - {1}", timeout, m_Path);
					Debug.LogError(www.error + "\n" + m_Path);

					MyError = true;
					m_Error = www.error;
					m_State = NodeState.ERROR;

					Global.assetBundleManager.MyAssetBundleLoadList.Remove(m_Path);
					yield break;
				}

				// Load-only just fills the download cache; it keeps no objects and skips the
				// unload gate.
				if(MyLoadOnly)
				{
					Global.assetBundleManager.MyAssetBundleLoadList.Remove(m_Path);
					MyDone = true;
					www.assetBundle.Unload(false);
					
					m_State = NodeState.FINISH;
					
					yield break;
				}
				
				// New extraction waits while the manager is releasing bundles, to limit memory
				// held at once.
				while(Global.assetBundleManager.MyAssetBundleUnloadFlg)
				{
					yield return null;
				}

				Global.assetBundleManager.MyAssetBundleLoadList.Remove(m_Path);
				Global.assetBundleManager.MyAssetBundleUnloadList.Add(m_Path);

				for(int i = 0; i < MyNames.Length; i++) {
					 m_Request[i] = www.assetBundle.LoadAsync(MyNames[i], typeof(GameObject));
					 // Wraps asset after the request is yielded, so the stored value is read
					 // once loading completes.
					 yield return m_Request[i];
					 Object[i] = new AssetBundleObject(m_Request[i].asset);
				}

				// シーン遷移時、ここに来ることが多い、一旦ロードの完了を知らせて、下行でアンロードするまで待機する処理
				MyDone = true;
				
				while(!Global.assetBundleManager.MyAssetBundleUnloadFlg || Application.isLoadingLevel)
				{
					yield return null;
				}

				www.assetBundle.Unload(false);
				Global.assetBundleManager.MyAssetBundleUnloadList.Remove(m_Path);
				Global.assetBundleManager.MyAssetBundleUnloadCount++;
			}

			// The loop is left after one success; only the first timeout's continue runs it again.
			break;
		}
		
		m_State = NodeState.FINISH;
	}
}

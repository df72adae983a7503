using UnityEngine;
using System;

/// <summary>
/// 一つのAssetBundleをロードして、最初のオブジェクトをコールバックに渡す
/// </summary>
/// <remarks>
/// Made from the prefab "Prefabs/System/AssetBundleLoadAuto", one instance a load. Once the load
/// has ended (done or error) and its callback has run, the instance destroys its own GameObject,
/// so a caller that keeps it sees it turn null.
/// </remarks>
public class AssetBundleLoadAuto : AssetBundleLoadBase {

	/// <summary>
	/// プレハブのパス
	/// </summary>
	private const string MyPrefabPath = "Prefabs/System/AssetBundleLoadAuto";

	/// <summary>
	/// ロード完了時
	/// </summary>
	private Action<UnityEngine.Object> MyCompleteAction = null;

	/// <summary>
	/// ロード失敗時
	/// </summary>
	private Action MyFailureAction = null;

	/// <summary>
	/// 所有するローダー
	/// </summary>
	private AssetBundleLoader MyOwner = null;

	/// <summary>
	/// インスタンスを生成する
	/// </summary>
	/// <returns>新しいインスタンス</returns>
	/// <param name="owner">親にするローダー（破棄されるとロードも破棄される）</param>
	public static AssetBundleLoadAuto GetInstance(AssetBundleLoader owner = null) {
		AssetBundleLoadAuto load_auto = Instantiate(Resources.Load<AssetBundleLoadAuto>(MyPrefabPath)) as AssetBundleLoadAuto;

		// Hung under the owner, so the load goes when the owner is destroyed.
		if(owner != null) {
			load_auto.transform.parent = owner.transform;
		}
		load_auto.MyOwner = owner;

		return load_auto;
	}

	/// <summary>
	/// ロードを開始する
	/// </summary>
	/// <returns>ロード中のAssetBundleのデータ（エラー表示用）</returns>
	/// <param name="path">ロードするパス</param>
	/// <param name="complete">完了時に最初のオブジェクトを受け取る</param>
	/// <param name="failure">失敗時に行う処理</param>
	/// <param name="cache">キャッシュの有無</param>
	public AssetBundleObjects LoadStart(string path, Action<UnityEngine.Object> complete, Action failure = null, bool cache = false) {
		MyCompleteAction = complete;
		MyFailureAction = failure;

		Load(path, _Failure, cache);

		// The callbacks run on a later frame, so the caller has this reference by then.
		return hasAssetBundleObjects;
	}

	/// <summary>
	/// 失敗時にリトライのポップアップを出すロードを開始する
	/// </summary>
	/// <returns>returnRefがtrueならロード中のAssetBundleのデータ、falseならnull</returns>
	/// <param name="path">ロードするパス</param>
	/// <param name="complete">完了時に最初のオブジェクトを受け取る</param>
	/// <param name="returnRef">ロード中のデータを返すか</param>
	/// <param name="showErrorPopup">失敗時にポップアップを出すか</param>
	public AssetBundleObjects LoadStartDefaultRetry(string path, Action<UnityEngine.Object> complete, bool returnRef = false, bool showErrorPopup = true) {
		AssetBundleObjects objects = null;
		AssetBundleLoader owner = MyOwner;

		// Yes on the popup starts the same load on a new instance; No goes back to the title.
		Action failure = () => {
			if(showErrorPopup) {
				WaitIcon.Stop();
				PopupError.Open(objects, () => {
					GetInstance(owner).LoadStartDefaultRetry(path, complete, returnRef, showErrorPopup);
				});
			}
		};

		objects = LoadStart(path, complete, failure);

		return returnRef ? objects : null;
	}

	/// <summary>
	/// 失敗時
	/// </summary>
	private void _Failure(AssetBundleLoadBase assetBundleLoad) {
		if(MyFailureAction != null) {
			MyFailureAction();
		}
		Destroy(base.gameObject);
	}

	/// <summary>
	/// 生成する
	/// </summary>
	protected override void Create() {
		UnityEngine.Object asset = Global.assetBundleManager.Get(MyAssetBundleNo).Object[0].asset as UnityEngine.Object;

		if(MyCompleteAction != null) {
			MyCompleteAction(asset);
		}
		Destroy(base.gameObject);
	}
}

/*
 * Pools instances of prefabs, keyed by the prefab's instance id. Each instance it creates gets a
 * Tag component recording that id, so instantinate and recycle can return the object to its own
 * queue; objects without a tag are destroyed instead. Objects handed out from a queue or freshly
 * instantiated are inactive, so the caller must activate them. clear destroys only the pooled
 * objects.
 */
using UnityEngine;
using System.Collections.Generic;

// プレハブのキャッシュ
public class PrefabCache {

	// Prefabの情報を保持するためのタグ
	private class Tag : MonoBehaviour {

		/// <summary>
		/// Instance id of the prefab this object was cloned from; it is the pool key.
		/// </summary>
		public int mParentInstanceID = 0;

	} // class Tag

	// プレハブのキャッシュ
	private Dictionary<int, Queue<MonoBehaviour>> mCache = new Dictionary<int, Queue<MonoBehaviour>>();

	// MonoBehaviourを返す
	public MonoBehaviour instantinate(MonoBehaviour original, MonoBehaviour recycleObject = null) {
		// キャッシュからオブジェクトを取得する
		Queue<MonoBehaviour> cache;
		// 祖先のIDを取得する
		if (recycleObject != null) {
			// リサイクルされたオブジェクトはタグを保持している
			Tag tag = recycleObject.gameObject.GetComponent<Tag> ();
			// A tag matching the requested prefab means the object is returned as is, keeping its
			// current active state.
			if (tag != null) {
				// 再利用する
				if (tag.mParentInstanceID == original.GetInstanceID ()) {
					// オブジェクトの種類が一致していれば再利用する
					return recycleObject;
				}
				// 種類が一致していないのでタグの指定する種類のキャッシュに入れる
				// キャッシュを拡張する
				if (!mCache.TryGetValue (tag.mParentInstanceID, out cache)) {
					cache = new Queue<MonoBehaviour> ();
					mCache.Add (tag.mParentInstanceID, cache);
				}
				cache.Enqueue (recycleObject);
				// 無効化しておく
				recycleObject.gameObject.SetActive (false);
			} else {
				// タグがない場合は破棄する
				GameObject.Destroy(recycleObject.gameObject);
			}
		}
		// An existing non-empty queue is used first, in first-in first-out order, before any new
		// instance is made.
		if (mCache.TryGetValue (original.GetInstanceID (), out cache) && 0 < cache.Count) {
			// 種類が一致しているキャッシュでかつ空でなければ再利用する
			return cache.Dequeue ();
		}
		// インスタンスを作成する
		MonoBehaviour obj = (MonoBehaviour)GameObject.Instantiate (original);
		// 無効化しておく
		obj.gameObject.SetActive (false);
		// インスタンスの祖先のIDを登録するタグを付ける
		Tag iTag = obj.gameObject.AddComponent<Tag> ();
		// The tag is added after deactivation, so the new object is tagged before the caller sees
		// it.
		iTag.mParentInstanceID = original.GetInstanceID ();
		// 返して終了
		return obj;
	}

	// MonoBehaviourをリサイクルする
	public void recycle(MonoBehaviour recycleObject) {
		// A null object is ignored; a tagged one is queued and deactivated, and an untagged one is
		// destroyed.
		if (recycleObject != null) {
			// リサイクルされたオブジェクトはタグを持ってる
			Tag tag = recycleObject.gameObject.GetComponent<Tag> ();
			if (tag != null) {
				Queue<MonoBehaviour> cache;
				// 拡張する
				if (!mCache.TryGetValue (tag.mParentInstanceID, out cache)) {
					cache = new Queue<MonoBehaviour> ();
					mCache.Add (tag.mParentInstanceID, cache);
				}
				// キャッシュに入れる
				cache.Enqueue (recycleObject);
				// 無効化しておく
				recycleObject.gameObject.SetActive (false);
			} else {
				// タグがない場合は破棄する
				GameObject.Destroy (recycleObject.gameObject);
			}
		}
	}

	// キャッシュをクリアする
	public void clear() {
		// Only queued objects are destroyed; instances currently handed out stay alive and keep
		// their tags.
		foreach (KeyValuePair<int, Queue<MonoBehaviour>> it in mCache) {
			foreach (MonoBehaviour jt in it.Value) {
				GameObject.Destroy (jt.gameObject);
			}
		}
		mCache.Clear ();
	}

} // class PrefabCache

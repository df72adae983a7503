using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using LitJson.CalreTo;
using MiniJSON;

namespace LitJson.CalreTo 
{
	/// <summary>
	/// 通信を管理するクラス
	/// </summary>
	public class ConnectManager {
		/// <summary>
		/// 通信用のコルーチンを格納するリスト
		/// 通信が完了したら破棄
		/// </summary>
		private LinkedList<IEnumerator> mIers = new LinkedList<IEnumerator>();
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ConnectManager() {
		}
		
		/// <summary>
		/// 通信用のイテレーターを設定
		/// </summary>
		/// <returns>コールバック用のイテレーター</returns>
		/// <param name="ier">設定するイテレーター</param>
		public IEnumerator setTask(IEnumerator ier) {
			// New tasks go to the front, so a task added while update is running is not stepped
			// until the next frame.
			mIers.AddFirst(ier);
			// This is the same iterator that was passed in, so a caller can keep it and pass it to
			// delTask later.
			return mIers.First.Value;
		}
		
		/// <summary>
		/// 通信用のコルーチンを削除
		/// </summary>
		/// <param name="ier">削除するイテレータ</param>
		public void delTask(IEnumerator ier) {
			// Removes only the first matching entry. An iterator that is not in the list is
			// ignored.
			mIers.Remove(ier);
		}

		/// <summary>
		/// Does nothing.
		/// </summary>
		public void finish() {
			
		}
		
		/// <summary>
		/// 現在通信処理が行われているイテレータを空にする
		/// </summary>
		public void Clear() {
			// Drops pending tasks without finishing them. They are never resumed.
			mIers.Clear();
		}
		
		/// <summary>
		/// 通信(すべてのイテレータ)が完了しているかどうか 
		/// </summary>
		/// <returns><c>true</c> 通信処理が行われていない, <c>false</c> 通信処理が行われている</returns>
		public bool isConnectComplete() {
			
			// True only when no task is pending.
			if (mIers.Count != 0) {
				return false;
			}else {
				return true;
			}
		}
		
		/// <summary>
		/// 通信用のコルーチンを実行
		/// 通信が完了しているものは取り除く
		/// </summary>
		public bool update() {
			// Returns true when nothing is pending. This is the frame result that callers can read
			// as "idle".
			if (mIers == null)
				return true;
			
			if (mIers.Count == 0) {
				return true;
			}
			
			// Steps every task once per call, from front to back.
			LinkedListNode<IEnumerator> current = mIers.First;
			for (; current != null;) {
				IEnumerator val = current.Value;
				// The next node is read before any removal, so removing the current node does not
				// break the walk.
				LinkedListNode<IEnumerator> next = current.Next;
				// A task that returns false from MoveNext has finished, and it is dropped this
				// frame.
				if (!val.MoveNext()) {
					mIers.Remove(current);
				}
				current = next;
			}
			// Returns false whenever any task was stepped, even if all of them finished in this
			// pass. A true result comes only on the following call.
			return false;
		}
		
		 /// <summary>
		/// 通信エラー時に呼ぶハンドラー
		/// 各シーンに個別で設定されているハンドラーが無い場合に呼ばれる共通ハンドラー
		/// </summary>
		/// <param name="type">通信エラーのタイプ</param>
		/// <param name="message">エラーの詳細情報</param>
		/// <param name="scene">エラーが起きたシーン</param>
		/// <param name="errorData">エラー時に使っていたデータ(Json)</param>
		public void defaultErrorHandler(string type, string message, string scene, object errorData) {
			// Builds one multi-line log entry. errorData is not included.
			string str = string.Empty;
			str += "errorHandler\n";                      
			str += "type : "+type+"\n";                   
			str += "message : \n";                        
			str += message+"\n";                             
			str += "scene : \n";                          
			str += scene;                                 
			str += "\n";                                  
			Debug.Log(str);
		}
	}
}

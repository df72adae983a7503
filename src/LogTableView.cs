/*
 * Polls a chat log from LateUpdate and trims the table to cDataCount (40) posts after each head
 * fetch. While the table is initialized and neither an exclusive scroll nor a help request is
 * active, it calls fetchDatasFirst once more than 3 s have passed since mFetchDate during the
 * first fetch, or after 10 s when no data is loaded. Otherwise it calls fetchDatasHead after 10 s.
 * New posts are appended at mIndexDatasHead, and older ones are clipped from the tail either at
 * once or after a scroll, depending on the view position.
 */
using UnityEngine;
using System;
using CalreTo.SummonRoad;
using LitJson.CalreTo;

public abstract class LogTableView : ChatTableViewBase {

	#region public methods

	protected override int cDataReserved {
		get { return 80; }
	}

	protected override int cDataCount {
		get { return 40; }
	}

	protected override int cFetchCount {
		get { return 40; }
	}

	protected virtual double cFetchFirstInterval {
		get { return 3; }
	}

	protected virtual double cFetchUpdateInterval {
		get { return 10; }
	}

	protected virtual float cFetchScrollDetection {
		get { return -150; }
	}

	protected virtual long cUpdateTimeInterval {
		get { return 10000; }
	}

	// datasHeadにデータを取得する
	protected void fetchDatasHead() {
		Debug.Log("fetchDatasHead");
		var head_id = getHeadId();
		// long.MaxValue from getHeadId means there is no head to fetch after, so nothing is
		// requested.
		if (head_id != long.MaxValue) {
			fetchDatas(2, head_id, cFetchCount, datas => {
				// 開始
				if (datas != null && 0 < datas.Length) {
					updateTime(0);
					// データを追加
					foreach (object data in datas) {
						setData(mIndexDatasHead++, data);
					}
					// Example: when mPosViewHead - mPosTableHead is above -150 and the user is not
					// dragging, the tail is clipped at once and the view is snapped to the table
					// head.
					if (cFetchScrollDetection < mPosViewHead - mPosTableHead
							&& !m_ScrollView.isDragging) {
						// スクロールが不安定になるのでデータを減らす
						// だがスクロール中でないときのみ実行
						clipDatasHead();
						updateTableExtent();
						scrollToHeadPos(mPosTableHead);
					} else {
						// The first index kept after clipping, for example max(50, 100 - 40) = 60;
						// if the view tail lies below it, the view is scrolled there first and
						// clipped in the callback.
						int index = Math.Max(mIndexDatasTail
								, mIndexDatasHead - cDataCount);
						if (mIndexViewTail < index) {
							// 何かセルが残ってしまいそうなのでスクロールして削除
							updateTableExtent();
							exclusiveScrollToTailIndex(index
									, () => { clipDatasHead(); 
									updateTableExtent(); } );
						} else {
							// スクロールするまでもないので直接削除
							clipDatasHead();
							updateTableExtent();
						}
					}
				}
			});
		}
	}

	#endregion

	#region private methods

	// datasTailに連なってるセルを削除する
	private void clipDatasHead() {
		{
			// Moves the tail up so at most cDataCount posts remain; for example, head 100 and tail
			// 50 becomes tail 60. mLatestId is refreshed afterwards.
			int i = mIndexDatasHead - cDataCount;
			if (mIndexDatasTail < i) {
				mIndexDatasTail = i;
			}
		}
		mLatestId = getHeadId();
	}

	protected override void updateTableExtent() {
		mIndexTableHead = mIndexDatasHead;
		// While the first fetch is pending, the table extends one slot below the data; getCellSize
		// gives that out-of-range index the extend cell height.
		mIndexTableTail = !mFirstFetch ? mIndexDatasTail : mIndexDatasTail - 1;
		base.updateTableExtent();
	}

	#endregion

	protected void LateUpdate() {
		if (mIsTableInitialized) {
			// 新規のデータ取得
			if (!isExclusiveScroll() && !m_IsHelping) {
				var now = DateTime.Now;
				var elapsed = (now - mFetchDate).TotalSeconds;
				if (mFirstFetch) {
					if (cFetchFirstInterval < elapsed) {
						fetchDatasFirst();
					}
				} else if (mIndexDatasHead == mIndexDatasTail) {
					if (cFetchUpdateInterval < elapsed) {
						fetchDatasFirst();
					}
				} else {
					if (cFetchUpdateInterval < elapsed) {
						fetchDatasHead();
					}
				}
			}
			updateTime(cUpdateTimeInterval);
			base.LateUpdate();
		}
	}
}

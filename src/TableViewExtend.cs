/*
 * Adds paged, ID-keyed data to TableView's vertical layout. Items live in a fixed ring buffer
 * addressed by the sliding index range [mIndexDatasTail, mIndexDatasHead), which may run negative.
 * Pages come from the virtual fetchDatas, which is empty here, at the head, the tail, around the
 * view, or from a saved resume point. Each callback stores items with setData, refreshes
 * GlyphCache and calls updateTableExtent. mLatestId and mOldestId pin the IDs at which each end is
 * known to be complete. prepareResume and fetchDatasResume save and restore which item sat at the
 * view centre. Cells outside the data range come from m_PrefabExtendCell through mPrefabCache.
 */
using System;
using System.Linq;
using UnityEngine;
using CalreTo.SummonRoad;
using LitJson.CalreTo;

public abstract class TableViewExtend : TableView
{
	/// <summary>アイテムの余剰領域数</summary>
	/// <remarks>
	/// 隠れセル数 + 余剰 + 1
	/// </remarks>
	protected abstract int cDataReserved { get; }

	/// <summary>表示アイテム数</summary>
	protected abstract int cDataCount { get; }

	/// <summary>取得アイテム数</summary>
	/// <remarks>
	/// 余剰領域以下であること
	/// </remarks>
	protected abstract int cFetchCount { get; }

	/// <summary>
	/// テーブル制御
	/// </summary>
	protected TableViewExtend()
	{
		// Slots are reused modulo this size, so the live data range must stay no longer than
		// cDataReserved; head and tail fetches trim it to cDataCount.
		mDatas = new object[cDataReserved];

		// long.MinValue means no resume point is prepared.
		mResumeFetchId = long.MinValue;
	}

	public override TableView.Direction cDirection { get { return TableView.Direction.Vertical; } }

	/// <summary>初回取得</summary>
	protected bool mFirstFetch { get; private set; }

	/// <summary>再取得</summary>
	protected long mLatestId;

	// 読み込み済みの終端 ( 追加したいＩＤ )
	protected long mOldestId { get; private set; }

	// 最終データ取得日時
	protected DateTime mUpdateTimeDate { get; private set; }

	/// <summary>メニュー操作オブジェクトが初期化されているかを取得</summary>
	protected bool mIsTableInitialized { get; private set; }

	/// <summary>テーブルの寸法の表示下限バッファ</summary>
	[SerializeField] protected CellBase m_PrefabCell;

	/// <summary>テーブルの寸法の表示上限バッファ</summary>
	[SerializeField] protected CellBase m_PrefabExtendCell;

	/// <summary>プレハブキャッシュ</summary>
	protected PrefabCache mPrefabCache = new PrefabCache();

	/// <summary>TableView内のプレハブはこれを継承しませう</summary>
	public class CellBase : MonoBehaviour
	{
		/// <summary>
		/// m_Pivot's height is the cell size getCellSize reports for this prefab.
		/// </summary>
		[SerializeField] internal UIWidget m_Pivot;
	}

	/// <summary>メニュー操作オブジェクトをクリア</summary>
	/// <remarks>各初期化前に呼出して、終端まで移動させます。</remarks>
	protected void clearTable()
	{

		Debug.Log("clearTable");

		// テーブルのデータを削除
		mIndexDatasHead = 0;
		mIndexDatasTail = 0;

		// 先頭登録IDと終端登録IDを初期化
		mFirstFetch = true;
		mLatestId = long.MaxValue;
		mOldestId = long.MinValue;

		// キャッシュを初期化
		initGlyphCache();

		// 描画テーブルの寸法を更新
		updateTableExtent();

		// 終端へ移動
		moveToHeadPos(base.mPosTableHead);
	}

	/// <summary>定位置でのサンプル</summary>
	protected object getData(int index)
	{

		// Indices may be negative, so C#'s remainder is shifted into range. With 10 slots, index
		// -1 gives -1 and maps to slot 9, and index 23 maps to slot 3.
		if (mDatas != null && mIndexDatasTail <= index && index < mIndexDatasHead)
		{
			// 配置がずれて見えるので、こっちですよ ... うーん
			int wrap = index % mDatas.Length;
			return mDatas[wrap < 0 ? wrap + mDatas.Length : wrap];
		}
		return null;
	}

	/// <summary>定位置でのサンプル</summary>
	protected void setData(int index, object value)
	{
		if (mDatas != null)
		{
			// 配置がずれて見えるので、こっちですよ ... うーん
			int wrap = index % mDatas.Length;
			mDatas[wrap < 0 ? wrap + mDatas.Length : wrap] = value;
		}

		// Every write marks cells for rebuilding on the next LateUpdate.
		invalidateCells();
	}

	/// <summary>データからIDを取得する</summary>
	protected virtual long getDataId(object data)
	{
		// With this default, getTailId yields long.MinValue, so fetchDatasTail and
		// fetchDatasUpdate skip their request.
		return long.MinValue;
	}

	/// <summary>インデックスからIDを取得する</summary>
	protected long getDataId(int index)
	{
		return getDataId(getData(index));
	}

	/// <summary>マッピング状態から最新のIDを取得する</summary>
	protected long getHeadId()
	{

		object datas = getData(mIndexDatasHead - 1);
		// Returns long.MaxValue when the range is empty, so fetchDatasHead has no ID to page from.
		// getTailId uses long.MinValue the same way.
		return datas == null ? long.MaxValue : getDataId(datas);
	}

	/// <summary>マッピング状態から終端のIDを取得する</summary>
	protected long getTailId()
	{
		object datas = getData(mIndexDatasTail);
		return datas == null ? long.MinValue : getDataId(datas);
	}

	/// <summary>
	/// 頭側に連続したデータがあるか
	/// </summary>
	/// <returns>false ならば頭側のデータを取得するべき</returns>
	protected bool isHeadContinued()
	{
		// Once mLatestId is pinned to the current head ID this returns false. While mLatestId is
		// still long.MaxValue, any stored head ID keeps it true.
		return getHeadId() < mLatestId;
	}

	/// <summary>
	/// 終端側に連続したデータがあるか
	/// </summary>
	/// <returns>false ならば終端側のデータを取得するべき</returns>
	protected bool isTailContinued()
	{
		return mOldestId < getTailId();
	}

	/// <summary>データ取得サンプル</summary>
	protected virtual void fetchDatas(int getType, long id, int count, System.Action<object[]> complete)
	{
	}

	/// <summary>通信中表示開始</summary>
	protected void startConnection()
	{
		// DateTime.MaxValue in mFetchDate marks a request in progress. endConnection stamps the
		// finish time, and initTable pulls any future value back to now.
		mFetchDate = new DateTime(DateTime.MaxValue.Ticks);
	}

	/// <summary>通信中表示終了</summary>
	protected void endConnection()
	{
		mFetchDate = DateTime.Now;
	}

	/// <summary>通信エラーを取得</summary>
	protected RpcoderErrorHandler getConnectionError(Action retry)
	{
		// リトライするけど処理を継続していると、リトライのループに陥り続けます (←笑いごとじゃないよー)
		return PopupError.GetHandler(retry);
	}

	/// <summary>
	/// テーブルが破棄された場合に処理を終了するためのフラグ
	/// 非キャンセルのデータ更新時に空白を取得する暴走対策
	/// </summary>
	protected bool isConnectionCancelled
	{
		get
		{
			return !mIsTableInitialized;
		}
	}

	/// <summary>初回取得</summary>
	protected void fetchDatasFirst()
	{

		// Asks for cFetchCount + 1 items but stores at most cFetchCount; the extra item only shows
		// whether more exist. Items go to decreasing indices from -1, so the first received item
		// ends up at the head. Example: with cFetchCount 20, receiving 15 items fills -15 to -1
		// and pins mOldestId to the tail ID, while 21 items store 20 and leave the tail open.
		Debug.Log("fetchDatasFirst");

		// 画面から削除
		clearTable();

		// 先頭から取得
		fetchDatas(0, -1, cFetchCount + 1, (datas) =>
		{
			if (datas != null)
			{
				// 時計取得
				mUpdateTimeDate = DateTime.Now;
				mFirstFetch = false;

				// 取得する
				for (int index = 0, length = Math.Min(datas.Length, cFetchCount); index < length; ++index)
				{
					// データ
					setGlyphCache(datas[index]);
					setData(--mIndexDatasTail, datas[index]);
				}

				// 先頭データは複数回取得するため、停滞します
				mLatestId = getHeadId();

				// 0件取得で右記がtrueになります
				// データの個数が最大件数以内ならば、終端に到達したと考えちゃう
				if (datas.Length < cFetchCount + 1)
				{
					mOldestId = getTailId();
				}

				// 今は、これ ...  ( ･_･)?
				updateGlyphCache();

				// テーブルの寸法を更新
				updateTableExtent();

				// 終端へ移動
				moveToHeadPos(mPosTableHead);
			}
		});
	}

	/// <summary>先頭側のデータを取得</summary>
	protected void fetchDatasHead()
	{

		Debug.Log("fetchDatasHead");

		// 先頭から取得
		long id = getHeadId();
		// Needs at least one stored item, since long.MaxValue is getHeadId's empty-range value.
		if (id != long.MaxValue)
		{
			// 先頭を上書きする際にFaceJustの位置を検査する必要があるため、要求数に1を足す
			// 注視するIDから、指定数の値を間引かずに取得する
			fetchDatas(2, id, cFetchCount + 1, (datas) =>
			{
				// scroll is decided before storing. It needs at least one returned item, a head ID
				// that had already reached mLatestId, and no drag in progress; the view then
				// springs to the new head after the extent update.
				if (datas != null)
				{
					// 表示された直後に更新が始まらない為、更新日付を更新する
					updateTime(0);

					// 下部スクロール検査
					bool scroll = 0 < datas.Length && !isHeadContinued() && !m_ScrollView.isDragging;

					// 取得する
					for (int index = 0, length = Math.Min(datas.Length, cFetchCount); index < length; ++index)
					{
						// データ
						setGlyphCache(datas[index]);
						setData(mIndexDatasHead++, datas[index]);
					}

					// 委ねる表示領域
					int tail = mIndexDatasHead - cDataCount;
					// Keeps at most cDataCount items by moving the tail up. Example: head 45 and
					// cDataCount 40 raise a tail of 0 to 5, and the dropped slots are overwritten
					// later.
					if (mIndexDatasTail < tail)
					{
						mIndexDatasTail = tail;
					}

					// 0件取得で右記がtrueになります
					// データの個数が最大件数以内ならば、終端に到達したと考えちゃう
					if (datas.Length < cFetchCount + 1)
					{
						mLatestId = getHeadId();
					}

					// 今は、これ ...  ( ･_･)?
					updateGlyphCache();

					// テーブルの寸法を更新
					updateTableExtent();

					// 下部スクロールが完了済みで元々の位置が終端部であれば、スクロール処理を実行します
					if (scroll)
					{
						scrollToHeadPos(mPosTableHead);
					}
				}

			});
		}
	}

	/// <summary>終端のデータを取得</summary>
	protected void fetchDatasTail()
	{
		Debug.Log("fetchDatasTail");

		// 終端から取得
		long lastId = getTailId();
		// Mirrors fetchDatasHead: new items go to decreasing indices, and the head is pulled down
		// to tail + cDataCount.
		if (lastId != long.MinValue)
		{
			// 注視するIDから、指定数の値を間引かずに取得する
			fetchDatas(1, lastId, cFetchCount + 1, (datas) =>
			{
				if (datas != null)
				{
					// 表示された直後に更新が始まらない為、更新日付を更新する
					updateTime(0);

					// 取得する
					for (int index = 0, length = Math.Min(datas.Length, cFetchCount); index < length; ++index)
					{
						// データ
						setGlyphCache(datas[index]);
						setData(--mIndexDatasTail, datas[index]);
					}

					// 委ねる表示領域
					int head = mIndexDatasTail + cDataCount;
					if (head < mIndexDatasHead)
					{
						mIndexDatasHead = head;
					}

					// 0件取得で右記がtrueになります
					// データの個数が最大件数以内ならば、終端に到達したと考えちゃう
					if (datas.Length < cFetchCount + 1)
					{
						mOldestId = getTailId();
					}

					// 今は、これ ...  ( ･_･)?
					updateGlyphCache();

					// テーブルの寸法を更新
					updateTableExtent();
				}
			});
		}

	}

	/// <summary>余裕分のデータを取得</summary>
	protected void fetchDatasUpdate()
	{

		// Picks a window of cFetchCount indices centred on the view and clamps it into the data
		// range. Example: view 10 to 20 and cFetchCount 6 give (30 - 6) / 2 = 12, so the window is
		// 12 to 18. With data 0 to 15, the head clamps to 15 and the tail to 9.
		if (mIndexDatasTail < mIndexDatasHead)
		{

			// 注目する表示領域の中央値
			int indexTail = (mIndexViewHead + mIndexViewTail - cFetchCount) / 2;
			int indexHead;

			if (indexTail < mIndexDatasTail)
			{
				// 表示領域の先頭部を指してしまうので補正
				indexTail = mIndexDatasTail;

				// 表示域を委ねる必要がある
				indexHead = indexTail + cFetchCount;
				if (mIndexDatasHead < indexHead)
				{
					indexHead = mIndexDatasHead;
				}
			}
			else
			{
				// 表示枚数を補っていく
				indexHead = indexTail + cFetchCount;
				if (mIndexDatasHead < indexHead)
				{
					// 表示領域の終端部を指すので補正
					indexHead = mIndexDatasHead;
					indexTail = indexHead - cFetchCount;
					if (indexTail < mIndexDatasTail)
					{
						// 表示領域の先頭部を指してしまうので補正
						indexTail = mIndexDatasTail;
					}
				}
			}

			long id = getDataId(indexTail);

			if (id != long.MinValue)
			{
				// 注視するIDから、指定数の値を間引かずに取得する
				Debug.Log("fetchDatasUpdate");
				// Requests exactly the window length, starting from the ID at the window's tail.
				fetchDatas(4, id, indexHead - indexTail, (datas) =>
				{
					if (datas != null)
					{
						// 表示された直後に更新が始まらない為、更新日付を更新する
						updateTime(0);

						// Merges by ID in order, and a local item with no matching returned ID is
						// stepped over and kept. Example: local IDs 10, 11, 12 with returned 10,
						// 12 replace 10 and 12 and keep 11. The loop stops at the data head or
						// when the reply runs out.
						for (int datasReadPos = 0; datasReadPos < datas.Length && indexTail < mIndexDatasHead; ++indexTail)
						{
							// 時間が経過していると削除していることがあるので要確認
							if (getDataId(datas[datasReadPos]) == getDataId(indexTail))
							{
								// データ
								setGlyphCache(datas[datasReadPos]);
								setData(indexTail, datas[datasReadPos++]);
							}
						}

						// 今は、これ ...  ( ･_･)?
						updateGlyphCache();

						// テーブルの寸法を更新
						updateTableExtent();
					}
				});
			}
		}
	}

#region 退避と復帰

	/// <summary>退避準備</summary>
	protected void prepareResume()
	{

		// With no data held nothing is saved, so isResumePrepared keeps its previous answer.
		if (mIndexDatasTail < mIndexDatasHead)
		{

			// 取得するデータの検索空間を指定
			int indexTail = (mIndexViewHead + mIndexViewTail - cFetchCount) / 2;
			if (indexTail < mIndexDatasTail)
			{
				// 表示領域の先頭部を指してしまうので補正
				indexTail = mIndexDatasTail;
			}
			else if (mIndexDatasHead < indexTail + cFetchCount)
			{
				// 表示領域の終端部を指すので補正
				indexTail = mIndexDatasHead - cFetchCount;
				if (indexTail < mIndexDatasTail)
				{
					// 表示領域の先頭部を指してしまうので補正
					indexTail = mIndexDatasTail;
				}
			}

			// 再開時に取得するここから再開させます
			mResumeFetchId = getDataId(indexTail);
	
			// 再開時に保管しておくここに追加させます
			mResumeOldestId = mOldestId;

			// 再開されたときに復元させたいデータキー
			float base_pos = mPosViewCenter;
			// The item under the view centre, clamped into the data range, is remembered by ID
			// along with where the centre fell relative to it.
			int index = getCellIndexFromPos(base_pos);

			// 範囲補正
			if (index < mIndexDatasTail)
			{
				index = mIndexDatasTail;
			}
			else if (mIndexDatasHead <= index)
			{
				index = mIndexDatasHead - 1;
			}

			mResumeReposId = getDataId(index);

			float a = getCellBound(index);
			float b = getCellBound(index + 1);
			// OffsetA is the centre's fraction through the cell, and OffsetB is its distance from
			// the nearer cell edge when it lies outside. Example: a cell from 100 to 200 saves 0.5
			// and 0 for centre 150, or 0 and 10 for centre 90. An empty or inverted cell saves 0
			// and 0.
			if (b <= a)
			{
				// 中央座標がセルの始点付近で配置されるはずよ ... 偉い人いつも優しいから ... ねぇ
				mResumeReposOffsetA = 0f;
				mResumeReposOffsetB = 0f;
			}
			else if (base_pos < a)
			{
				// 中央座標がセルの終点付近で配置されるはずよ ... とっても優しいから ... ねぇ
				mResumeReposOffsetA = 0f;
				mResumeReposOffsetB = a - base_pos;
			}
			else if (b < base_pos)
			{
				// 中央座標がセルの終点付近で配置されるはずよ ... とっても優しいから ... ねぇ
				mResumeReposOffsetA = 1f;
				mResumeReposOffsetB = b - base_pos;
			}
			else
			{
				// 中央座標はセルの要素配置決定付近で配置されます ... ホッ
				mResumeReposOffsetA = (base_pos - a) / (b - a);
				mResumeReposOffsetB = 0f;
			}
		}
	}

	/// <summary>復帰準備を解除します</summary>
	protected void removeResume()
	{
		mResumeFetchId = long.MinValue;
	}

	/// <summary>退避復帰が準備状態であるか調べます</summary>
	protected bool isResumePrepared()
	{
		// いいコードだ ...
		return mResumeFetchId != long.MinValue;
	}

	/// <summary>退避したテーブルを復帰する</summary>
	protected void fetchDatasResume()
	{

		Debug.Log("fetchDatasResume");

		// 画面から削除
		clearTable();

		// 再開全体を読み込ませて部分を監視するのはいかがでしょう ... ダメ☆
		fetchDatas(4, mResumeFetchId, cFetchCount + 1, (datas) =>
		{
			if (datas != null)
			{
				// 時計取得
				mUpdateTimeDate = DateTime.Now;
				mFirstFetch = false;

				// ユーザにダブって見えるだけ
				int count = Math.Min(datas.Length, cFetchCount);
				// Resumed items take increasing indices from -count, so the head ends at 0. Unlike
				// fetchDatasFirst, the first received item lies at the tail.
				mIndexDatasHead = -count;
				mIndexDatasTail = -count;

				for (int index = 0; index < count; ++index)
				{
					// データ
					setGlyphCache(datas[index]);
					setData(mIndexDatasHead++, datas[index]);
				}

				// 0件取得で右記がtrueになります
				// 終端に到達したことを示すために、次の終端データの取得値を固定
				if (datas.Length < cFetchCount + 1)
				{
					mLatestId = getHeadId();
				}
				// The tail's completion state comes from the save, while the head is pinned only
				// when a short page arrived.
				mOldestId = mResumeOldestId;

				// 今は、これ ...  ( ･_･)?
				updateGlyphCache();

				// テーブルの寸法を更新
				updateTableExtent();

				// データ位置を復元
				float cX = mPosViewCenter;

				int seekCreateIndex;
				// Stops at the first item whose ID is not below the saved ID, or at the last item.
				// It lands on the saved item only when IDs rise with index.
				for (seekCreateIndex = mIndexDatasTail; seekCreateIndex < mIndexDatasHead - 1 && getDataId(seekCreateIndex) < mResumeReposId; ++seekCreateIndex)
				{
				}

				float headCellPos = getCellBound(seekCreateIndex);
				// The point cell start + size × OffsetA − OffsetB is brought to the view centre.
				// Because moveToHeadPos puts its argument at the head edge, viewHead − centre is
				// added. Example: cell 300 to 400, OffsetA 0.5, centre 250 and head 500 pass 600,
				// which puts 350 at the centre.
				float tailCellPos = getCellBound(seekCreateIndex + 1);

				// おまじないのような気がする ...
				moveToHeadPos(mPosViewHead - cX + headCellPos + (tailCellPos - headCellPos) * mResumeReposOffsetA - mResumeReposOffsetB);
			}
		});
	}

	// 復帰情報
	// 復帰テスト後に break で復帰処理を起動しましょう

	/// <summary>終端データ取得開始</summary>
	private long mResumeFetchId;

	/// <summary>終端データ取得IDを退避します</summary>
	private long mResumeOldestId;

	/// <summary>注視を停止した際に注視していたデータ</summary>
	private long mResumeReposId;

	/// <summary>注視を停止した際に注視していたデータを覗く領域の比率</summary>
	private float mResumeReposOffsetA;

	/// <summary>注視を停止した際に注視していたデータを覗く領域の寸法</summary>
	private float mResumeReposOffsetB;

#endregion

	/// <summary>グリフ生成</summary>
	protected virtual void initGlyphCache()
	{
	}

	/// <summary>グリフ生成</summary>
	protected virtual void setGlyphCache(object data)
	{
	}

#region データ更新機能

	/// <summary>グリフ更新</summary>
	protected void updateGlyphCache()
	{
		GlyphCache.instance.update();
	}

	/// <summary>時間経過の更新</summary>
	protected void updateTime(double interval)
	{

		//　流れた時間
		DateTime time = DateTime.Now;
		double elapsed = (time - mUpdateTimeDate).TotalMilliseconds;

		// Runs only after more than interval milliseconds since mUpdateTimeDate. Every held index
		// then gets onUpdateTime with the whole elapsed time, and the clock restarts.
		// updateTime(0) after a fetch fires on any positive elapsed time.
		if (interval < elapsed)
		{
			mUpdateTimeDate = time;

			// 描画されているデータに反映させる
			for (int index = mIndexDatasTail; index < mIndexDatasHead; ++index)
			{
				onUpdateTime(index, elapsed);
			}

			// セルの更新フラグ
			invalidateCells();
		}
	}

	/// <summary>時刻更新</summary>
	protected virtual void onUpdateTime(int index, double elapsed)
	{
	}

#endregion

#region 継承内容

	/// <summary>メニュー操作オブジェクトの初期化</summary>
	protected void initTable()
	{
		base.initTable();

		DateTime time = DateTime.Now;
		if (time < mFetchDate)
		{
			mFetchDate = time;
		}
		mIsTableInitialized = true;
	}

	/// <summary>セルサイズの取得</summary>
	protected override float getCellSize(int index)
	{
		// Indices outside the data range are sized by m_PrefabExtendCell and held ones by
		// m_PrefabCell.
		if (index < mIndexDatasTail || mIndexDatasHead <= index)
		{
			// 終端セル
			return m_PrefabExtendCell.m_Pivot.height;
		}
		else
		{
			return m_PrefabCell.m_Pivot.height;
		}
	}

	/// <summary>Add cell</summary>
	protected override MonoBehaviour createCell(int index, MonoBehaviour cell)
	{

		// "キャッシュ"

		if (index < mIndexDatasTail || mIndexDatasHead <= index)
		{
			// Only indices outside the data range get a cell here, from mPrefabCache with the cell
			// being reused passed along; held indices get null.
			return mPrefabCache.instantinate(m_PrefabExtendCell, cell) as CellBase;
		}
		else
		{
			return null;
		}
	}

	/// <summary>Remove cell</summary>
	protected override void releaseCell(MonoBehaviour cell)
	{
		// Cells go back to mPrefabCache, and TableView's LateUpdate, updateTableExtent and
		// releaseTable all reach this through releaseCell.
		mPrefabCache.recycle(cell);
	}

	/// <summary>メニュー操作オブジェクトを解放</summary>
	protected void releaseTable()
	{

		// 各テーブルのデータは初期化時に破棄されている前提 ..
		GlyphCache.instance.clear();
		// Clears every slot, not just the live range. mIsTableInitialized drops before the base
		// release, so isConnectionCancelled turns true.
		for (int index = 0; index < cDataReserved; ++index)
		{
			mDatas[index] = null;
		}

		mIsTableInitialized = false;
		base.releaseTable();

		// テーブルリンクオブジェクトが破棄された時点で不要になる参照はまとめて破棄しましょ
		GC.Collect();
	}

#endregion

	/// <summary>テーブルの先頭の境界 + 1</summary>
	protected int mIndexDatasHead;

	/// <summary>テーブルの終端の境界</summary>
	protected int mIndexDatasTail;

	// 共通化不可能なテーブルが別れたので改名が必用というか基底クラスと名前が被りやがったの
	private object[] mDatas;

	/// <summary>フェッチ日時を取得</summary>
	protected DateTime mFetchDate;

	/// <summary>切替用メニュー</summary>
	[SerializeField] protected ChatMenu m_ChatMenu;
}

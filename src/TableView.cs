/*
 * Lays out a virtual list of variable-size cells along one axis of an NGUI UIScrollView and keeps
 * live cell objects only for indices in view. updateTableExtent turns the logical range into
 * cumulative bounds via getCellSize, keeping the coordinate near the view centre fixed. It also
 * sizes a transparent spacer widget so the scroll view's bounds cover the whole table. LateUpdate
 * reads the panel corners, finds the visible index range by binary search over the bounds, and
 * reuses, creates via createCell, positions or releases cells. initTable must run before the rest
 * and releaseTable undoes it; mInvalidateCells forces a full cell rebuild on the next LateUpdate.
 */
using System;
using UnityEngine;


/// <summary>レイアウトされたセルを持つスクロールビュー</summary>
public abstract class TableView : MenuBase
{

	/// <summary>
	/// スクロール方向です。
	/// </summary>
	public enum Direction
	{
		Vertical,
		Horizontal,
	};

	/// <summary>スクロール方向</summary>
	public abstract Direction cDirection { get; }

	/// <summary>セルサイズ</summary>
	/// <remarks>
	/// セルの位置は、前のセルの終点がセルの始点になります。
	/// 上部のセルが末尾で、下部のセルが先頭です。
	/// インデックスの増加方向は、下部から上部です。
	/// </remarks>
	protected abstract float getCellSize(int index);

	/// <summary>セル作成</summary>
	protected abstract MonoBehaviour createCell(int index, MonoBehaviour cell);

	/// <summary>バネ移動のパワー</summary>
	public virtual float cSpringPanelStrength { get { return 10f; } }

	/// <summary>テーブルの境界</summary>
	protected float mPosTableHead { get; private set; }
	protected float mPosTableTail { get; private set; }

	/// <summary>コンテンツ描画する範囲</summary>
	protected float mPosViewHead { get; private set; }
	/// <summary>
	/// View edges in scroll-view local space, read from the panel corners in LateUpdate.
	/// mPosViewCenter is their midpoint and anchors bound rebuilding.
	/// </summary>
	protected float mPosViewTail { get; private set; }
	protected float mPosViewCenter { get; private set; }

	/// <summary>コンテンツ描画する範囲のセルインデックス</summary>
	protected int mIndexViewHead { get; private set; }
	/// <summary>
	/// Cell indices covered by the view, tail inclusive and head exclusive; mCells has one slot per
	/// index in this range.
	/// </summary>
	protected int mIndexViewTail { get; private set; }

	// private data
	private MonoBehaviour[] mCells;
	/// <summary>
	/// mCellBounds[i] is the start of cell mCellBoundsTail + i and mCellBounds[i + 1] is its end,
	/// so the array holds one more entry than there are cells.
	/// </summary>
	private float[] mCellBounds;
	private int mCellBoundsTail;

	/// <summary>コンテンツのロジック範囲</summary>
	protected int mIndexTableHead;
	/// <summary>
	/// Read by updateTableExtent and LateUpdate to decide which indices get bounds and cells. Tail
	/// is inclusive, head exclusive, and either may be negative.
	/// </summary>
	protected int mIndexTableTail;

	/// <summary>メニュー操作オブジェクトの初期化</summary>
	protected void initTable()
	{

		Debug.Log("initTable");
		mCellBounds = null;
		// Makes the next LateUpdate rebuild cells even if the view did not move.
		mInvalidateCells = true;

		// 終端に無自覚に影響を与えてくれるので、透明な NGUI の寸法以外が特徴のないゴミ UIWidget で塞ごう
		mSpacer = NGUITools.AddWidget<UIWidget>(m_ScrollView.gameObject);
		// The spacer stretches the scroll view's bounds over the whole table. Its pivot is on the
		// tail edge, so its localPosition is its tail coordinate, which is how updateTableExtent
		// places it.
		mSpacer.pivot = cDirection == Direction.Horizontal ? UIWidget.Pivot.Left : UIWidget.Pivot.Bottom;
		mSpacer.width = 8;
		mSpacer.height = 8;
		mSpacer.gameObject.SetActive(true);
	}

	/// <summary>初期化されているかを調べます。</summary>
	/// <remarks>
	/// セルが1つもない場合は非初期化状態になります
	/// </remarks>
	protected bool isTableInit()
	{
		// もっと行儀の良い方法と ... 良い名前が見付からない ...
		return mSpacer != null;
	}

	/// <summary>データのマッピングを取得します。</summary>
	protected MonoBehaviour getCell(int index)
	{

		// Only indices inside the current view range have slots. Any other index, or a slot where
		// createCell returned null, yields null.
		if (mCells != null && mIndexViewTail <= index && index < mIndexViewHead)
		{
			return mCells[index - mIndexViewTail];
		}
		return null;
	}
	/// <summary>境界の位置を取得します。</summary>
	protected float getCellBound(int index)
	{

		if (mCellBounds != null)
		{
			index -= mCellBoundsTail;
			if (0 <= index && index < mCellBounds.Length)
			{
				return mCellBounds[index];
			}
		}
		// Outside the bounds array, or before updateTableExtent has built it, a bound reads as 0.
		return 0f;
	}
	/// <summary>境界から指定のインデックスを取得します。</summary>
	protected int getCellIndexFromPos(float pos)
	{

		if (mCellBounds != null)
		{
			return mCellBoundsTail + searchCellBounds(pos, 0, mCellBounds.Length - 1);
		}
		// int.MinValue marks that no bounds exist yet.
		return int.MinValue;
	}
	/// <summary>境界を二分探査して指定の位置を超える境界のインデックスを求めます。</summary>
	private int searchCellBounds(float pos, int index, int end)
	{
		// Finds the largest i in [index, end - 1] with mCellBounds[i] <= pos, clamping to index
		// below and end - 1 above. Example: bounds 0, 100, 200, 300 and pos 150 narrow (0,3) to
		// (1,3) to (1,2) and return 1, the cell spanning 100 to 200. Because end - 1 is the
		// highest answer, a search over the whole array returns a cell index and never the final
		// bound.
		while (index < end - 1)
		{
			int middle = (index + end) / 2;
			if (pos < mCellBounds[middle])
			{
				end = middle;
			}
			else
			{
				index = middle;
			}
		}
		return index;
	}

	/// <summary>コンテンツ範囲の更新</summary>
	/// <remarks>
	/// コンテンツ終端までスクロールできる寸法に調整されます
	/// </remarks>
	protected virtual void updateTableExtent()
	{

		if (!isTableInit()) { return; }

		// View cells whose index falls outside the new table range are released now, so LateUpdate
		// later only sees null in those slots.
		if (mCells != null)
		{
			// 不要のビューは編集する
			int newIndexTail = Math.Max(mIndexViewTail, mIndexTableTail);
			int newIndexHead = Math.Min(mIndexViewHead, mIndexTableHead);

			// 終端領域
			for (int index = mIndexViewTail; index < mIndexViewHead; ++index)
			{
				if (index < newIndexTail || newIndexHead <= index)
				{
					releaseCell(mCells[index - mIndexViewTail]);
					mCells[index - mIndexViewTail] = null;
				}
			}
		}

		// 境界を再構築する
		float basePos;
		if (mIndexTableTail < mIndexTableHead)
		{
			int index;
			if(mCellBounds != null)
			{
				// The anchor is an old bound near the view centre that keeps its coordinate. This
				// stops cells around the centre from jumping when rows are added or dropped at
				// either end.
				int tailIndexCommon = Math.Max(mIndexTableTail, mCellBoundsTail);
				int headIndexCommon = Math.Min(mIndexTableHead, mCellBoundsTail + mCellBounds.Length - 1);   // 境界は常に、1 つ多く保有しているようです
				if(tailIndexCommon < headIndexCommon)
				{
					// 中央ぎわの方が境界計算が早い
					index = mCellBoundsTail + searchCellBounds(mPosViewCenter, tailIndexCommon - mCellBoundsTail, headIndexCommon - mCellBoundsTail);

					// Picks the nearer end of the centre cell: once the centre is past the cell's
					// midpoint, the upper bound index + 1 becomes the anchor.
					if((getCellBound(index) + getCellBound(index + 1)) * 0.5f < mPosViewCenter)
					{
						++index;
					}

					basePos = getCellBound(index);
				}
				else
				{
					// Without overlap the layout starts fresh at 0. That origin goes to the tail
					// index if the range is wholly positive, the head index if wholly negative,
					// otherwise to index 0. Example: range -3 to 5 puts 0 at index 0, with cells
					// -3 to -1 below it.
					if (0 < mIndexTableTail)
					{
						// テーブルが正の領域に位置する場合
						// ローカル座標の基準は 0 から始めます
						index = mIndexTableTail;
					}
					else if(mIndexTableHead < 0)
					{
						// テーブルが負の領域に位置する場合
						// ローカル座標の基準はオーバー DSC が 0.0f です。(先頭要素も高さを持ち、それより下にあるはずです)
						index = mIndexTableHead;
					}
					else
					{
						// テーブルが 0 をまたいでいる場合
						// 0からはじめましょう
						index = 0;
					}

					basePos = 0f;
				}
			}
			else
			{
				if (0 < mIndexTableTail)
				{
					// テーブルが正の領域に位置する場合
					// ローカル座標の基準は 0 から始めます
					index = mIndexTableTail;
				}
				else if(mIndexTableHead < 0)
				{
					// テーブルが負の領域に位置する場合
					// ローカル座標の基準はオーバー DSC が 0.0f です。(先頭要素も高さを持ち、それより下にあるはずです)
					index = mIndexTableHead;
				}
				else
				{
					// テーブルが 0 をまたいでいる場合
					// 0からはじめましょう
					index = 0;
				}

				basePos = 0f;
			}

			// メンバ再構築とループテンプレート
			mCellBounds = new float[mIndexTableHead - mIndexTableTail + 1];
			// Bounds are filled outward from the anchor, upward by adding each cell size and then
			// downward by subtracting, so getCellSize is called once per cell.
			mCellBoundsTail = mIndexTableTail;

			// ローカル座標
			int indexBefore = index;
			float localPos = basePos;
			mCellBounds[indexBefore - mCellBoundsTail] = localPos;

			// for スタートループ
			while (indexBefore < mIndexTableHead)
			{
				localPos += getCellSize(indexBefore++);
				mCellBounds[indexBefore - mCellBoundsTail] = localPos;
			}

			// ローカル座標
			indexBefore = index;
			localPos = basePos;

			// for テールループ
			while (mIndexTableTail < indexBefore)
			{
				localPos -= getCellSize(--indexBefore);
				mCellBounds[indexBefore - mCellBoundsTail] = localPos;
			}
		}
		else
		{
			mCellBounds = null;
			mCellBoundsTail = 0;
		}

		// テーブルの境界
		mPosTableTail = getCellBound(mIndexTableTail);
		mPosTableHead = getCellBound(mIndexTableHead);

		// コンテンツ寸法と幅のどっちが長いかを取得
		float contents;
		float startPoint;
		float length;
		if (cDirection == Direction.Horizontal)
		{
			Vector4 size = m_ScrollView.panel.baseClipRegion;
			contents = size.z;
		}
		else
		{
			contents = m_ScrollView.panel.baseClipRegion.w;
		}

		// 長い方の寸法を使って確実に終端まで描画する様に、終端と幅の差を埋めます。UIScrollView.RestrictWithinBounds()
		length = mPosTableHead - mPosTableTail;
		// A table shorter than the viewport is stretched to the viewport length and aligned with
		// its head end, so the content sits against the head edge. Longer tables span exactly from
		// tail to head. Example: bounds 0 to 300 in a 500 high clip give start -200 and length
		// 500.
		if (contents < length)
		{
			// コンテンツが寸法より小さい場合
			startPoint = mPosTableTail;
		}
		else
		{
			// 寸法がコンテンツより小さい場合
			startPoint = mPosTableHead - contents;
			length = contents;
		}

		// スペーサの寸法は表示寸法もしくはコンテンツ寸法の大きい方
		// スペーサの配置は常にデータの終端
		// NGUI の寸法は整数型です。小数点以下が切り捨てられます
		if (cDirection == Direction.Horizontal)
		{
			// 水平スペーサの位置
			Vector3 spacerPos = mSpacer.transform.localPosition;
			spacerPos.x = startPoint;
			mSpacer.transform.localPosition = spacerPos;

			mSpacer.width = (int)length;
		}
		else
		{
			// 垂直スペーサの位置
			Vector3 spacerPos = mSpacer.transform.localPosition;
			spacerPos.y = startPoint;
			mSpacer.transform.localPosition = spacerPos;

			mSpacer.height = (int)length;
		}

		// 中央判定が移動しているので ...
		m_ScrollView.UpdateScrollbars();
		if (!m_ScrollView.isDragging)
		{
			// 下端の処理
			m_ScrollView.RestrictWithinBounds(false);
		}

		// 視点座標が変更されました
		mInvalidateCells = true;
	}

	/// <summary>セルの更新</summary>
	protected void LateUpdate()
	{
		if (!isTableInit()) { return; }

		// コンテンツの表示範囲
		float newPosTail = cDirection == Direction.Horizontal ? m_ScrollView.panel.localCorners[0].x : m_ScrollView.panel.localCorners[0].y;
		// NGUI orders corners bottom-left, top-left, top-right, so tail is the left or bottom edge
		// and head is the right or top edge.
		float newPosHead = cDirection == Direction.Horizontal ? m_ScrollView.panel.localCorners[2].x : m_ScrollView.panel.localCorners[1].y;

		// スクロールビューの表示位置を監視
		// テーブルを初期化する際は、視点座標の監視を行わないため、全てのセルが破棄されます
		if (newPosTail != mPosViewTail || newPosHead != mPosViewHead || mInvalidateCells)
		{
			mPosViewTail = newPosTail;
			mPosViewHead = newPosHead;
			mPosViewCenter = (mPosViewTail + mPosViewHead) * 0.5f;

			// 監視キャッシュ
			int invalidIndexHead = mIndexViewHead;
			int invalidIndexTail = mIndexViewTail;

			// 表示役割のセル配列の範囲を調べます
			if (mCellBounds != null)
			{
				mIndexViewTail = mCellBoundsTail + searchCellBounds(mPosViewTail, 0, mCellBounds.Length - 1);
				// Head is exclusive, hence + 1. Both ends stay inside the table range because
				// searchCellBounds never leaves the bounds array.
				mIndexViewHead = mCellBoundsTail + searchCellBounds(mPosViewHead, 0, mCellBounds.Length - 1) + 1;
			}
			else
			{
				mIndexViewTail = 0;
				mIndexViewHead = 0;
			}

			// セルを破棄したり作成する必要がある場合
			if (mIndexViewHead != invalidIndexHead || mIndexViewTail != invalidIndexTail || mInvalidateCells)
			{
				// 再利用テンプレート作成
				MonoBehaviour[] oldCells = mCells;

				// 再利用テンプレート
				int oldIndexCommonTail;
				int oldIndexCommonHead;
				MonoBehaviour[] reusedCells;
				int reusedCellsReadPos = 0;
				int reusedCellsWritePos = 0;

				if (oldCells == null)
				{
					// 最初の表示は再利用可能なセルが存在しない
					oldIndexCommonTail = int.MaxValue;
					oldIndexCommonHead = int.MinValue;
					reusedCells = null;
				}
				else
				{
					// 再利用テンプレート
					oldIndexCommonTail = Math.Max(invalidIndexTail, mIndexViewTail);
					oldIndexCommonHead = Math.Min(invalidIndexHead, mIndexViewHead);

					// 最大限の配列確保。不足することはない
					reusedCells = new MonoBehaviour[invalidIndexHead - invalidIndexTail];

					// 視点内部の過去の配置から再利用
					for (int index = invalidIndexTail; index < invalidIndexHead; ++index)
					{
						if (index < oldIndexCommonTail || oldIndexCommonHead <= index)
						{
							if (oldCells[index - invalidIndexTail] != null)
							{
								// 配置をずらしつつセルを再利用します
								reusedCells[reusedCellsWritePos++] = oldCells[index - invalidIndexTail];
							}
						}
					}
				}

				// データがない初期化時は配列を作成しない
				if (mIndexViewTail < mIndexViewHead)
				{
					// 新しいセル配置
					mCells = new MonoBehaviour[mIndexViewHead - mIndexViewTail];

					// 視点との重複チェックは表示領域のみ
					int indexCommonHead = Math.Min(mIndexViewHead, mIndexTableHead);
					int indexCommonTail = Math.Max(mIndexViewTail, mIndexTableTail);

					for (int index = indexCommonTail; index < indexCommonHead; ++index)
					{
						// 表示
						MonoBehaviour cell;

						bool building;
						// A cell kept from the overlap is rebuilt only when cells were
						// invalidated. A newly visible index takes the next pooled cell, or null,
						// and always goes through createCell.
						if (oldIndexCommonTail <= index && index < oldIndexCommonHead && oldCells[index - invalidIndexTail] != null)
						{
							// 共通
							cell = oldCells[index - invalidIndexTail];
							building = mInvalidateCells;
						}
						else
						{
							// 再利用
							cell = reusedCellsReadPos < reusedCellsWritePos ? reusedCells[reusedCellsReadPos++] : null;
							building = true;
						}

						if (building)
						{
							// インターフェース経由で構築
							cell = createCell(index, cell);

							// セルの表示位置を固定
							if (cell)
							{
								// An inactive cell counts as newly obtained: it is reparented
								// under the scroll view with identity rotation and unit scale,
								// then activated.
								if (!cell.gameObject.activeSelf)
								{
									cell.transform.parent = m_ScrollView.transform;
									cell.transform.localRotation = Quaternion.identity;
									cell.transform.localScale = Vector3.one;
									cell.gameObject.SetActive(true);
								}

								// Each cell sits at its start bound along the scroll axis and at 0
								// across it.
								if (cDirection == Direction.Horizontal)
								{
									cell.transform.localPosition = new Vector3(getCellBound(index), 0f, 0f);
								}
								else
								{
									cell.transform.localPosition = new Vector3(0f, getCellBound(index), 0f);
								}
							}
						}

						mCells[index - mIndexViewTail] = cell;
					}
			    }

				// 破棄
				while (reusedCellsReadPos < reusedCellsWritePos)
				{
					// Pooled cells that no new index took are released.
					releaseCell(reusedCells[reusedCellsReadPos++]);
				}
			}
		}

		// Cleared every frame, so an invalidation lasts for one LateUpdate.
		mInvalidateCells = false;
	}

	/// <summary>セル削除</summary>
	protected virtual void releaseCell(MonoBehaviour cell)
	{
		// Default release destroys the object; subclasses may override this to pool instead. A row
		// that createCell left empty has nothing to destroy.
		if (cell != null) Destroy(cell.gameObject);
	}

	/// <summary>セルの更新フラグ</summary>
	protected void invalidateCells()
	{
		mInvalidateCells = true;
	}

	/// <summary>指定位置に先頭を移動させます。</summary>
	protected void moveToHeadPos(float pos)
	{

		if (!isTableInit()) { return; }

		// バネ停止
		m_ScrollView.DisableSpring();

		// Moves the content by viewHead - pos so that coordinate pos lands on the top or right
		// view edge. Any spring is stopped first and the position is clamped afterwards. Example:
		// head edge 400 and pos 900 move the content by -500.
		if (cDirection == Direction.Horizontal)
		{
			// 水平方向スクロール
			m_ScrollView.MoveRelative(new Vector3(m_ScrollView.panel.localCorners[2].x - pos, 0f, 0f));
		}
		else
		{
			// 垂直方向スクロール
			m_ScrollView.MoveRelative(new Vector3(0f, m_ScrollView.panel.localCorners[1].y - pos, 0f));
		}
		m_ScrollView.RestrictWithinBounds(false);
	}

	/// <summary>指定位置へスクロールします。</summary>
	protected void scrollToHeadPos(float pos)
	{

		if (!isTableInit()) { return; }

		// 到達地点
		Vector3 newPosition = m_ScrollView.transform.localPosition;
		// Same target as moveToHeadPos, reached by a SpringPanel of strength cSpringPanelStrength
		// instead of a jump.
		if (cDirection == Direction.Horizontal)
		{
			newPosition.x += m_ScrollView.panel.localCorners[2].x - pos;
		}
		else
		{
			newPosition.y += m_ScrollView.panel.localCorners[1].y - pos;
		}

		// 滑らかに移動
		SpringPanel.Begin(m_ScrollView.panel.gameObject, newPosition, cSpringPanelStrength);
	}

	/// <summary>指定位置へスクロールします。</summary>
	protected void exclusiveScrollToTailIndex(int index, SpringPanelExclusive.OnFinished onFinished)
	{

		if (!isTableInit()) { return; }

		// 到達地点
		Vector3 newPosition = m_ScrollView.transform.localPosition;
		// Aligns the start bound of index with the bottom or left view edge using
		// SpringPanelExclusive. onFinished is handed to that spring, and isExclusiveScroll reports
		// whether it is still running.
		if (cDirection == Direction.Horizontal)
		{
			newPosition.x += m_ScrollView.panel.localCorners[0].x - getCellBound(index);
		}
		else
		{
			newPosition.y += m_ScrollView.panel.localCorners[0].y - getCellBound(index);
		}

		// 滑らかに移動
		var spring = SpringPanelExclusive.Begin(m_ScrollView.panel.gameObject, newPosition, cSpringPanelStrength);
		spring.onFinished = onFinished;
	}

	/// <summary>スクロールが動作中であるかを取得します。</summary>
	protected bool isExclusiveScroll()
	{
		return SpringPanelExclusive.isEnableSpring(m_ScrollView.gameObject);
	}

	/// <summary>メニュー操作オブジェクトを解放</summary>
	protected void releaseTable()
	{

		Debug.Log("releaseTable");

		// Releases every view cell through releaseCell, then removes the spacer, after which
		// isTableInit returns false until initTable runs again.
		if (mCells != null)
		{
			foreach (MonoBehaviour cell in mCells)
			{
				releaseCell(cell);
			}
			mCells = null;
		}

		// 間抜けめ
		SpringPanelExclusive.DisableSpring(m_ScrollView.gameObject);

		// 終端のスペーサを削除
		if (mSpacer != null)
		{
			Destroy(mSpacer.gameObject);
			mSpacer = null;
		}
	}

	//------

	/// <summary>範囲更新要求フラグ</summary>
	private bool mInvalidateCells;

	/// <summary>スクロール域の終端補完</summary>
	private UIWidget mSpacer;

	[SerializeField] protected UIScrollView m_ScrollView;

}

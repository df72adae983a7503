/*
 * Keeps a capped history of story lines (a name plus two text rows) and shows it as a scrolling
 * list built from a fixed pool of LogMessage rows. SetLogData only appends to mLogParam. The rows
 * are laid out again in OnEnable each time the log is shown, with the newest entry at the bottom.
 * While the log is shown, Update watches this transform's local y. After a scroll,
 * CheckScrollMoveY lets ChengeUpLog or ChengeDownLog move the row that left the view to the other
 * end with the next older or newer entry.
 */
using UnityEngine;

public class BackLogManager : MonoBehaviour
{
  /// <summary>
  /// Row pitch: rows sit 160 apart, and the scroll widget is sized at 160 per stored entry.
  /// </summary>
  private const float HEI_SIZE = 160;
  private const float LIST_BOTTOM_Y = -170;
  private const float SINGLE_TOP_Y = 310;
  private const float VIEW_BASE_Y = -80;
  private const float MOVE_MIN = 0.1f;
  /// <summary>
  /// Compared against world-space y (transform.position), unlike the other positions here, which
  /// are local units.
  /// </summary>
  private const float GR_LIMIT_POS_Y = 1.28f;
  private const float CLIP_X = -40;
  private const float CLIP_Y = 80;

  private const int MAX_LOG = 200;
  private const int ONE_PAGE_MSG = 4;

  public UIWidget mWidget;
  public UIPanel mPanel;
  public LogMessage[] mLogMsg;
  private struct LogParam
  {
    public string mName;
    public string mTop;
    public string mBottom;
  }
  private LogParam[] mLogParam;
  /// <summary>
  /// For each pooled row, the mLogParam index it shows, or -1 when the row is unused; runs parallel
  /// to mLogMsg.
  /// </summary>
  private int[] mDrawList;
  private int mLogCount;
  private int mDrawCount;
  private float mCheckPosY;

  // Use this for initialization
  void Awake()
  {
    mLogParam = new LogParam[MAX_LOG];
    mDrawList = new int[mLogMsg.Length];

    mLogCount = 0;

    mCheckPosY = VIEW_BASE_Y;

    // ログ表示をOFFにする
    transform.parent.gameObject.SetActive(false);
  }
	
  // Update is called once per frame
  void Update()
  {
    // ここでチェック
    float Dif = System.Math.Abs(mCheckPosY - this.transform.localPosition.y);
    // Movements of 0.1 or less are ignored, so jitter does not trigger row recycling.
    if (Dif > MOVE_MIN)
    {
      // 動いた
      if (mCheckPosY > this.transform.localPosition.y)
      {
        CheckScrollMoveY(true);
      }
      else
      {
        CheckScrollMoveY(false);
      }

      mCheckPosY = this.transform.localPosition.y;
    }
  }

  /// <summary>
  /// Keeps the newest MAX_LOG (200) entries: when full, the oldest is dropped.
  /// </summary>
  public void SetLogData(string Name, string Top, string Bottom)
  {
    if (mLogCount == MAX_LOG)
    {
      // Shifts entries 1..199 down to 0..198 and drops the oldest, so index 0 stays the oldest and
      // mLogCount-1 the newest; the new entry then lands at 199.
      System.Array.Copy(mLogParam, 1, mLogParam, 0, MAX_LOG - 1);
      mLogCount--;
    }
    mLogParam[mLogCount].mName = Name;
    mLogParam[mLogCount].mTop = Top;
    mLogParam[mLogCount].mBottom = Bottom;
    mLogCount++;
  }

  private void OnEnable()
  {
    // Posも初期化
    Vector3 Pos = this.transform.localPosition;
    // Resets the scroll to its base so the newly placed rows start in view; mCheckPosY follows so
    // that Update does not read the reset as a scroll.
    Pos.y = VIEW_BASE_Y;
    this.transform.localPosition = Pos;

    mCheckPosY = this.transform.localPosition.y;

    // サイズを設定
    mWidget.height = (int)(HEI_SIZE * mLogCount);

    // 描画内容を一旦消す
    for (int i = 0; i < mLogMsg.Length; i++)
    {
      mLogMsg[i].gameObject.SetActive(false);
      mDrawList[i] = -1;
    }

    if (mLogCount > ONE_PAGE_MSG)
    {
      mWidget.gameObject.SetActive(true);
      for (int i = 0; i < mLogMsg.Length; i++)
      {
        // 最大数より少ない場合は、描画しない
        if (mLogCount > i)
        {
          // Slot 0 gets the newest entry at y -170, and each further slot is one entry older and
          // 160 higher; e.g. with 10 entries, slots 0..4 show entries 9..5 at -170, -10, 150, 310,
          // 470.
          mDrawList[i] = mLogCount - 1 - i;
          mLogMsg[i].SetLog(mLogParam[mDrawList[i]].mName, mLogParam[mDrawList[i]].mTop, mLogParam[mDrawList[i]].mBottom);
          mLogMsg[i].gameObject.transform.localPosition = new Vector3(0, LIST_BOTTOM_Y + HEI_SIZE * i, 0);
          mLogMsg[i].gameObject.SetActive(true);
        }
      }
    }
    else
    {
      // 最大表示数より少ない場合はView範囲外
      mWidget.gameObject.SetActive(false);

      // 配置を変える
      for (int i = 0; i < mLogCount; i++)
      {
        // With few entries the oldest is pinned at the top (310) and newer ones stack below it;
        // e.g. 3 entries put slots 0, 1, 2 (entries 2, 1, 0) at -10, 150, 310.
        float SetPosY = SINGLE_TOP_Y - ((mLogCount - 1) * HEI_SIZE);
        SetPosY += HEI_SIZE * i;

        mDrawList[i] = mLogCount - 1 - i;
        mLogMsg[i].SetLog(mLogParam[mDrawList[i]].mName, mLogParam[mDrawList[i]].mTop, mLogParam[mDrawList[i]].mBottom);
        mLogMsg[i].gameObject.transform.localPosition = new Vector3(0, SetPosY, 0);
        mLogMsg[i].gameObject.SetActive(true);
      }
    }

    // clipを再設定
    mPanel.clipOffset = new Vector2(CLIP_X, CLIP_Y);
  }

  private void CheckScrollMoveY(bool bUp)
  {
    // 枠の中で番号が一番小さい、一番大きいものを探す
    bool bBottomFlag = false;
    bool bTopFlag = false;
    for (int i = 0; i < mLogMsg.Length; i++)
    {
      // Index 0 is the oldest entry and mLogCount-1 the newest; if either already sits on a row,
      // there is nothing more to bring in from that side.
      if (mDrawList[i] == 0)
      {
        bTopFlag = true;
      }
      if (mDrawList[i] == (mLogCount - 1))
      {
        bBottomFlag = true;
      }
    }
    // A falling y (bUp) brings older rows in from above; a rising y brings newer rows in from
    // below.
    if (bUp)
    {
      if (false == bTopFlag)
      {
        ChengeUpLog();
      }
    }
    else
    {
      if (false == bBottomFlag)
      {
        ChengeDownLog();
      }
    }
  }

  private void ChengeUpLog()
  {
    // 枠の中で、一番低い位置にいるログをさがす
    float HigherPos = mLogMsg[0].gameObject.transform.localPosition.y;
    float LowerPos = mLogMsg[0].gameObject.transform.localPosition.y;
    int LowIndex = 0;
    int TopDrawCount = mDrawList[0];	// いちばん値が大きい

    // Finds the lowest row, to recycle it, and the entry on the highest row, which is the oldest
    // one shown.
    for (int i = 1; i < mLogMsg.Length; i++)
    {
      // LowPosiの更新
      if (LowerPos > mLogMsg[i].gameObject.transform.localPosition.y)
      {
        LowerPos = mLogMsg[i].gameObject.transform.localPosition.y;
        LowIndex = i;
      }
      // HigherPosの更新
      if (HigherPos < mLogMsg[i].gameObject.transform.localPosition.y)
      {
        TopDrawCount = mDrawList[i];
        HigherPos = mLogMsg[i].gameObject.transform.localPosition.y;
      }
    }

    // Index上限も越えないか確認
    if ((TopDrawCount - 1) >= 0)
    {
      // 一番小さい位置にいるログがLimitを超えたらLowPosの一番上に移動する
      float PosY = mLogMsg[LowIndex].gameObject.transform.position.y;
      // Once the lowest row drops below world y -1.28, it moves 160 above the highest row and
      // shows the next older entry; e.g. rows at -170..470 showing entries 9..5 send the -170 row
      // to 630 with entry 4.
      if (PosY < -GR_LIMIT_POS_Y)
      {
        Vector3 Pos = mLogMsg[LowIndex].gameObject.transform.localPosition;
        Pos.y = HigherPos + HEI_SIZE;
        mDrawList[LowIndex] = TopDrawCount - 1;
        mLogMsg[LowIndex].gameObject.transform.localPosition = Pos;
        mLogMsg[LowIndex].SetLog(mLogParam[mDrawList[LowIndex]].mName, mLogParam[mDrawList[LowIndex]].mTop, mLogParam[mDrawList[LowIndex]].mBottom);
      }
    }
  }

  private void ChengeDownLog()
  {
    // 枠の中で、一番高い位置にいるログをさがす
    float HigherPos = mLogMsg[0].gameObject.transform.localPosition.y;
    float LowerPos = mLogMsg[0].gameObject.transform.localPosition.y;
    int HighIndex = 0;
    int BottomDrawCount = mDrawList[0];	// いちばん値が小さい

    for (int i = 1; i < mLogMsg.Length; i++)
    {
      // HighPosの更新
      if (HigherPos < mLogMsg[i].gameObject.transform.localPosition.y)
      {
        HigherPos = mLogMsg[i].gameObject.transform.localPosition.y;
        HighIndex = i;
      }
      // LowPosの更新
      if (LowerPos > mLogMsg[i].gameObject.transform.localPosition.y)
      {
        LowerPos = mLogMsg[i].gameObject.transform.localPosition.y;
        BottomDrawCount = mDrawList[i];
      }
    }

    // Index上限も越えないか確認
    if ((BottomDrawCount + 1) <= (mLogCount - 1))
    {
      // 一番低い位置にいるログがLimitを超えたらHighPosの一番下に移動する
      float PosY = mLogMsg[HighIndex].gameObject.transform.position.y;
      // Mirror of ChengeUpLog: the highest row, once above world y 1.28, moves 160 below the
      // lowest row and shows the next newer entry, but only if such an entry exists.
      if (PosY > GR_LIMIT_POS_Y)
      {
        Vector3 Pos = mLogMsg[HighIndex].gameObject.transform.localPosition;
        Pos.y = LowerPos - HEI_SIZE;
        mDrawList[HighIndex] = BottomDrawCount + 1;
        mLogMsg[HighIndex].gameObject.transform.localPosition = Pos;
        mLogMsg[HighIndex].SetLog(mLogParam[mDrawList[HighIndex]].mName, mLogParam[mDrawList[HighIndex]].mTop, mLogParam[mDrawList[HighIndex]].mBottom);
      }
    }
  }
}

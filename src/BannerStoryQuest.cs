using System.Collections;
using UnityEngine;
using LitJson.CalreTo;

/// <summary>
/// ストーリークエスト用バナー
/// </summary>
public class BannerStoryQuest : Banner
{
    [SerializeField]
    private UILabel m_Time;
    // 開始
    private long m_Start;
    // 制限
    private long m_Limit;

    /// <summary>
    /// インスタンスの取得
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static BannerStoryQuest GetInstance(Transform parent)
    {
        var b = "Prefabs/MyPage/Common/BannerStoryQuest";
        var obj = Resources.Load<BannerStoryQuest>(b);
        var banner = Instantiate(obj, Vector3.zero, Quaternion.identity) as BannerStoryQuest;
        if (parent != null) banner.transform.SetParent(parent, false);
        return banner;
    }

    /// <summary>
    /// ロード
    /// 残り時間だけ非表示にする
    /// </summary>
    /// <param name="url"></param>
    /// <param name="deco_url"></param>
    /// <param name="click"></param>
    /// <param name="event_data"></param>
    public override void Load(string url, string[] deco_url, System.Action click, EventQuestContainer event_data)
    {
        // 残り時間を非表示
        this.m_Time.gameObject.SetActive(false);
        // 途中の処理はBannerと同じ
        base.Load(url, deco_url, click, event_data);
    }

    /// <summary>
    /// 表示情報の設定
    /// オーバーライド
    /// </summary>
    /// <param name="scale"></param>
    public override void View(float scale)
    {
        // 残り時間の処理以外はBannerと同じ
        base.View(scale);

        // 表示する
        this.StartCoroutine(this.UpdateTime());
    }

    /// <summary>
    /// 表示の拡大率に合わせて位置、サイズを変更する
    /// </summary>
    /// <param name="mode"></param>
    public void SetScaleMode(int mode)
    {
        // 拡大率によって位置を調整
        if (mode == 0)
        {
            this.m_Time.fontSize = 20;
            this.m_Time.transform.localPosition = new Vector3(189, -57, 0);
        }
        else if(mode == 1)
        {
            this.m_Time.fontSize = 22;
            this.m_Time.transform.localPosition = new Vector3(208, -63, 0);
        }
    }

    /// <summary>
    /// 時間制限保存
    /// </summary>
    /// <param name="start"></param>
    /// <param name="limit"></param>
    public void SetLimit(long start, long limit)
    {
        this.m_Start = start;
        this.m_Limit = limit;
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    /// <returns></returns>
    private IEnumerator UpdateTime()
    {
        // 表示を開始
        this.m_Time.gameObject.SetActive(true);

        // 制限時間が経過するまで動かす
        long now_limit = this.m_Limit;
        while (now_limit > 0)
        {
            // 今の時間を取得
            var now = (long)Time.realtimeSinceStartup;
            // 開始からの経過時間を算出
            var delta = now - m_Start;
            // 残り時間を算出
            now_limit = this.m_Limit - delta;
            // 残り時間を表示
            this.m_Time.text = this.GetLimitStr(now_limit);

            // Updates once per frame until the remaining time reaches zero.
            yield return null;
        }

        // 時間が経過したので非表示
        this.m_Time.gameObject.SetActive(false);
    }

    /// <summary>
    /// 秒を残り時間表記にして返します
    /// </summary>
    /// <param name="second"></param>
    /// <returns></returns>
    private string GetLimitStr(long second)
    {
        // 秒を時間に変換します.
        var timeSpan = new System.TimeSpan(0, 0, (int)second);
        // 時間表示に調整
        int minutes = timeSpan.Minutes;
        // A remaining part minute rounds up to at least one, so 30 seconds shows 00:01, not 00:00.
        if (timeSpan.Seconds > 0) minutes = System.Math.Max(minutes, 1);
        var str = string.Format("{0:D2}:{1:D2}", timeSpan.Hours, minutes);
        return str;
    }

    private void OnDestory()
    {
        this.StopAllCoroutines();
    }
}

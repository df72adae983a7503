using System;
using UnityEngine;
using LitJson.CalreTo;
using CalreTo.SummonRoad;
using System.Collections.Generic;
using System.Text.RegularExpressions;


public class TopNews : MonoBehaviour {

    public static bool is_startup = false;
    public static BannerSlider slider = null;
    public static UIGrid grid_mark = null;
    public static GameObject grid_mark_on = null;

    /// <summary>
    /// Cache of news read states. true means read. It also records unread items so they can be
    /// counted.
    /// </summary>
    public static Dictionary<int, bool> news_list = new Dictionary<int, bool>();

    public static GameObject mTopNews = null;

    public static System.Action onClose = null;

    public static void init(System.Action _onClose = null) {
        onClose = _onClose;
        // Find(...).gameObject throws when TopNews is missing, so the null check below never
        // triggers.
        mTopNews = GameObject.Find("FrontmostScreen_55").transform.Find("TopNews").gameObject;
        if (mTopNews == null) {
            return ;
        }
        mTopNews.SetActive(true);
        XUIManager.getInstance().loadXml("XUI/full_banner/FullBanner.xml", false);
        XUIManager.getInstance().loadXml("XUI/top_news/TopBanner.xml", false);
        XUIManager.getInstance().loadXml("XUI/top_news/TopNews.xml", false);
    }

    void OnClick() {
        close();
    }

    public static void initBanner() {
        grid_mark = GameObject.Find("top_banner_mark_grid").GetComponent<UIGrid>();
        grid_mark_on = GameObject.Find("top_banner_mark_on");
        // Moves the page indicator mark to the dot under the centred banner. The dot row is
        // shifted left by half its width so it stays centred.
        System.Action<int> onCenterEx = (int idx) => {
            if (grid_mark == null || grid_mark_on == null || grid_mark.GetChild(idx) == null) {
                return;
            }
            // For example, 5 dots with cellWidth 20 give offset_x 50, so dot 0 at x 0 puts the
            // mark at -50.
            var grid_max = grid_mark.GetChildList().size;
            var offset_x = grid_max * grid_mark.GetComponent<UIGrid>().cellWidth / 2;
            var cur_pos = grid_mark_on.transform.localPosition;
            grid_mark.transform.localPosition = new Vector3(-offset_x,0,1);
            var to_x = grid_mark.GetChild(idx).localPosition.x - offset_x;
            grid_mark_on.transform.localPosition = new Vector3(to_x,cur_pos.y,cur_pos.z);
        };

        slider = new BannerSlider("top_banner_grid",3,onCenterEx);
    }

    public static void onUpdateBanner() {
        slider.onUpdate();
    }

    public static void next() {
        slider.next();
    }

    public static void prev() {
        slider.prev();
    }

    /// <summary>
    /// Destroys both the underscore-prefixed and the plain layouts. onClose always runs, even when
    /// the screen was already hidden.
    /// </summary>
    public static void close() {
        if (mTopNews != null && mTopNews.activeInHierarchy) {
            mTopNews.gameObject.SetActive(false);

            
            XUIManager.getInstance().destroy("XUI/top_news/_TopNews.xml");
            XUIManager.getInstance().destroy("XUI/top_news/TopNews.xml");

            XUIManager.getInstance().destroy("XUI/top_news/_TopBanner.xml");
            XUIManager.getInstance().destroy("XUI/top_news/TopBanner.xml");

            XUIManager.getInstance().destroy("XUI/full_banner/_FullBanner.xml");
            XUIManager.getInstance().destroy("XUI/full_banner/FullBanner.xml");

            updateNumNew();
        }

        if (onClose != null)
        {
            onClose();
        }
    }

    public static bool isActive {
        get {
            if (mTopNews == null) {
                return false;
            }
            return mTopNews.gameObject.activeSelf;
        }
    }

    // 未読ニュース件数を数えてヘッダーにのせる
    public static void updateNumNew() {
        var topicon_news = GameObject.Find("Icon_Notice");
        if (topicon_news == null) {
            return;
        }

        int new_num = 0;
        foreach (var item in news_list) {
            if (item.Value == false) {
                new_num++;
            }
        }

        if (new_num > 0) {
            topicon_news.transform.GetChild(0).gameObject.SetActive(true);
            topicon_news.transform.GetChild(0).GetChild(0).GetComponent<AtlasNumber>().m_Value = new_num;
        } else {
            topicon_news.transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns 1 or 0 for use in layouts. With no user data, news counts as read so no new marks
    /// appear.
    /// </summary>
    public static int isReadNews(string _news_id) {
        var news_id = Int32.Parse(_news_id);

        if (news_list.ContainsKey(news_id)) {
            if (news_list[news_id]) {
                return 1;
            } else {
                return 0;
            }
        }

        if (dataContainer.UserBase == null) {
            return 1;
        }

        for (int i = 0; i < dataContainer.UserBase.read_news_list.Length; i++) {
            if (dataContainer.UserBase.read_news_list[i] == news_id) {
                news_list[news_id] = true;
                return 1;
            }
        }
        news_list[news_id] = false;
        return 0;
    }

    // リンク先に飛ばす
    public static void jumpTo(string link) {
        XUIUtil.jumpTo(link);
        // A link of the form "x.y" is treated as in-screen navigation and leaves the news open.
        // Any other link closes it.
        Match m = Regex.Match(link, @"[^" + Regex.Escape(".") + @"]+" + Regex.Escape(".") + ".+");
        if (!m.Success) {
            close();
        }
    }

    public static void ReadNews(string _news_id) {

        var news_id = Int32.Parse(_news_id);
        bool is_new = true;
        // A server read call is sent only for news not already in the server read list. Local
        // state is marked read every time.
        for (int i = 0; i < dataContainer.UserBase.read_news_list.Length; i++) {
            if (dataContainer.UserBase.read_news_list[i] == news_id) {
                is_new = false;
            }
        }
        news_list[news_id] = true;
        if (is_new) {
            var elm = XUIManager.getInstance().getLastClickElement();
            var new_mark = elm.GameObject.transform.FindChild("top_news_new");
            if (new_mark != null) {
                new_mark.gameObject.SetActive(false);
            }
            dataContainer.Cm.setTask(dataContainer.Con.ReadNews(news_id, delegate(ReadNewsResponse ReadNewsRes) {}));
        }
        XUIUtil.openNews(news_id + ".html");
    }

    /// <summary>
    /// True when any update time from the constants differs from the cached copy, or when the
    /// server day changed since the last check. The current values are then saved, so a second call
    /// the same day returns false.
    /// </summary>
    public static bool isUpdatedNews() {
        bool is_update = false;

        // Only the day of month is compared, so a month later on the same day counts as unchanged.
        string check_day_s = XUIUtil.getServerTime().Day+""; 

        string news_update = XUIManager.getInstance().getConst().get("news_update", "news_update_time");
        string banner_update = XUIManager.getInstance().getConst().get("news_update", "top_banner_update_time");
        string full_banner_update = XUIManager.getInstance().getConst().get("news_update", "full_banner_update_time");

        string check_day_c = XUICache.LoadCacheString(XUICache.getCacheFilePath() + "/update_news/check_day.dat");
        string news_update_c = XUICache.LoadCacheString(XUICache.getCacheFilePath() + "/update_news/news_update_time.dat");
        string banner_update_c = XUICache.LoadCacheString(XUICache.getCacheFilePath() + "/update_news/update_top_banner_time.dat");
        string full_banner_update_c = XUICache.LoadCacheString(XUICache.getCacheFilePath() + "/update_news/update_full_banner_time.dat");

        // If any cache file is missing, an update is forced. Equals against null already returns
        // true in that case too.
        if(news_update_c == null || banner_update_c == null || full_banner_update_c == null || check_day_c == null){
            is_update = true;
        }

        if (!news_update.Equals(news_update_c) || !banner_update.Equals(banner_update_c) || !full_banner_update.Equals(full_banner_update_c) || !check_day_s.Equals(check_day_c)) {
            is_update = true;
        }

        XUICache.saveCacheString(XUICache.getCacheFilePath() + "/update_news/check_day.dat", ""+check_day_s);
        XUICache.saveCacheString(XUICache.getCacheFilePath() + "/update_news/news_update_time.dat", news_update);
        XUICache.saveCacheString(XUICache.getCacheFilePath() + "/update_news/update_top_banner_time.dat", banner_update);
        XUICache.saveCacheString(XUICache.getCacheFilePath() + "/update_news/update_full_banner_time.dat", full_banner_update);

        return is_update;
    }

    public static void onNewsComplete() {
        var slider_go = GameObject.Find("top_news_slider");
        if (slider_go == null) {
            return ;
        }
        slider_go.GetComponent<UIScrollView>().ResetPosition();
    }
}

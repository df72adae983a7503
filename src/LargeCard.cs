/*
 * Holds static state for a single enlarged card view. init finds the card and detail objects by
 * name and shows the card at full scale, turned 90 degrees about Z; zoomOut destroys both objects
 * and nulls the references. card_id, name and summary are read here but not written, and are fed
 * into format strings for the image path and the labels, so they must hold the card's values
 * before those helpers run.
 */
using UnityEngine;

public static class LargeCard {

    public static GameObject goLargeCard;
    public static GameObject goDetail;

    public static int card_id = -1;
    public static string name = string.Empty;
    public static string summary = string.Empty;

    /// <summary>
    /// Returns false after zoomOut, because the reference has been nulled, instead of reading a
    /// destroyed object.
    /// </summary>
    public static bool isActive {
        get {
            if (goLargeCard == null) {
                return false;
            }
            return goLargeCard.activeSelf;
        }
    }

    public static void init() {
        goLargeCard = GameObject.Find("LargeCard");
        goDetail = GameObject.Find("LargeCardDetail");
        zoomIn();
    }

    public static string createPath(string in_path) {
        // card_id is zero-padded to four digits, so card 42 fills the {0} in in_path with 0042.
        string path = string.Format(in_path, string.Format("{0:D4}", card_id));
        return path;
    }

    public static void zoomIn() {
        GameObject goZoom = goLargeCard;
        goZoom.transform.localScale = Vector3.one;
        goZoom.transform.localRotation = Quaternion.AngleAxis( 90.0f, new Vector3( 0.0f,0.0f,1.0f ) );
    }

    public static void zoomOut() {
        GameObject goZoom = goLargeCard;
        goZoom.transform.localScale = Vector3.zero;
        Object.Destroy(goLargeCard);
        goLargeCard = null;

        Object.Destroy(goDetail);
        goDetail = null;
    }

    // detailを表示も隠す
    public static void enableDetail(string enable) {
        GameObject goZoom = goDetail;
        if (enable == "true") {
            goZoom.transform.localScale = Vector3.one;
        } else {
            goZoom.transform.localScale = Vector3.zero;
        }
    }
    // カード詳細
    public static string getCardDetail(string text) {
        return string.Format(text,string.Format("{0}",summary));
    }
    // カード名
    public static string getCardName(string text) {
        return string.Format(text,string.Format("{0}",name));
    }
}

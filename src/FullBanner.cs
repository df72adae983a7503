/*
 * Closes a full-screen banner by destroying the object named full_banner_ plus the id. It then
 * queues a read notice to the server with an empty reply handler, and appends the id to the local
 * read list so that read checks see it at once.
 */
using System;
using UnityEngine;
using LitJson.CalreTo;
using CalreTo.SummonRoad;

public static class FullBanner {

    // リンク先に飛ばす
    public static void jumpTo(string link, string banner_id) {
        _close(banner_id);
        XUIUtil.jumpTo(link);
    }

    // ボタンを押してfullbannerを閉じる
    public static void close(string banner_id) {
        _close(banner_id);
    }

    // fullbannerを閉じる
    public static void _close(string banner_id) {

        GameObject full_banner = GameObject.Find("full_banner_" + banner_id);
        if (full_banner) {
            NGUITools.Destroy(full_banner);
        }
        // banner_id must parse as an int, or Int32.Parse throws here, after the banner object has
        // already been destroyed.
        dataContainer.Cm.setTask(dataContainer.Con.ReadFullBanner(Int32.Parse(banner_id), delegate(ReadFullBannerResponse ReadNewsRes) {}));

        int read_num = dataContainer.UserBase.read_banner_list.Length;
        Array.Resize(ref dataContainer.UserBase.read_banner_list, read_num + 1);
        dataContainer.UserBase.read_banner_list[read_num] = Int32.Parse(banner_id);
    }
}

/*
 * Wraps one static slider over the object named banner_grid that steps every 3 time units; init
 * must run before next, prev or onUpdate, which only forward to it.
 */
using UnityEngine;
using LitJson.CalreTo;

public static class MypageSbanner {

    public static BannerSlider slider;

    public static void init() {
        slider = new BannerSlider("banner_grid",3);
    }

    public static void next() {
        slider.next();
    }

    public static void prev() {
        slider.prev();
    }

    public static void onUpdate() {
        slider.onUpdate();
    }
}

/*
 * Resizes the parts of a slider prefab to follow a base widget. Setting hasSize writes the base
 * widget's size, then recomputes the foreground, background and collider sizes and puts the value
 * back in the middle. hasDepth stacks the parts on consecutive depths. hasSlider exposes the
 * slider so another component can attach it as a scroll bar. hasPosition only moves this object's
 * local position.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SliderManager : MonoBehaviour {

    // ベースとなるUIWidget.
    [SerializeField] private UIWidget MyBaseUIWidget = null;

    // UISlider.
    [SerializeField] private UISlider MyUISlider = null;

    // シャムネイル.
    [SerializeField] private UIWidget MyThumbUIWidget = null;

    // スライダーのコリジョン.
    [SerializeField] private BoxCollider MyBoxCollider = null;

    // スライダーの最小コリジョンサイズ.
    [SerializeField] private int MyColliderMinimumSize = 48;

    // 配置を設定.
    public Vector3 hasPosition
	{
		set
		{
            base.transform.localPosition = value;
        }
	}

    // サイズを設定.
    public Vector2 hasSize {
        get
        {
            if (MyBaseUIWidget != null)
            {
                return new Vector2(MyBaseUIWidget.width, MyBaseUIWidget.height);
            }
            else
            {
                // Without a base widget the size reads as zero, and setting it does nothing.
                return Vector2.zero;
            }
        }
        set
        {
            if (MyBaseUIWidget != null)
            {
                // Float sizes are truncated to ints, e.g. 120.7 becomes 120.
                MyBaseUIWidget.width = (int)value.x;
                MyBaseUIWidget.height = (int)value.y;
                this._Update();
            }
        }
    }

    // 深度を設定.
    public int hasDepth
    {
        set
        {
            // Each part sits one depth above the previous, so a value of 10 gives background 11,
            // foreground 12 and thumb 13, drawing the thumb on top.
            if (MyBaseUIWidget != null)
            {
                MyBaseUIWidget.depth = value;
            }

            if (MyUISlider.backgroundWidget != null)
            {
                MyUISlider.backgroundWidget.depth = value + 1;
            }

            if (MyUISlider.foregroundWidget != null)
            {
                MyUISlider.foregroundWidget.depth = value + 2;
            }

            if (MyThumbUIWidget != null)
            {
                MyThumbUIWidget.depth = value + 3;
            }
        }
    }

    // カスタムスライダーを返します.
    public UIProgressBar hasSlider
    {
        get
        {
            return MyUISlider;
        }
    }

    // スライダーを更新.
    private void _Update()
    {
        // 前面スライダー更新.
        if (MyUISlider.foregroundWidget != null)
        {
            // フィルを取得します.
            switch (MyUISlider.fillDirection)
            {
                // 横方向ならば、横幅を更新します.
                case UIProgressBar.FillDirection.LeftToRight:
                case UIProgressBar.FillDirection.RightToLeft:
                    // The fill is shortened by the thumb's height minus 6, e.g. a base width of
                    // 200 and a thumb height of 30 give a foreground width of 176.
                    MyUISlider.foregroundWidget.width = MyBaseUIWidget.width - (MyThumbUIWidget.height - 6);
                    MyUISlider.foregroundWidget.height = MyBaseUIWidget.height;
                    break;
                // 縦方向ならば、縦幅を更新します.
                case UIProgressBar.FillDirection.BottomToTop:
                case UIProgressBar.FillDirection.TopToBottom:
                    MyUISlider.foregroundWidget.width = MyBaseUIWidget.width;
                    // Vertical fills shorten the height the same way, again using the thumb's
                    // height.
                    MyUISlider.foregroundWidget.height = MyBaseUIWidget.height - (MyThumbUIWidget.height - 6);
                    break;
            }
        }

        // 背景スライダー更新.
        if (MyUISlider.backgroundWidget != null)
        {
            // The background always covers the full base size.
            MyUISlider.backgroundWidget.width = MyBaseUIWidget.width;
            MyUISlider.backgroundWidget.height = MyBaseUIWidget.height;
        }

        // スライダーコリジョンを調整.
        if(MyBoxCollider != null)
        {
            // Each axis is raised to at least MyColliderMinimumSize and z is left at 0, e.g. a
            // 20x300 base with the default 48 gives a 48x300x0 collider.
            MyBoxCollider.size = new Vector3(MyBaseUIWidget.width <= MyColliderMinimumSize ? MyColliderMinimumSize : MyBaseUIWidget.width, MyBaseUIWidget.height <= MyColliderMinimumSize ? MyColliderMinimumSize : MyBaseUIWidget.height);
        }

        // 初期値は中央に.
        MyUISlider.value = 0.5f;
    }
}

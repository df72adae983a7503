/*
 * Makes a fixed-size label area scroll vertically once its text grows tall enough. Update watches
 * the label's height. When the height changes and reaches the base widget's height, CreateScroll
 * adds a clipping UIPanel, a UIScrollView, a sibling drag collider, and a slider instance wired in
 * as the vertical scroll bar. Each piece is built only while its field is null, so repeated calls
 * add nothing twice. Init lets the label grow in height with its text, and OnDestroy removes the
 * sibling objects created here.
 */
using UnityEngine;

public class UILabelScrollManager : MonoBehaviour {

    // ベースウィジェット.
    [SerializeField] private UIWidget MyUIWidget = null;

    // スクロールさせるUILabel.
    [SerializeField] private UILabel MyUILabel = null;

    // アンカー地点.
    [SerializeField] private UIWidget.Pivot MyPivot = UIWidget.Pivot.TopLeft;

    // スライダープレハブ.
    [SerializeField] private GameObject MySliderPrefab = null;

    // 高さ.
    private int MyHeight = 0;
    // UIPanel.
    private UIPanel MyUIPanel = null;
    // スクロールビューです.
    private UIScrollView MyUIScrollView = null;
    // BoxColllider.
    private BoxCollider MyBoxCollider = null;
    // ドラッグビュー.
    private UIDragScrollView MyUIDragScrollView = null;
    // スライダーマネージャー.
    private SliderManager MySliderManager = null;

    // スクロールの生成.
    private void CreateScroll()
    {
        // スクロールパネルを作成.
        if (this.MyUIPanel == null)
        {
            // アンカー地点を設定.
            this.MyUILabel.pivot = this.MyPivot;

            // UIPanelを生成.
            this.MyUIPanel = this.gameObject.AddComponent<UIPanel>();

			// クリップ領域.
			this.MyUIPanel.baseClipRegion = new Vector4(0, 0, this.MyUIWidget.width, this.MyUIWidget.height);
            // クリッピング.
            this.MyUIPanel.clipping = UIDrawCall.Clipping.SoftClip;

			// アニメーションウィンドウがチャットのウィンドウの後になるようにする
			UIPanel panel = NGUITools.FindInParents<UIPanel>(this.transform.parent);
            // The search starts at the parent transform, so it skips the panel just added here and
            // finds the nearest outer panel; the new panel sorts one above it.
            this.MyUIPanel.sortingOrder = panel.sortingOrder + 1;

            // アンカー地点に合わせて、予め文字列をスタート地点に移動させておきます.
            this.MyUILabel.transform.localPosition = new Vector2(this.MyUILabel.transform.localPosition.x, -(this.MyUILabel.height / 2 - this.MyUIPanel.clipSoftness.y));

            // アンカー地点に合わせて、オフセットを調整.
            switch (this.MyPivot)
            {
                // All nine pivots lead to the same zero clip offset, so the offset does not depend
                // on MyPivot.
                case UIWidget.Pivot.TopLeft:
                case UIWidget.Pivot.Top:
                case UIWidget.Pivot.TopRight:
                case UIWidget.Pivot.Left:
                case UIWidget.Pivot.Center:
                case UIWidget.Pivot.Right:
                case UIWidget.Pivot.BottomLeft:
                case UIWidget.Pivot.Bottom:
                case UIWidget.Pivot.BottomRight:
                    this.MyUIPanel.clipOffset = new Vector2(0.0f, 0.0f);
                    break;
            }

            // クリップを設定.
            if(this.MyUILabel.panel != null)
            {
                // The label is taken off its previous panel before joining the new one.
                this.MyUILabel.panel.RemoveWidget(this.MyUILabel);
            }
			this.MyUIPanel.AddWidget(this.MyUILabel);
            this.MyUILabel.panel = this.MyUIPanel;
        }

        // スクロールビューを追加.
        if (this.MyUIScrollView == null)
        {
            // UIScrollView.
            this.MyUIScrollView = this.gameObject.AddComponent<UIScrollView>();
            // setting.
            this.MyUIScrollView.movement = UIScrollView.Movement.Vertical;
            this.MyUIScrollView.contentPivot = this.MyPivot;
        }

        // ドラッグビューを追加.
        if (this.MyBoxCollider == null && this.MyUIDragScrollView == null)
        {
            // 空のオブジェクトを生成します.
            GameObject obj = new GameObject("ScrollCollider");
            // The drag area is placed under the same parent as this object, so OnDestroy must
            // destroy it separately.
            obj.transform.parent = this.gameObject.transform.parent;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;

            // UIWidget.
            UIWidget widget = obj.AddComponent<UIWidget>();
            widget.width = this.MyUIWidget.width;
            widget.height = this.MyUIWidget.height;
            widget.depth = this.MyUIWidget.depth + 1;

            // BoxCollider.
            this.MyBoxCollider = obj.AddComponent<BoxCollider>();
            widget.autoResizeBoxCollider = true;
            widget.ResizeCollider();

            // ドラッグビュー.
            this.MyUIDragScrollView = obj.AddComponent<UIDragScrollView>();
            // Drags on this collider move the scroll view created above, so that block must run
            // first.
            this.MyUIDragScrollView.scrollView = this.MyUIScrollView;
        }

        // スライダーを生成.
        if(this.MySliderManager == null)
        {
            // インスタンス化.
            GameObject obj = Instantiate(this.MySliderPrefab) as GameObject;
            obj.transform.parent = this.gameObject.transform.parent;
            obj.transform.localPosition = Vector3.zero;
            // The slider keeps its prefab width and is made 8 units shorter than the base. It is
            // placed at half the base width minus its own width, e.g. a 400x300 base with a
            // 20-wide slider gives height 292 and x 180.
            obj.transform.localScale = Vector3.one;

            // スライダーマネージャー.
            this.MySliderManager = obj.gameObject.GetComponent<SliderManager>();
            // サイズを変更.
            this.MySliderManager.hasSize = new Vector2(this.MySliderManager.hasSize.x, this.MyUIWidget.height - 8);

            // 配置を変更.
            this.MySliderManager.hasPosition = new Vector3(this.MyUIWidget.width / 2 - this.MySliderManager.hasSize.x, 0.0f, 0.0f);
            // 深度を変更.
            this.MySliderManager.hasDepth = this.MyUIWidget.depth + 1;

            // スクロールへスライダーをセットします.
            this.MyUIScrollView.verticalScrollBar = this.MySliderManager.hasSlider;
        }
    }

    // 初期化です.
    public void Init() {

        // 縦幅高さ調整.
        this.MyUILabel.overflowMethod = UILabel.Overflow.ResizeHeight;
    }

    // 更新.
    public void Update() {

        // 高さに差分があるかどうか.
        if (this.MyHeight != this.MyUILabel.height)
        {
            // 高さを保持しておく.
            this.MyHeight = this.MyUILabel.height;

            // ラベルの高さが、ラベルウィジェットの高さ以上ならば、ウィンドウにスクロールをセットする.
            if (this.MyHeight >= MyUIWidget.height)
            {
                // This runs only on a height change where the label is at least as tall as the
                // base widget, e.g. 320 against 300. Later growth adds nothing new.
                this.CreateScroll();
            }
        }
    }

    // 破壊処理.
    void OnDestroy() {

        // プレハブを解放します.
        this.MySliderPrefab = null;

        // ドラッグビューを削除.
        if (this.MyBoxCollider != null)
        {
            // The drag area is a sibling, so it is not removed with this object.
            Destroy(this.MyBoxCollider.gameObject);
            // Both fields point at the destroyed object, so they are cleared together.
            this.MyBoxCollider = null;
            this.MyUIDragScrollView = null;
        }

        // スライダーを削除.
        if (this.MySliderManager != null)
        {
            // ゲームオブジェクトを破棄.
            Destroy(this.MySliderManager.gameObject);
            // The slider was instantiated under the parent, not under this object, so it has to be
            // destroyed here.
            this.MySliderManager = null;
        }
    }
}

/*
 * Shows and hides a shared loading overlay that stays up while any registered owner still needs
 * it. ON records the owner from an ONState, picks the overlay tint and can switch the frame rate.
 * OFF drops that owner, and once no owner remains it hides the overlay and can restore the default
 * frame rate. Awake keeps the first instance as the static Instance and starts it hidden.
 */
using UnityEngine;

public class LoadingIcon : MonoBehaviour {
    /// <summary>
    /// Option bag for ON; each setter returns the same object so calls chain. A null state in ON
    /// means the defaults: no parent, frame-rate change on, dark tint on.
    /// </summary>
    public class ONState {
        public object MyParent;
        public bool MyIcon = false;
        public bool MyFPS = true;
        public bool MyBlack = true;
        public LoadingIcon.ONState SetParent(object obj) { this.MyParent = obj; return this; }
        public LoadingIcon.ONState SetFPS(bool flg) { this.MyFPS = flg; return this; }
        public LoadingIcon.ONState SetIcon(bool flg) { this.MyIcon = flg; return this; }
        public LoadingIcon.ONState SetBlack(bool flg) { this.MyBlack = flg; return this; }
    }

    public class OFFState {
        public object MyParent;
        public bool MyFPS = true;
        public LoadingIcon.OFFState SetParent(object obj) { this.MyParent = obj; return this; }
        public LoadingIcon.OFFState SetFPS(bool flg) { this.MyFPS = flg; return this; }
    }

    [SerializeField] private GameObject MyParentObject;
    [SerializeField] private GameObject MyLoadingObject;
    [SerializeField] private UI2DSprite MyColliderSprite;

    private static LoadingIcon MyInstance = null;
    public LoadingIcon.ONState MyONState;
    public LoadingIcon.OFFState MyOFFState;
    /// <summary>
    /// Dim tint with alpha 64/255, about 25%; CLEAR_COLOR uses alpha 1/255, which is nearly
    /// invisible.
    /// </summary>
    private readonly Color DEFAULT_COLOR = new Color( 0, 0, 0, 64.0f / 255.0f );
    private readonly Color CLEAR_COLOR = new Color( 0, 0, 0, 1.0f / 255.0f );
    private System.Collections.Generic.List<object> MyParentList = new System.Collections.Generic.List<object>();

    public static LoadingIcon Instance { get { return MyInstance; } }
    public bool isActive { get { return base.gameObject.activeSelf; } }

    public void ON( LoadingIcon.ONState state = null ) {
        if (state != null) {
            this.MyONState = state;
        } else {
            this.MyONState = new LoadingIcon.ONState();
        }
        
        if (Application.loadedLevelName == "Battle" || this.MyONState.MyBlack == false) {
            this.MyColliderSprite.color = CLEAR_COLOR;
        } else {
            this.MyColliderSprite.color = DEFAULT_COLOR;
        }

        // Owners work like a reference count without duplicates. ON(A), ON(B), OFF(A) leaves one
        // entry and the overlay visible; OFF(B) empties the list and hides it. A null owner is
        // never recorded.
        if (this.MyONState.MyParent != null && this.MyParentList.Contains( this.MyONState.MyParent ) == false) {
            this.MyParentList.Add( this.MyONState.MyParent );
        }
        if (this.MyONState.MyFPS == true) {
            Global.FrameRate( 0, -1 );
        }
        base.gameObject.SetActive( true );
    }

    public void OFF( LoadingIcon.OFFState state = null ) {
        if (state != null) {
            this.MyOFFState = state;
        } else {
            this.MyOFFState = new LoadingIcon.OFFState();
        }

        if (this.MyOFFState.MyParent != null && this.MyParentList.Contains( this.MyOFFState.MyParent ) == true) {
            this.MyParentList.Remove( this.MyOFFState.MyParent );
        }
        // An OFF with a null or unregistered owner still hides the overlay when no owner is
        // registered.
        if (this.MyParentList.Count == 0) {
            if (this.MyOFFState.MyFPS == true) {
                Global.FrameRate( 0, dataContainer.DefaultFPS );
            }
            base.gameObject.SetActive( false );
            this.MyParentList.Clear();
        }
    }

    void Awake() {
        if (LoadingIcon.MyInstance != null) {
            Destroy( base.gameObject );
            return;
        }
        LoadingIcon.MyInstance = this;

        // MyParentList is empty here, so this hides the object and restores the default frame
        // rate.
        this.OFF();
    }

    void OnDestroy() {
        if (LoadingIcon.MyInstance == this) {
            LoadingIcon.MyInstance = null;
        }
    }
}

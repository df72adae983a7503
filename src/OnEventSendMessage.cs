/*
 * Relays input callbacks on this object to a receiver GameObject through SendMessage. It calls
 * PressCall_Hover, _Down, _Up, _Drag, _ClickWebView or _Click when the matching flag is on. The
 * payload is MyMessage, or the object's name when MyMessage is empty; a drag sends a DragData with
 * that name and the delta. In edit mode as well as play mode, Update keeps the target widget sized
 * like MyFromUIWidget.
 */
using UnityEngine;

[ExecuteInEditMode]
public class OnEventSendMessage : MonoBehaviour {
    public struct DragData {
        public string name;
        public Vector2 delta;
    }

    [SerializeField] private UIWidget MyToUIWidget;
    [SerializeField] private UIWidget MyFromUIWidget;
    [SerializeField] private BoxCollider MyBoxCollider;
    [SerializeField] private GameObject MyReceiver;
    [SerializeField] private string MyMessage;
    
    public bool isHover = false;
    public bool isPressDown = false;
    public bool isPressUp = false;
    public bool isClick = true;
    public bool isDrag = false;
    public bool isClickWebView = false;


    /// <summary>
    /// Assigning a receiver also enables MyBoxCollider; there is no getter.
    /// </summary>
    public GameObject hasReceiver { set {
        MyBoxCollider.enabled = true;
        MyReceiver = value;
    } }

    void OnHover(bool isOver) {
        // Disabling the component silences every relay, since SendMessage-style callbacks still
        // reach disabled components.
        if (base.enabled == false) {
            return;
        }
        if (MyReceiver != null && isHover) {
            MyReceiver.SendMessage( "PressCall_Hover", ( string.IsNullOrEmpty( MyMessage) ) ? this.name : MyMessage );
        }
    }

    void OnPress(bool isDown) {
        if (base.enabled == false) {
            return;
        }
        if (isDown) {
            if (MyReceiver != null && isPressDown) {
                MyReceiver.SendMessage( "PressCall_Down", ( string.IsNullOrEmpty( MyMessage) ) ? this.name : MyMessage );
            }
        } else {
            if (MyReceiver != null && isPressUp) {
                MyReceiver.SendMessage( "PressCall_Up", ( string.IsNullOrEmpty( MyMessage) ) ? this.name : MyMessage );
            }
        }
    }

    void OnDrag(Vector2 delta) {
        if (base.enabled == false) {
            return;
        }
        if (MyReceiver != null && isDrag) {
            DragData data;
            data.name = ( string.IsNullOrEmpty( MyMessage) ) ? this.name : MyMessage;
            data.delta = delta;
            MyReceiver.SendMessage( "PressCall_Drag", data );
        }
    }

    /// <summary>
    /// With both flags set, one click sends PressCall_ClickWebView first and then PressCall_Click.
    /// </summary>
    void OnClick() {
        if (base.enabled == false) {
            return;
        }

        if (MyReceiver != null && isClickWebView) {
            MyReceiver.SendMessage( "PressCall_ClickWebView", ( string.IsNullOrEmpty( MyMessage) ) ? this.name : MyMessage );
        }

        if (MyReceiver != null && isClick) {
            MyReceiver.SendMessage( "PressCall_Click", ( string.IsNullOrEmpty( MyMessage) ) ? this.name : MyMessage );
        }
    }

    /// <summary>
    /// Fills missing widget and collider references from this object and copies the source size
    /// once. It calls Global.AddBoxCollider when the object has no Rigidbody.
    /// </summary>
    void _Renew() {
        MyToUIWidget = ( MyToUIWidget != null ) ? MyToUIWidget : this.GetComponent<UIWidget>();
        MyBoxCollider = ( MyBoxCollider != null ) ? MyBoxCollider : this.GetComponent<BoxCollider>();

        if (MyFromUIWidget != null) {
            MyToUIWidget.height = MyFromUIWidget.height;
            MyToUIWidget.width = MyFromUIWidget.width;
        }
        if (this.GetComponent<Rigidbody>() == null) {
            Global.AddBoxCollider( this.gameObject );
        }
    }

    void Update() {
        // A missing target widget is created here with autoResizeBoxCollider on; after that, each
        // size is copied only in frames where it differs.
        if (MyToUIWidget == null) {
            MyToUIWidget = this.gameObject.AddComponent<UIWidget>();
            MyToUIWidget.autoResizeBoxCollider = true;
        }
        if (MyFromUIWidget != null) {
            if (MyToUIWidget.height != MyFromUIWidget.height) {
                MyToUIWidget.height = MyFromUIWidget.height;
            }

            if (MyToUIWidget.width != MyFromUIWidget.width) {
                MyToUIWidget.width = MyFromUIWidget.width;
            }
        }
    }
}

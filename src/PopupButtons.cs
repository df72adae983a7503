/*
 * Base for popups with a row of PopupButton instances. A subclass's builder collects button types
 * and callbacks in BuilderBase. It then calls applyButtons, which adds each button through
 * addButton and returns the row width so the subclass can size its frame. A button without a
 * callback closes the popup. Each frame, Update checks for Escape and, on the topmost popup, runs
 * the callbacks of close-type buttons. Subclasses use UpdateAnchorsRecursive to refresh NGUI
 * anchors and box colliders after resizing a frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class PopupButtons : PopupStackable
{
    //--------------------------------------------------
    // PopupButtons の子クラスの委譲クラス
    //--------------------------------------------------
    public class BuilderBase<TYPE> where TYPE : PopupButtons
    {
        //--------------------------------------------------
        public class Button
        {
            /// <summary>
            /// A button waiting to be added: its type plus an optional callback that will receive
            /// the popup being built.
            /// </summary>
            public PopupButton.Type type;
            public System.Action<TYPE> onClick;

            public Button(PopupButton.Type type_, System.Action<TYPE> onClick_)
            {
                this.type = type_;
                this.onClick = onClick_;
            }
        }
        
        //--------------------------------------------------
        public List<Button> buttons = new List<Button>();

        //--------------------------------------------------
        public int applyButtons(TYPE popup)
        {
            // With an empty list, a single OK button is added; since it has no callback, pressing
            // it closes the popup.
            if(0 == buttons.Count)
            {
                popup.addButton(PopupButton.typeOk);
            }
            else
            {
                foreach (var button in buttons)
                {
                    var onClick = button.onClick;
                    // The callback is wrapped so it receives this popup; a null callback stays
                    // null, so addButton falls back to close.
                    popup.addButton(button.type, onClick != null ? (Action)(() => onClick(popup)) : null);
                }
            }

            // The width is read only after every button is placed, because each addButton call
            // moves the earlier buttons.
            return popup.getButtonsWidth();
        }
    }

    //--------------------------------------------------
    [SerializeField]
    protected UIWidget m_PivotButtons;
    /// <summary>
    /// Buttons in the order added; index 0 is the leftmost, which getButtonsWidth and the index
    /// overload of setButtonEnabled rely on.
    /// </summary>
    [NonSerialized]
    private List<PopupButton> m_Buttons = new List<PopupButton>();
    

    //--------------------------------------------------
    protected void addButton(PopupButton.Type type, Action action = null)
    {
        // ボタンの個数に応じてボタン配置
        float pitch = m_Buttons.Count == 1 ? 260 : 225;
        // Existing buttons are re-spread to centre the row and the new one takes the next slot.
        // With one button already there, the pitch is 260: it moves to -130 and the new one goes
        // to 130. With two, the pitch is 225: they move to -225 and 0, and the third goes to 225.
        // With none, the new button sits at 0.
        float offset = m_Buttons.Count * pitch * -0.5f;
        foreach( var button in m_Buttons ) {
            button.transform.localPosition= new Vector3( offset, 0 );
            offset += pitch;
        }

        var element = PopupButton.load();
        element.type = type;
        element.onClick = action ?? (() => close());
    
        // ボタン配置
        element.transform.parent = m_PivotButtons.transform;
        element.transform.localPosition = new Vector3( offset, 0 );
        element.transform.localRotation = Quaternion.identity;
        element.transform.localScale = Vector3.one;
        element.gameObject.SetActive( true );
        m_Buttons.Add( element );
    }

    //--------------------------------------------------
    protected int getButtonsWidth()
    {
        // The span runs from the first button's position to the right edge of the last button's
        // sprite. For buttons at -130 and 130 with a last sprite 200 wide: 130 + 200 + 130 = 460.
        if(m_Buttons.Count == 0) {
            return 0;
        }

        var last = m_Buttons[m_Buttons.Count - 1].GetComponent<UISprite>();
        var lastPos = last.transform.localPosition;

        return (int)lastPos.x + last.width - (int)m_Buttons[0].transform.localPosition.x;
    }

    //--------------------------------------------------
    protected void clearButtons()
    {
        // 先頭の閉じるボタン以外を削除
        for( int i=1; i<m_Buttons.Count; ++i ) {
            // Only objects from index 1 up are destroyed; Clear then drops every entry, the first
            // included.
            Destroy( m_Buttons[i].gameObject );
        }

        m_Buttons.Clear();
    }

    //--------------------------------------------------
	public void setButtonEnabled(PopupButton.Type type, bool enabled)
	{
		// Every button of that type changes, and so does its ButtonCollider when it has one.
		foreach(var button in m_Buttons)
        {
            if (button.type.Equals(type))
            {
                button.enabled = enabled;
				var col = button.gameObject.GetComponent<ButtonCollider>();
				if(col != null)
				{
					col.Set(enabled);
				}
            }
        }
	}

	//--------------------------------------------------
	public void setButtonEnabled(int index, bool enabled)
	{
		// An out-of-range index is ignored; unlike the type overload, the collider is not touched.
		if( 0 <= index && index < m_Buttons.Count ) {
			m_Buttons[index].enabled = enabled;
		}
	}

    //--------------------------------------------------
    public static void UpdateAnchorsRecursive(Transform transform)
	{
		// Parents are processed before their children, so each child's anchors are computed
		// against a parent that is already updated.
		var r = transform.gameObject.GetComponent<UIRect>();
		if(r != null) {
			r.ResetAnchors();
			r.UpdateAnchors();
		}
		
		// ボックス当たり判定の再計算
		var widget = transform.gameObject.GetComponent<UIWidget>();
		if(widget != null) {
			if(widget.autoResizeBoxCollider) {
				var collider = transform.gameObject.GetComponent<BoxCollider>();
				if(collider != null) {
					collider.size = new Vector3(widget.width, widget.height);
				}
			}
		}

		foreach(Transform childTransform in transform) {
			UpdateAnchorsRecursive(childTransform);
		}
	}

	//--------------------------------------------------
    private void EscapeKeyAction()
    {
        // Escape handling runs only on Android and in the Windows and macOS editors.
        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
        {
            return;
        }

        // ボタンイーズインアニメーション中は操作不能になる
        if (WaitIcon.IsMoving()) {
            return;
        }

        // ESC以外は対象外
        if(!Input.GetKeyUp(KeyCode.Escape)) {
            return;
        }

        // 最終ダイアログ以外は対象外
        if (!isMostStackIndex()) {
            // Once the key test has passed, this check ensures only the popup with the highest
            // panel depth reacts.
            return;
        }

        // 閉じる系のボタンを調べる
        foreach( var button in m_Buttons ) {
            // 「OK」ボタンだけの場合も閉じる系として扱う
            if( (m_Buttons.Count == 1 && button.type == PopupButton.typeOk) ||
                button.type == PopupButton.typeNo ||
                button.type == PopupButton.typeCancel ||
                button.type == PopupButton.typeClose ||
                button.type == PopupButton.typeBack ||
                button.type == PopupButton.typeUnder ) {
                // Each matching button's callback runs, so several close-type buttons would all
                // fire; OK counts only when it is the sole button.
                if( button.onClick != null ) {
                    button.onClick();
                }
            }
        }
    }

    //--------------------------------------------------
    void Update()
    {
        EscapeKeyAction();
    }
}

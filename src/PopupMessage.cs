/*
 * A message popup with a title, a body text and buttons. Its Builder also allows a wrap width and
 * a panel sorting order. internal_open tags untagged text with defaultBBCode, adds buttons, and
 * measures the title and body with NGUIText. It sizes the frame to the largest need, clamps it to
 * the screen's minimum width, and shows the popup.
 */
using UnityEngine;
using System;

public class PopupMessage : PopupButtons
{
    //--------------------------------------------------
    // メッセージ
    //--------------------------------------------------
    public class Builder : BuilderBase<PopupMessage>
    {
        public string title;
        public string text;
        public int width;
        public int height;
        /// <summary>
        /// Wrap width used when measuring the body; the default is large enough that the text is
        /// effectively measured unwrapped.
        /// </summary>
        public int maxWidth = 1000000;
        /// <summary>
        /// Applied to the root UIPanel's sortingOrder when the popup has a UIPanel.
        /// </summary>
        public int sortOrder = 0;
        
        //--------------------------------------------------
        public PopupMessage.Builder setTitle(string title_)
        {
            title = title_;
            return this;
        }

        //--------------------------------------------------
        public PopupMessage.Builder setText(string text_)
        {
            text = text_;
            return this;
        }

        //--------------------------------------------------
        public PopupMessage.Builder setTextSize( int width_, int height_ )
        {
            width = width_;
            height = height_;
            return this;
        }

        //--------------------------------------------------
        public PopupMessage.Builder setTextMaxWidth(int maxWidth_)
        {
            maxWidth = maxWidth_;
            return this;
        }
        
        //--------------------------------------------------
        public PopupMessage.Builder addButton( PopupButton.Type type, System.Action<PopupMessage> onClick = null )
        {
            buttons.Add(new Button(type, onClick));
            return this;
        }
        
        //--------------------------------------------------
        public PopupMessage.Builder setSortOrder(int order_)
        {
            sortOrder = order_;
            return this;
        }

        //--------------------------------------------------
        public PopupMessage open()
        {
            // The configured popup is returned to the caller.
            var popup = load<PopupMessage>("Prefabs/Frontmost/PopupMessage");
            popup.internal_open(this);
            return popup;
        }
    }

    //--------------------------------------------------
    [SerializeField]
    private UIWidget m_Frame;
    [SerializeField]
    private UILabel m_LabelTitle;
    [SerializeField]
    private UILabel m_LabelText;

    //--------------------------------------------------
    public static string defaultBBCode = "[ff0000]";
    
    //--------------------------------------------------
    void Awake()
    {
        // The popup object starts inactive.
        gameObject.SetActive(false);
    }
    
    //--------------------------------------------------
    void internal_open( PopupMessage.Builder builder )
    {
        int headWide = m_Frame.width - m_LabelTitle.width;
        int textWide = m_Frame.width - m_LabelText.width;
        int textHigh = m_Frame.height - m_LabelText.height;
        int frameWide = m_Frame.width;
        int frameHigh = m_Frame.height;

        if( builder.title != null ) {
            m_LabelTitle.text = builder.title;
        }
        if(builder.text != null)
        {
            // Non-empty text that does not start with '[' gets defaultBBCode in front; empty text
            // and text starting with its own tag are used as is.
            if ( 0 < builder.text.Length && builder.text[0] != '[')
            {
                m_LabelText.text = PopupMessage.defaultBBCode + builder.text;
            }
            else
            {
                m_LabelText.text = builder.text;
            }
        }
        // A requested size of 0 or less keeps the prefab's frame size on that axis.
        if( 0 < builder.width ) {
            frameWide = builder.width + textWide;
        }
        if( 0 < builder.height ) {
            frameHigh = builder.height + textHigh;
        }

        var panel = GetComponent<UIPanel>();
        if(panel != null)
        {
            panel.sortingOrder = builder.sortOrder;
        }

        // 先に項目を生成しないとボタンのサイズが取得できない
        int buttonsWidth = builder.applyButtons(this);

        // ダイアログのサイズを調節
        m_LabelTitle.ProcessText();
		m_LabelTitle.UpdateNGUIText();
        NGUIText.rectWidth = 1000000;
        Vector2 titleSize = NGUIText.CalculatePrintedSize(m_LabelTitle.text);
        int titleWidth = (int)titleSize.x;

        m_LabelText.ProcessText();
		m_LabelText.UpdateNGUIText();
        // The wrap width is never narrower than the label's prefab width.
        NGUIText.rectWidth = Math.Max(builder.maxWidth, m_LabelText.width);
        Vector2 wordSize = NGUIText.CalculatePrintedSize(m_LabelText.text);

        // The body needs its measured width plus line spacing, 8 pixels and its margin. For
        // example, 400 measured, spacing 4 and a margin of 100 give 512.
        m_Frame.width = Math.Max(Math.Max(Math.Max(titleWidth + headWide, (int)wordSize.x + (int)m_LabelText.spacingY + 8 + textWide), buttonsWidth + 80), frameWide);
        // A frame as wide as the screen minimum or wider is clamped to it, and the label then
        // shrinks its text to fit.
        if (dataContainer.ScreenMinimumWidth <= m_Frame.width)
        {
            m_Frame.width = dataContainer.ScreenMinimumWidth;
            m_LabelText.overflowMethod = UILabel.Overflow.ShrinkContent;
        }

        // Height uses the size measured before any clamping.
        m_Frame.height = Math.Max((int)wordSize.y + (int)m_LabelText.spacingY + 8 + textHigh, frameHigh);
        PopupButtons.UpdateAnchorsRecursive(m_Frame.transform);

        appear();
    }
}

/*
 * A popup with a scrolling text area that cannot be edited. The Builder gathers title, optional
 * description, text, size, line limit and buttons; open then loads the prefab and calls
 * internal_open. That method fills the labels and adds buttons. When a description is given, it
 * also shows it, makes the frame taller and pushes the text area down. The frame then gets the
 * widest of title, description, buttons and requested width, and anchors are refreshed before the
 * text label's width is set.
 */
using UnityEngine;
using System;

public class PopupInputReadonly : PopupButtons
{
    //--------------------------------------------------
    // 読み取り専用入力欄
    //--------------------------------------------------
    public class Builder : BuilderBase<PopupInputReadonly>
    {
        public string title;
        public string desc;
        public string text;
        public int width;
        public int height;
        /// <summary>
        /// Copied to the text label's maxLineCount, even when left at 0.
        /// </summary>
        public int maxLine;
		
        //--------------------------------------------------
        public PopupInputReadonly.Builder setTitle(string title_)
        {
            title = title_;
            return this;
        }

        //--------------------------------------------------
        public PopupInputReadonly.Builder setDesc(string desc_)
        {
            desc = desc_;
            return this;
        }

        //--------------------------------------------------
        public PopupInputReadonly.Builder setText(string text_)
        {
            text = text_;
            return this;
        }

        //--------------------------------------------------
        public PopupInputReadonly.Builder setTextSize( int width_, int height_ )
        {
            width = width_;
            height = height_;
            return this;
        }

        //--------------------------------------------------
		public PopupInputReadonly.Builder setMaxLine( int maxLine_ )
        {
            maxLine = maxLine_;
            return this;
        }
        
        //--------------------------------------------------
        public PopupInputReadonly.Builder addButton( PopupButton.Type type, System.Action<PopupInputReadonly> onClick = null )
        {
            buttons.Add(new Button(type, onClick));
            return this;
        }

        //--------------------------------------------------
        public PopupInputReadonly open()
        {
            // The configured popup is returned so the caller can close it later.
            var popup = load<PopupInputReadonly>("Prefabs/Frontmost/PopupInputReadonly");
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
    private UILabel m_LabelDesc;
    [SerializeField]
    private UIWidget m_InputTextBg;
    [SerializeField]
    private UIPanel m_InputTextPanel;
    [SerializeField]
    private UILabel m_LabelText;

    //--------------------------------------------------
    void Awake()
    {
        // The popup object starts inactive.
        gameObject.SetActive(false);
    }
    
    //--------------------------------------------------
    void internal_open( PopupInputReadonly.Builder builder )
    {
        // The margins around the title, description and visible text area are read from the prefab
        // before any size changes.
        int headWide = m_Frame.width - m_LabelTitle.width;
        int descWide = m_Frame.width - m_LabelDesc.width;
        // The visible width is the panel width minus the soft clip on each side.
        int inputWide = m_Frame.width - (int)(m_InputTextPanel.width - m_InputTextPanel.clipSoftness.x * 2);
        int inputHigh = m_Frame.height - (int)(m_InputTextPanel.height - m_InputTextPanel.clipSoftness.y * 2);
        int frameWide = m_Frame.width;
        int frameHigh = m_Frame.height;

        if( builder.title != null ) {
            m_LabelTitle.text = builder.title;
        }
        if(builder.text != null)
        {
            m_LabelText.text = builder.text;
        }

        m_LabelText.maxLineCount = builder.maxLine;

        // A requested size of 0 or less keeps the prefab's frame size on that axis.
        if (0 < builder.width) {
            frameWide = builder.width + inputWide;
        }
        if( 0 < builder.height ) {
            frameHigh = builder.height + inputHigh;
        }
		
        // 先に項目を生成しないとボタンのサイズが取得できない
        int buttonsWidth = builder.applyButtons(this);

        // ダイアログのサイズを調節
		m_LabelTitle.ProcessText();
		m_LabelTitle.UpdateNGUIText();
        // With wrapping suppressed, the title is measured on one line.
        NGUIText.rectWidth = 1000000;
        int titleWidth;
        {
            Vector2 size = NGUIText.CalculatePrintedSize(m_LabelTitle.text);
            titleWidth = (int)size.x;
		}

        int descWidth = 0;

        // A null or empty description hides the label and leaves the layout unchanged.
        if(builder.desc != null && 0 < builder.desc.Length) {
            m_LabelDesc.gameObject.SetActive(true);
            m_LabelDesc.text = builder.desc;
            // The frame grows by the label's height, and the text background's top anchor drops by
            // the same amount, making room above the text area.
            frameHigh += m_LabelDesc.height;
			m_InputTextBg.topAnchor.absolute -= m_LabelDesc.height;

			m_LabelDesc.ProcessText();
			m_LabelDesc.UpdateNGUIText();
            // The description is also measured on one line, so a long one widens the frame instead
            // of wrapping.
            NGUIText.rectWidth = 1000000;
            Vector2 size = NGUIText.CalculatePrintedSize(m_LabelDesc.text);
            descWidth = (int)size.x;
        } else {
            m_LabelDesc.gameObject.SetActive(false);
        }

		// ヘッダの幅、説明文の幅、ボタンの幅、フレームの最小幅のうち最大のもの
        m_Frame.width = Math.Max(Math.Max(Math.Max(titleWidth + headWide, descWidth + descWide), buttonsWidth + 80), frameWide);
        m_Frame.height = frameHigh;
        // Anchors are refreshed after the resize so the panel width used on the next line is
        // current.
        PopupButtons.UpdateAnchorsRecursive(m_Frame.transform);


		// ボタンサイズ調整後に入力欄の幅を設置しないと改行計算が終わってしまう
        m_LabelText.width = (int)(m_InputTextPanel.width - m_InputTextPanel.clipSoftness.x * 2);
        
        // The text label's width is set before this call, so the text wraps to the final width.
        appear();
    }
}

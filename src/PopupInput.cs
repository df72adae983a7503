/*
 * A text-entry popup. Callers chain Builder setters and then call open, which loads the prefab and
 * runs internal_open. That method fills the input, adds buttons, widens the frame to fit the
 * title, the buttons and any requested text area, refreshes anchors, and shows the popup. onChange
 * keeps the character counter current and forwards to the caller's callback. The text property
 * reads and writes the input's value.
 */
using UnityEngine;
using System;

public class PopupInput : PopupButtons
{
    //--------------------------------------------------
    // 入力欄
    //--------------------------------------------------
    public class Builder : BuilderBase<PopupInput>
    {
        public string title;
        public string text;
        /// <summary>
        /// Font size; 0 or less keeps the prefab's size.
        /// </summary>
        public int size;
        /// <summary>
        /// Requested inner text area; 0 or less on an axis keeps the prefab frame's size on that
        /// axis.
        /// </summary>
        public int width;
        public int height;
        /// <summary>
        /// Copied to the input's characterLimit, so it also appears in the counter label.
        /// </summary>
        public int characterLimit = 100;
        public UIInput.OnReturnKey onReturnKey = UIInput.OnReturnKey.Submit;
        /// <summary>
        /// Receives the popup each time onChange runs, including once while opening.
        /// </summary>
        public System.Action<PopupInput> onChange;

        //--------------------------------------------------
        public PopupInput.Builder setTitle(string title_)
        {
            title = title_;
            return this;
        }

        //--------------------------------------------------
        public PopupInput.Builder setText(string text_)
        {
            text = text_;
            return this;
        }

        //--------------------------------------------------
        public PopupInput.Builder setFontSize( int size_ )
        {
            size = size_;
            return this;
        }

        //--------------------------------------------------
        public PopupInput.Builder setTextSize( int width_, int height_ )
        {
            width = width_;
            height = height_;
            return this;
        }

        //--------------------------------------------------
        public PopupInput.Builder setCharacterLimit(int characterLimit_)
        {
            characterLimit = characterLimit_;
            return this;
        }

        //--------------------------------------------------
        public PopupInput.Builder setOnReturnKey(UIInput.OnReturnKey onReturnKey_)
        {
            onReturnKey = onReturnKey_;
            return this;
        }

        //--------------------------------------------------
        public PopupInput.Builder setOnChange(System.Action<PopupInput> onChange_)
        {
            onChange = onChange_;
            return this;
        }

        //--------------------------------------------------
        public PopupInput.Builder addButton( PopupButton.Type type, System.Action<PopupInput> onClick = null )
        {
            buttons.Add(new Button(type, onClick));
            return this;
        }

        //--------------------------------------------------
        public PopupInput open()
        {
            // Returned to the caller so it can read text or close the popup later.
            var popup = load<PopupInput>( "Prefabs/Frontmost/PopupInput" );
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
    private UILabel m_LabelLimit;
    [SerializeField]
    private UIPanel m_InputTextPanel;
    [SerializeField]
    private UIInput m_InputText;

    //--------------------------------------------------
    [NonSerialized]
    private System.Action<PopupInput> m_OnChange;

    //--------------------------------------------------
    void Awake()
    {
        // The popup object starts inactive.
        gameObject.SetActive(false);
    }
    
    //--------------------------------------------------
    void internal_open( PopupInput.Builder builder )
    {
        // Margins are taken from the prefab sizes before anything changes, so they can be added to
        // the requested sizes below.
        int headWide = m_Frame.width - m_LabelTitle.width;
        // The visible input width is the panel width minus the soft clip on both sides. For a 600
        // frame, a 500 panel and softness 10, the margin is 600 - 480 = 120, so a requested width
        // of 300 gives a frame of 420.
        int inputWide = m_Frame.width - (int)(m_InputTextPanel.width - m_InputTextPanel.clipSoftness.x * 2);
        int inputHigh = m_Frame.height - (int)(m_InputTextPanel.height - m_InputTextPanel.clipSoftness.y * 2);
        int frameWide = m_Frame.width;
        int frameHigh = m_Frame.height;

        m_InputText.characterLimit = builder.characterLimit;
        if( builder.title != null ) {
            m_LabelTitle.text = builder.title;
        }
        if(builder.text != null)
        {
            m_InputText.value = builder.text;
        }
        if(0 < builder.size)
        {
            m_InputText.label.fontSize = builder.size;
        }
        if( 0 < builder.width ) {
            frameWide = builder.width + inputWide;
        }
        if( 0 < builder.height ) {
            frameHigh = builder.height + inputHigh;
        }
        m_InputText.onReturnKey = builder.onReturnKey;
        // Only the NewLine return-key mode leaves hideInput false.
        m_InputText.hideInput = builder.onReturnKey != UIInput.OnReturnKey.NewLine;
        m_OnChange = builder.onChange;
		
        // 先に項目を生成しないとボタンのサイズが取得できない
        int buttonsWidth = builder.applyButtons(this);

        // ダイアログのサイズを調節
		m_LabelTitle.ProcessText();
		m_LabelTitle.UpdateNGUIText();
        // A very large rect width stops wrapping, so the title is measured as a single line.
        NGUIText.rectWidth = 1000000;
        int titleWidth;
        {
            Vector2 size = NGUIText.CalculatePrintedSize(m_LabelTitle.text);
            titleWidth = (int)size.x;
		}

        // The widest of three wins: title plus header margin, buttons plus 80, and the requested
        // or prefab width. Height takes the requested or prefab value only.
        m_Frame.width = Math.Max(Math.Max(titleWidth + headWide, buttonsWidth + 80), frameWide);
        m_Frame.height = frameHigh;
        // Anchors have to be refreshed here so the panel reports its resized width to the next
        // step.
        PopupButtons.UpdateAnchorsRecursive(m_Frame.transform);

        // ボタンサイズ調整後に入力欄の幅を設置しないと改行計算が終わってしまう
        m_InputText.label.width = (int)(m_InputTextPanel.width - m_InputTextPanel.clipSoftness.x * 2);
        // Runs once so the counter matches the initial text and the caller's callback sees it.
        onChange();

        appear();
    }

    //--------------------------------------------------
    public string text
    {
        get
        {
            return m_InputText.value;
        }

        set
        {
            m_InputText.value = value;
        }
    }

    //--------------------------------------------------
    public void onChange()
    {
        // The counter shows the current length against the input's limit.
        m_LabelLimit.text = "(" + m_InputText.value.Length + "文字/最大" + m_InputText.characterLimit + "文字)";
        if(m_OnChange != null)
        {
            m_OnChange(this);
        }
    }
}

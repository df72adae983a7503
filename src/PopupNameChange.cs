/*
 * A popup for entering a short name, with a length counter and an optional description. The
 * Builder collects title, description, starting text, character limit, change callback and
 * buttons; open loads the prefab and runs internal_open. The frame keeps its prefab size. A
 * description only shifts the counter and input background down, then anchors are refreshed, the
 * counter is set and the popup appears. The text property gives access to the entered value.
 */
using UnityEngine;
using System;

public class PopupNameChange : PopupButtons
{
    //--------------------------------------------------
    // 名前変更
    //--------------------------------------------------
    public class Builder : BuilderBase<PopupNameChange>
    {
        public string title;
        public string desc;
        public string text;
        /// <summary>
        /// Defaults to 8 characters and is copied to the input's characterLimit.
        /// </summary>
        public int characterLimit = 8;
        public System.Action<PopupNameChange> onChange;

        //--------------------------------------------------
        public PopupNameChange.Builder setTitle(string title_)
        {
            title = title_;
            return this;
        }

        //--------------------------------------------------
        public PopupNameChange.Builder setDesc(string desc_)
        {
            desc = desc_;
            return this;
        }
        //--------------------------------------------------
        public PopupNameChange.Builder setText(string text_)
        {
            text = text_;
            return this;
        }
        
        //--------------------------------------------------
        public PopupNameChange.Builder setCharacterLimit(int characterLimit_)
        {
            characterLimit = characterLimit_;
            return this;
        }

        //--------------------------------------------------
        public PopupNameChange.Builder setOnChange(System.Action<PopupNameChange> onChange_)
        {
            onChange = onChange_;
            return this;
        }

        //--------------------------------------------------
        public PopupNameChange.Builder addButton( PopupButton.Type type, System.Action<PopupNameChange> onClick = null )
        {
            buttons.Add(new Button(type, onClick));
            return this;
        }

        //--------------------------------------------------
        public PopupNameChange open()
        {
            // The popup is returned so the caller can read text later.
            var popup = load<PopupNameChange>("Prefabs/Frontmost/PopupNameChange");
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
    private UILabel m_LabelLimit;
    [SerializeField]
	private UIWidget m_InputTextBg;
    [SerializeField]
    private UIInput m_InputText;

    //--------------------------------------------------
    [NonSerialized]
    private System.Action<PopupNameChange> m_OnChange;

    //--------------------------------------------------
    void internal_open( PopupNameChange.Builder builder )
    {
        m_InputText.characterLimit = builder.characterLimit;
        if( builder.title != null ) {
            m_LabelTitle.text = builder.title;
        }
        if(builder.text != null)
        {
            m_InputText.value = builder.text;
        }
        m_OnChange = builder.onChange;

        // The returned row width is unused; this popup's frame size is not changed.
        builder.applyButtons(this);

		if(builder.desc != null && 0 < builder.desc.Length) {
            m_LabelDesc.gameObject.SetActive(true);
            m_LabelDesc.text = builder.desc;
			// The top and bottom anchors of the counter and of the input background both move down
			// by the description's height, so each keeps its height.
			m_LabelLimit.topAnchor.absolute -= m_LabelDesc.height;
			m_LabelLimit.bottomAnchor.absolute -= m_LabelDesc.height;
			m_InputTextBg.topAnchor.absolute -= m_LabelDesc.height;
			m_InputTextBg.bottomAnchor.absolute -= m_LabelDesc.height;
        } else {
            m_LabelDesc.gameObject.SetActive(false);
        }
		
        PopupButtons.UpdateAnchorsRecursive(m_Frame.transform);

        // Sets the counter for the starting text and fires the caller's callback once.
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
        // The counter shows the current length against the limit.
        m_LabelLimit.text = "(" + m_InputText.value.Length + "文字/最大" + m_InputText.characterLimit + "文字)";
        if(m_OnChange != null)
        {
            m_OnChange(this);
        }
    }
}

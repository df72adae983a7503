/*
 * Shows a yes/no confirmation popup for an entered name. The caller builds an InitialState holding
 * the name and two callbacks and passes it to Opening, which fills the title and name labels and
 * pops the window up. Button presses then arrive through PressCall_Click, which plays a sound and
 * invokes the matching callback.
 */
using UnityEngine;

public class NameEntryConfirmationPopup : PopupBase
{
    /// <summary>
    /// Set fills all three fields and returns the same instance, so the state can be built inline,
    /// as in new InitialState().Set(name, yes, no).
    /// </summary>
    public class InitialState
    {
        /// <summary>
        /// 名前
        /// </summary>
        public string MyName = default(string);

        /// <summary>
        /// Yesを押されたときの処理
        /// </summary>
        public System.Action MyYesAction = default(System.Action);

        /// <summary>
        /// Noを押されたときの処理
        /// </summary>
        public System.Action MyNoAction = default(System.Action);

        /// <summary>
        /// インスタンス生成
        /// </summary>
        /// <param name="a">名前</param>
        /// <param name="b">Yesを押されたときの処理</param>
        /// <param name="c">Noを押されたときの処理</param>
        /// <returns>InitialState</returns>
        public InitialState Set(string a, System.Action b, System.Action c)
        {
            MyName = a;
            MyYesAction = b;
            MyNoAction = c;
            return this;
        }
    }

    [SerializeField]
    private UILabel MyTitleLabel = default(UILabel);

    [SerializeField]
    private UILabel MyNameLabel = default(UILabel);

    [SerializeField]
    private GameObject MyPupupWindow = default(GameObject);

    public InitialState MyInitialState = default(InitialState);

    /// <summary>
    /// Codes other than the two button names are ignored. Opening must have run first, because
    /// MyInitialState is read here and invoking a null callback would throw.
    /// </summary>
    public void PressCall_Click(string code)
    {
        switch (code)
        {
            //Yesボタン
            case "Button_Yes":
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MyInitialState.MyYesAction();
                break;

            //Noボタン
            case "Button_No":
                CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
                MyInitialState.MyNoAction();
                break;
        }
    }

    public void Opening(InitialState initState)
    {
        // The label's current text acts as a composite format template whose {0} receives the
        // value. The template is therefore used up by the first call on this instance.
        MyTitleLabel.text = string.Format(MyTitleLabel.text, "確認");

        MyInitialState = initState;

        MyNameLabel.text = string.Format(MyNameLabel.text, MyInitialState.MyName);

        Global.PopUpObject(MyPupupWindow);
    }

    void Awake()
    {
        init();
    }
}

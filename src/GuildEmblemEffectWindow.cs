/*
 * Lists the guild emblem effects that are currently active, using message templates fetched from
 * the server as layout XML. _Open shows the wait icon and starts LoadXml, which requests the XML,
 * parses it into m_EffectMessages through DecompressSwitching and DecompressXmlVer0, and polls
 * is_load_xml each frame until parsing sets it. Only then is the window activated, filled from the
 * three overall and three limited effect values, and played in. The flag is the only handshake
 * between the network callback and the coroutine, so any new parse path must set it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using LitJson.CalreTo;

/// <summary>
/// ギルド現在発動中の効果ウィンドウ
/// </summary>
public class GuildEmblemEffectWindow : PopupStackable {

    /// <summary>
    /// One template per effect type. m_NormalMessage formats the overall value as {0};
    /// m_LimitMessage formats the overall value as {0} and the limited value as {1}.
    /// </summary>
    private class EffectMessage{
        public int m_EffectType;
        public string m_NormalMessage;
        public string m_LimitMessage;
    }

    /// <summary>
    /// ラベル
    /// </summary>
    private Dictionary<string, UILabel> m_Labels;

    /// <summary>
    /// Filled in Awake. The CloseButton entry must exist, or the indexer in Awake throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<string, OnClickCallAction> m_Clicks;

    //XML読み込んだかチェック
    private bool is_load_xml;
    //エフェクトメッセージ
    private EffectMessage[] m_EffectMessages;


    /// <summary>
    /// ウィンドウを開く
    /// </summary>
    /// <param name="effect"></param>
    public static void Open(EmblemEffectContainer effect) {

        GuildEmblemEffectWindow win = load<GuildEmblemEffectWindow>("Prefabs/MyPage/Emblem/GuildEmblemEffectWindow");
        win._Open(effect);
    }

    /// <summary>
    /// ウィンドウを開く
    /// </summary>
    /// <param name="effect"></param>
    protected void _Open(EmblemEffectContainer effect) {
        // A null container returns before the wait icon starts, leaving the window hidden.
        if (effect == null) {
            return;
        }

        // LoadXml stops this wait icon. The window is still inactive from Awake, and Unity does
        // not run coroutines started on an inactive object, so LoadXml runs through
        // GlobalCoroutine.
        WaitIcon.Go(0.8f);
        //XML読み込みフラグをリセット
        this.is_load_xml = false;
        //エフェクト説明表示をロードする
        GlobalCoroutine.GoCoroutine(this.LoadXml(effect));
    }

    /// <summary>
    /// 効果説明のレイアウトXML
    /// </summary>
    protected virtual string LayoutXmlName { get { return "GuildEmblemEffectWindow.xml"; } }

    private void Awake() {
        //ラベルリストアップ
        this.m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject, false);

        this.m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject, false);

        this.m_Clicks["CloseButton"].m_Action = () =>
        {
            CommonAudio.PlaySE ( CommonAudio.SE.NOMAL_TAP );
            close();
        };

        //リセットして起動する
        base.gameObject.SetActive (false);
    }

    // Backerがエスケープキーを監視するとポップアップのCloseボタンを押下したのと同様の挙動になるので
    // ここで監視を行い、クロースボタンを押下したら終わり。
    // パソコン系とスマホ系以外では監視を行わない
    private void EscapeKeyAction() {
        // Escape is handled only on Android and in the Windows and macOS editors, and it does
        // nothing while the XML is loading.
        if (Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.OSXEditor) {

            //通信中は動かない
            if (WaitIcon.IsMoving () == true) {
                return;
            }
            if (!Input.GetKeyUp (KeyCode.Escape)) {
                return;
            }
            //ロード中閉じる挙動をしない
            //Closeボタンを押したのと同じ挙動
            if (this.m_Clicks.ContainsKey("CloseButton") && this.m_Clicks["CloseButton"].m_Action != null) {
                this.m_Clicks["CloseButton"].m_Action();
            }
        }
    }
    void Update () {
        EscapeKeyAction();
    }

    /// <summary>
    /// 閉じる
    /// </summary>
    public override void close () {
        base.close ();
    }

    /// <summary>
    /// xmlロード
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadXml(EmblemEffectContainer effect) {

        // Declared before assignment so the lambda can hand itself to PopupError as the retry
        // action.
        Action get_xml = null;
        get_xml = () => {
            //ロード開始
            WaitIcon.Go(0.8f);
            dataContainer.Cm.setTask ( dataContainer.Con.GetLayoutXml( LayoutXmlName, (GetLayoutXmlRes) => {
                // A nonzero Rescode opens an error popup that reruns this same request.
                if (GetLayoutXmlRes.Rescode == 0) {
                    // Parsing here is what sets is_load_xml and releases the waiting coroutine.
                    this.DecompressSwitching( GetLayoutXmlRes.XmlData );
                } else {
                    PopupError.Open(null, get_xml);
                }

            }, PopupError.GetHandler (get_xml), () => { 
                // ネットエラー発生時

            }, (progress) => {
                // 通信の途中経過

                //プログレスバーの進捗情報
                WaitIcon.Progress(progress);

            }) );
        };
        get_xml();
        //xmlロード待機
        while(!is_load_xml){
            // Polls once per frame; the wait ends only after DecompressSwitching has handled a
            // response.
            yield return null;
        }
        //ロード終了
        WaitIcon.Stop();

        //オブジェクト開始
        base.gameObject.SetActive(true);

        // Cleared first because the loop below appends with +=.
        this.m_Labels["EffectText"].text = string.Empty;

        //現在発動中の効果のパラメータを渡していく
        float[] param = new float[3]{effect.emblem_effect_all_type0,effect.emblem_effect_all_type1,effect.emblem_effect_all_type2};
        float[] limit = new float[3]{effect.emblem_effect_limited_type0,effect.emblem_effect_limited_type1,effect.emblem_effect_limited_type2};

        // If no parse has filled m_EffectMessages, for example because of an unknown version, the
        // label stays empty.
        if(m_EffectMessages != null) {
            // Keeps types 0, 1 and 2 in their XML order and pairs them with param and limit by
            // position. The XML must therefore list them in that order and hold no more than
            // three, or param[i] throws.
            EffectMessage[] mess = Array.FindAll(m_EffectMessages , x => x.m_EffectType == 0 || x.m_EffectType == 1 || x.m_EffectType == 2);
            for (int i=0;i<mess.Length;i++) {
                // Example: param[0] = 10 with limit[0] = 0 appends the type 0 normal template with
                // {0} = 10. With limit[0] = 5 it appends the limit template with {0} = 10 and {1}
                // = 5. An effect with value 0 adds nothing.
                if(param[i] > 0) {
                    if(limit[i] > 0) {
                        this.m_Labels["EffectText"].text += string.Format(mess[i].m_LimitMessage,param[i],limit[i]);
                    }else{
                        this.m_Labels["EffectText"].text += string.Format(mess[i].m_NormalMessage,param[i]);
                    }
                }
            }
            //無記入であれば別の文章を出す
            if(string.IsNullOrEmpty(this.m_Labels["EffectText"].text)) {
                // When no effect is active, the type -1 message is shown; the XML needs such an
                // entry, otherwise mes is null.
                EffectMessage mes = Array.Find(m_EffectMessages, x=>x.m_EffectType == -1);
                this.m_Labels["EffectText"].text = mes.m_NormalMessage;
            }
        }

        //出る演出
        this.appear(null);
    }

    /// <summary>
    /// XML解析してスイッチ
    /// </summary>
    /// <param name="xml_text"></param>
    private void DecompressSwitching(string xml_text) {

        var xmlDoc = new XmlDocument();
        // With XmlResolver set to null, the parser does not fetch external DTDs or entities.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(xml_text);
        var root = xmlDoc.DocumentElement;
        //バージョン取得
        var data_ver_str = root["Version"].InnerText;
        float data_ver = float.Parse(data_ver_str, System.Globalization.CultureInfo.InvariantCulture);

        // Dispatch uses the exact text, so only "0.1" loads templates. Any other version leaves
        // m_EffectMessages as it was but still sets the flag below, which releases LoadXml.
        switch (data_ver_str) {
            //ver : 0.1
            case "0.1":
                this.DecompressXmlVer0(xml_text);
                break;
        }

        this.is_load_xml = true;
    }

    private void DecompressXmlVer0(string xml_text) {
        Debug.Log ( "xml Load start" );
        var xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(xml_text);

        List<EffectMessage> work_messages = new List<EffectMessage>();
        var root = xmlDoc.DocumentElement;
        //エンブレムデータ一覧
        var mat_equips = root.GetElementsByTagName("EmblemData");
        // An EmblemData entry is skipped when it lacks the type attribute, a Normal or Limit
        // child, or a str attribute on either child.
        for (int i = 0; i < mat_equips.Count; i++) {

            var elem = mat_equips[i];
            var type = elem.Attributes["type"];
            if (type == null) {continue;}
            var normal_elem = elem.SelectSingleNode("Normal");
            if (normal_elem == null) {continue;}
            var normal_str = normal_elem.Attributes["str"];
            if (normal_str == null) {continue;}
            var limit_elem = elem.SelectSingleNode("Limit");
            if (limit_elem == null) {continue;}
            var limit_str = limit_elem.Attributes["str"];
            if (limit_str == null) {continue;}

            //読み込んだパラメータを置く
            EffectMessage mes = new EffectMessage();
            // int.Parse throws if the type attribute is not an integer.
            mes.m_EffectType = int.Parse(type.Value);
            mes.m_NormalMessage = normal_str.Value;
            mes.m_LimitMessage = limit_str.Value;

            work_messages.Add(mes);
        }

        // The new list replaces any earlier templates as a whole.
        m_EffectMessages = work_messages.ToArray();
    }
}

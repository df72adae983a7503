/*
 * Displays a non-negative float as a row of digit sprites with at most two decimal places,
 * dropping trailing fractional zeros. Every setter that changes a value calls SetSprite. While the
 * object is inactive in the hierarchy, SetSprite defers the rebuild to Update. Otherwise it
 * rebuilds the sprite list from the UISprites under it and counts the characters needed with
 * GetUseColumnNum, which sets m_IntegerLen and m_FloatLen for SpriteLineUp. AddSprite adds
 * children if there are too few, SpriteLineUp fills and places them from right to left, and
 * AdjustmentPivot shifts the row for the chosen pivot.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 数字AtlasSpriteを桁数分表示するクラス
/// </summary>
[System.Serializable]
public class AtlasNumberf : MonoBehaviour
{
    public enum Pivot{ Left, Right, Center , };

    [SerializeField]
    private float m_ValueImpl  = 0f;            // 数値
    [SerializeField]
    private int m_DepthImpl  = 2;                // memo: 上で表示させたいのでデフォルトで+2入ってる

    [SerializeField]
    private Pivot m_PivotImpl = Pivot.Right;
    public UIAtlas m_Atlas;                       // AtlasSpriteのAtlas
    [SerializeField]
    private int m_SpacingTuneImpl;             // AtlasSpriteの間隔

    [SerializeField]
    private string m_SpriteNameImpl;
    [SerializeField]
    private string m_SpriteNameDecimalImpl;

    /// <summary>
    /// Index 0 is the rightmost character; higher indices move left through fraction digits, the
    /// decimal sprite, then integer digits.
    /// </summary>
    private List<UISprite> m_SpriteList = new List<UISprite>();
    /// <summary>
    /// Set when SetSprite is called while the object is inactive in the hierarchy; Update then
    /// retries the rebuild, which clears it.
    /// </summary>
    private bool m_ActiveUpdate;
    /// <summary>
    /// Character counts written by GetUseColumnNum and read by SpriteLineUp; m_FloatLen is 0, 1 or
    /// 2.
    /// </summary>
    private int m_IntegerLen = 0;
    private int m_FloatLen = 0;

    // 数値
    public float m_Value {
        get {
            return m_ValueImpl;
        }
        set {
            // Negative input is clamped to 0, so assigning -3 while the value is already 0 changes
            // nothing and does not rebuild.
            if( value < 0 ) value = 0;

            if (m_ValueImpl == value) {
                return;
            }
            m_ValueImpl = value;
            SetSprite();
        }
    }

    public int m_Depth {
        get {
            return m_DepthImpl;
        }
        set {
            if (m_DepthImpl == value) {
                return;
            }
            m_DepthImpl = value;
            SetSprite();
        }
    }

    public Pivot m_Pivot {
        get {
            return m_PivotImpl;
        }
        set {
            if (m_PivotImpl == value) {
                return;
            }
            m_PivotImpl = value;
            SetSprite();
        }
    }

    // AtlasSpriteの間隔
    public int m_SpacingTune {
        get {
            return m_SpacingTuneImpl;
        }
        set {
            if (m_SpacingTuneImpl == value) {
                return;
            }
            m_SpacingTuneImpl = value;
            SetSprite();
        }
    }

    public string m_SpriteName {
        get {
            return m_SpriteNameImpl;
        }
        set {
            if (m_SpriteNameImpl == value) {
                return;
            }
            m_SpriteNameImpl = value;
            SetSprite();
        }
    }

    public string m_SpriteNameDecimal {
        get {
            return m_SpriteNameDecimalImpl;
        }
        set {
            if (m_SpriteNameDecimalImpl == value) {
                return;
            }
            m_SpriteNameDecimalImpl = value;
            SetSprite();
        }
    }
    public int Width{
        get {
            int width = 0;
            // Counts characters from the float's default string form, e.g. 12.5 gives 4. It sums
            // the width plus m_SpacingTune of that many list entries from index 0, skipping
            // indices past the list, and scales the result by local x scale.
            int value_digit = m_Value.ToString().Length;
            for( int counter = 0; counter < value_digit; counter++ )
            {
                if( counter < m_SpriteList.Count )
                {
                    width += m_SpriteList[ counter ].width * 1 ;
                    width += m_SpacingTune;
                }
            }
            return (int)( width * gameObject.transform.localScale.x );
        }
    }

    void Awake()
    {
        // UISpriteのリストアップ
        BuildingSpriteList();
    }

    /// <summary>
    /// UISpriteのリストアップ
    /// </summary>
    void BuildingSpriteList()
    {
        m_SpriteList.Clear();
        // Rebuilt on each SetSprite so the list follows the current children; sprites hidden by an
        // earlier pass are still found because only their component was disabled.
        UISprite[] sprite_list = GetComponentsInChildren<UISprite>();
        m_SpriteList.AddRange( sprite_list );
    }

    //小数点を考慮した、使用する文字数
    private int GetUseColumnNum()
    {
        // The value is scaled to hundredths and rounded, so 12.341 becomes 1234: integer part
        // 12, fraction 34. Any third decimal is rounded away, and a large float can overflow the int
        // conversion.
        float changeValue = m_Value * 100;
        int convert_value = Mathf.RoundToInt( changeValue );
        //小数点部分を 整数にしたときの剰余 100以上の数値で正常に稼動
        int f_value = convert_value % 100;
        //整数値
        int integer_value = convert_value / 100;
        //整数部分の桁数
        m_IntegerLen = integer_value.ToString().Length;

        Debug.Log("value:" + m_Value + "convert_value:" + convert_value + " f_value:" + f_value);

        //ゼロを除いた少数部分の桁数
        m_FloatLen = 0;

        // Drops trailing zeros to count fraction digits: f_value 34 gives 2 because its hundredths
        // digit is non-zero, 30 gives 1 after one division, and 0 skips the loop and gives 0.
        if( f_value > 0 )
        {
            for( int i = 0; i < 2; i++ )
            {
                if( f_value % 10 > 0 )
                {
                    m_FloatLen += 2 - i;
                    break;
                }
                f_value /= 10;
            }
        }

        //必要桁数
        int value_digit = 0;
        value_digit += m_IntegerLen;
        value_digit += m_FloatLen;
        // One more character for the decimal sprite when any fraction is shown, e.g. 0.5 gives "0"
        // (1) plus fraction 1 plus point, so 3, while 7.00 gives 1.
        if( m_FloatLen > 0 )
        {
            value_digit++;
        }
        return value_digit;
    }
    //使用する分のスプライトを確保するための追加
    private void AddSprite( int use_column )
    {
        // Compares with transform.childCount rather than the list size; each new child gets a
        // UISprite at the local origin and is appended to m_SpriteList.
        if( transform.childCount < use_column )
        {
            //引く算して、必要な分だけUISpriteを追加
            int Sub = use_column - transform.childCount;
            int column = transform.childCount;
            for( int i = 0; i < Sub; i++ )
            {
                GameObject obj = new GameObject();
                obj.transform.parent = gameObject.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                UISprite sprite = obj.AddComponent<UISprite>();
                m_SpriteList.Add( sprite );
                column++;
            }
        }
    }

    private void AdjustmentPivot( float total_width )
    {
        // Indexes m_SpriteList up to childCount, so list and children must line up; disabled
        // entries are shifted too. Center moves the row right by half its width less half the
        // spacing (integer division). Left moves it by the full width less one spacing, so the
        // leftmost edge lands at 0. Right leaves the rightmost edge at 0. Example: two sprites 20
        // wide with spacing 4 total 48, and Left shifts by 44, putting right edges at 44 and 20.
        for( int i = 0; i < transform.childCount; i++ )
        {
            if( m_Pivot == Pivot.Center )
            {
                //中央
                Vector3 now_pos = m_SpriteList[i].transform.localPosition;
                Vector3 vec = new Vector3( now_pos.x + total_width/2 - m_SpacingTune / 2, m_SpriteList[i].transform.localPosition.y, m_SpriteList[i].transform.localPosition.z );
                m_SpriteList[i].transform.localPosition = vec;
            }
            else if( m_Pivot == Pivot.Left )
            {
                Vector3 now_pos = m_SpriteList[i].transform.localPosition;
                Vector3 vec = new Vector3( now_pos.x + total_width - m_SpacingTune, m_SpriteList[i].transform.localPosition.y, m_SpriteList[i].transform.localPosition.z );
                m_SpriteList[i].transform.localPosition = vec;
            }
            else if( m_Pivot == Pivot.Right )
            {
                //右
            }
        }
    }

    private void SpriteLineUp( int use_column )
    {
        float position_x = 0;

        // Same split as GetUseColumnNum, e.g. 12.34 gives f_value 34 and integer_value 12,
        // consumed digit by digit from the least significant end.
        float print_value = m_Value * 100;
        int convert_value = Mathf.RoundToInt( print_value );
        //小数点部分を 整数にしたときの剰余 100以上の数値で正常に稼動
        int f_value = convert_value % 100;
        //整数値
        int integer_value = convert_value / 100;

        Debug.Log("column = " + use_column + " Value = " + m_Value + " Int len = " + m_IntegerLen + " Float len = " + m_FloatLen);

        for( int i = 0; i < m_SpriteList.Count; i++ )
        {
            if( i < use_column )
            {
                //設定したスプライトに変更し、
                m_SpriteList[i].atlas = m_Atlas;
                //小数部の場合
                if( i < m_FloatLen )
                {
                    //0以外の少数部の値にする
                    int temp_value = 0;
                    for( int k = 0; k < 2; k++ )
                    {
                        temp_value = f_value % 10;
                        if( temp_value > 0 )
                        {
                            break;
                        }
                        f_value /= 10;
                    }

                    //0以外の少数部を取得
                    m_SpriteList[i].spriteName = m_SpriteName + temp_value;
                    //余りから0までの値の順に置く
                    f_value /= 10;
                }
                //整数部と少数部の隙間、且つ整数部が無い場合
                else if( m_FloatLen > 0 && i < m_FloatLen + 1 )
                {
                    //ピリオドを設定
                    m_SpriteList[i].spriteName = m_SpriteNameDecimal;
                }
                else
                {
                    //整数部を置く
                    int draw_value = integer_value % 10;
                    m_SpriteList[i].spriteName = m_SpriteName + draw_value;
                    //余りから0までの値の順に置く
                    integer_value /= 10;
                }

                //名前に数値を入れる
                m_SpriteList[i].gameObject.name = "Column" + i;

                m_SpriteList[i].enabled = true;

                //ここから一桁UISprite
                m_SpriteList[i].MakePixelPerfect();
                //ピボットを右に変更
                m_SpriteList[i].pivot = UIWidget.Pivot.Right;
                //位置を現在の位置に動かしていく
                m_SpriteList[i].transform.localPosition = new Vector3( -position_x, 0, 0 );

                //描画深度を元のものに上書き
                m_SpriteList[i].depth = m_Depth;

                //スプライトのサイズの分だけ、倍する
                position_x += m_SpriteList[i].width + m_SpacingTune;
            }
            else
            {
                // Unneeded entries are hidden by disabling the component only; they keep their
                // object and are reused for a longer value later.
                m_SpriteList[i].enabled = false;
            }
        }
        //ピポットによって、追加の調整
        AdjustmentPivot( position_x );
    }

    // 数値を設定
    public void SetSprite()
    {
        // 非アクティブ中だったら何もしない
        if (!gameObject.activeInHierarchy) {
            // Update only runs while the object is active, so the deferred rebuild happens on its
            // first active frame.
            m_ActiveUpdate = true;
            return;
        }
        // フラグをクリア
        m_ActiveUpdate = false;

        // 表示しているSprite一覧字表示直す必要があるので再作成
        BuildingSpriteList();

        // 小数点を考慮した表示に必要な文字数をゲット
        int need_word_length = GetUseColumnNum();

        // Sprite数が足りないなら増やす
        AddSprite( need_word_length );
        // 横並びにする
        SpriteLineUp( need_word_length );
    }

    private void Update()
    {
        if (m_ActiveUpdate) {
            SetSprite();
        }

    }

    private void OnDestroy()
    {
        m_Atlas = null;
    }

}

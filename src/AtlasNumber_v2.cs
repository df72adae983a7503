/*
 * Shows a short code string as a row of atlas sprites, one child object per character, sized and
 * aligned to a host UIWidget. Setting hasValue runs _Create. _Create first calls _Delate, which
 * hides the previous row and destroys children already hidden by the pass before. It then reuses
 * or adds children in MySpriteObjectList and names each sprite from MySpriteName plus a word for
 * letter and symbol codes. It sums the sprite widths and keeps the tallest height, then places the
 * row against the widget's pivot and writes the totals back with SetDimensions.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AtlasNumber_v2 : MonoBehaviour
{
    [SerializeField]
    private string MyValueString;
    [SerializeField]
    private UIWidget MyUIWidget;
    [SerializeField]
    private UIAtlas MyUIAtlas;
    [SerializeField]
    private int MySpacing;
    [SerializeField]
    private string MySpriteName;
    [SerializeField]
    private GameObject MyDevelopParent;       //デバッグ用の親
    /// <summary>
    /// Index i shows the i-th character of the current string; entries past the string's length
    /// stay in the list, inactive, until the next _Delate destroys them.
    /// </summary>
    private List<GameObject> MySpriteObjectList = new List<GameObject>();     //数字のスプライトを保持するためのリスト

    /// <summary>
    /// Unscaled totals from the last _Create: the tallest sprite, and the sum of sprite widths plus
    /// one MySpacing per character; both are 0 when _Create returns early.
    /// </summary>
    int MyHeight;      //高さ
    int MyWidth;       //幅

    /// <summary>
    /// Makes the first assignment to hasValue rebuild even when it equals the serialized string, so
    /// a value set in the inspector is still drawn.
    /// </summary>
    private bool MyFirstRenew = true;        //初回の再表示

    public UIWidget _UIWidget
    {
        get { return MyUIWidget; }
        set { MyUIWidget = value; }
    }

    public int _Spacing
    {
        get { return MySpacing; }
        set { MySpacing = value; }
    }

    public string _SpriteName
    {
        get { return MySpriteName; }
        set { MySpriteName = value; }
    }

    public GameObject _DevelopParent
    {
        get { return MyDevelopParent; }
        set { MyDevelopParent = value; }
    }

    public string hasValue
    {
        get
        {
            return MyValueString;
        }
        set
        {
            //値に変更がなければ何もしない
            if (MyValueString == value && !MyFirstRenew)
                return;
            MyFirstRenew = false;
            MyValueString = value;
            // The rebuild runs at once on every change, so widget, atlas and sprite name must be
            // set first; changing them later through their own properties does not redraw.
            _Create();
        }
    }

    public UIAtlas hasAtlas
    {
        set
        {
            MyUIAtlas = value;
        }
    }

    public int hasSpacing
    {
        get
        {
            return MySpacing;
        }
        set
        {
            MySpacing = value;
        }
    }

    public string hasSpriteName
    {
        get
        {
            return MySpriteName;
        }
        set
        {
            MySpriteName = value;
        }
    }

    public int hasCount
    {
        get
        {
            return MySpriteObjectList.Count;
        }
    }

    /// <summary>
    /// 表示画像のYサイズ
    /// </summary>
    public int hasHeight
    {
        get
        {
            // Scaled by this object's local scale only, e.g. a 40-pixel-high row at scale 0.5
            // reports 20; the cast truncates.
            return (int)(MyHeight * gameObject.transform.localScale.y);
        }
    }

    /// <summary>
    /// 表示画像のXサイズ
    /// </summary>
    public int hasWidth
    {
        get
        {
            return (int)(MyWidth * gameObject.transform.localScale.x);
        }
    }

    //以前に作ったものを削除
    private void _Delate()
    {
        // Destroy takes effect at the end of the frame, so the transform enumeration is not
        // disturbed. A child already inactive here, such as one left hidden by the previous
        // _Create, is removed and destroyed; every other child is hidden and may be reused by
        // index.
        foreach (Transform tf in gameObject.transform)
        {
            if (!tf.gameObject.activeSelf)
            {
                if (MySpriteObjectList.Contains(tf.gameObject))
                {
                    MySpriteObjectList.Remove(tf.gameObject);
                }
                GameObject.Destroy(tf.gameObject);
            }
            tf.gameObject.SetActive(false);
        }
        // The object assigned as MyDevelopParent is destroyed on every rebuild.
        if (MyDevelopParent != null)
        {
            Destroy(MyDevelopParent);
        }
    }
    //数字の画像を作ってセットする
    private void _Create()
    {
        // _Delate runs before the guards, so a missing widget, atlas or empty string leaves every
        // child hidden and both totals at 0.
        _Delate();
        MyWidth = 0;
        MyHeight = 0;
        if (MyUIWidget == null)
        {
            return;
        }
        if (MyUIAtlas == null)
        {
            return;
        }
        if (string.IsNullOrEmpty(MyValueString))
        {
            return;
        }
        int Sprite_Count = 0;
        // SpriteDepth starts at 1 so each character draws above the host widget and above the one
        // before it, e.g. widget depth 10 gives 11, 12, 13.
        int SpriteDepth = 1;
        //ここから数字の画像を作ってセットしていく
        //展開用の文字列
        string value_string = MyValueString;
        for (int i = 0; i < value_string.Length; i++)
        {
            char number_char = value_string[i];
            string name_string = number_char.ToString();
            // Letter and symbol codes map to words; any other character, such as a digit, is used
            // as is, so with MySpriteName "num_" the string "5M" asks for "num_5" then
            // "num_minute".
            switch (number_char)
            {
                case 'A':
                    name_string = "after";          //後
                    break;
                case 'B':
                    name_string = "before";        //前
                    break;
                case 'D':
                    name_string = "day";            //日
                    break;
                case 'H':
                    name_string = "hour";          //時
                    break;
                case 'I':
                    name_string = "more";      //以上
                    break;
                case 'M':
                    name_string = "minute";        //分
                    break;
                case 'O':
                    name_string = "about";         //約
                    break;
                case 'P':
                    name_string = "percent";        //％
                    break;
                case 'S':
                    name_string = "second";         //秒
                    break;
                case 'Z':
                    name_string = "style";        //風
                    break;
                case '+':
                    name_string = "plus";          //加算
                    break;
                case '-':
                    name_string = "minus";          //減算
                    break;
                case '.':
                    name_string = "period";          //ピリオド
                    break;
                case '/':
                    name_string = "slash";          //スラッシュ
                    break;
            }
            GameObject sprite_object = null;
            UISprite sprite = null;

            // Reuses the child at this index when one survived _Delate; otherwise adds a child at
            // the local origin with unit scale, keeping list index equal to character position.
            if (Sprite_Count < MySpriteObjectList.Count)
            {
                MySpriteObjectList[Sprite_Count].SetActive(true);
                sprite_object = MySpriteObjectList[Sprite_Count];
                sprite = sprite_object.GetComponent<UISprite>();
            }
            else
            {
                sprite_object = new GameObject();
                sprite_object.transform.parent = gameObject.transform;
                sprite_object.transform.localPosition = Vector3.zero;
                sprite_object.transform.localScale = Vector3.one;
                MySpriteObjectList.Add(sprite_object);
                //スプライトの情報をセットしていく
                sprite = sprite_object.AddComponent<UISprite>();
            }
            sprite_object.name = string.Format("{0}", name_string);
            sprite.atlas = MyUIAtlas;
            sprite.spriteName = string.Format("{0}{1}", MySpriteName, name_string);
            sprite.MakePixelPerfect();
            //描画深度の調整
            sprite.depth = MyUIWidget.depth + SpriteDepth;
            SpriteDepth++;

            //サイズをセットする
            sprite.SetDirty();
            //一時的な幅と高さの取得
            MyHeight = MyHeight <= sprite.height ? sprite.height : MyHeight;
            MyWidth += sprite.width;
            // Spacing follows every character, including the last, e.g. three sprites 20 wide with
            // spacing 2 give 66.
            MyWidth += MySpacing;   //隙間を加算
            Sprite_Count++;
        }
        //最大サイズで、中央寄せ、調整する
        float temp_X = 0;
        float temp_Y = 0;
        // Horizontal start: centre pivots begin at minus half the width, left pivots at 0, right
        // pivots at minus the full width, e.g. a centred row 66 wide starts at -33.
        switch (MyUIWidget.pivot)
        {
            case UIWidget.Pivot.Top:
            case UIWidget.Pivot.Center:
            case UIWidget.Pivot.Bottom:
                temp_X -= MyWidth / 2f;
                break;
            case UIWidget.Pivot.TopLeft:
            case UIWidget.Pivot.Left:
            case UIWidget.Pivot.BottomLeft:
                temp_X = 0;
                break;
            case UIWidget.Pivot.TopRight:
            case UIWidget.Pivot.Right:
            case UIWidget.Pivot.BottomRight:
                temp_X -= MyWidth;
                break;
            default:
                break;
        }
        // Y is shifted by half the height for top and bottom pivots; the offset replaces each
        // child's existing y rather than being added to it.
        switch (MyUIWidget.pivot)
        {
            case UIWidget.Pivot.TopLeft:
            case UIWidget.Pivot.Top:
            case UIWidget.Pivot.TopRight:
                temp_Y -= MyHeight / 2f;
                break;
            case UIWidget.Pivot.Left:
            case UIWidget.Pivot.Center:
            case UIWidget.Pivot.Right:
                temp_Y = 0;
                break;
            case UIWidget.Pivot.BottomLeft:
            case UIWidget.Pivot.Bottom:
            case UIWidget.Pivot.BottomRight:
                temp_Y += MyHeight / 2f;
                break;
            default:
                break;
        }
        // Each list entry is placed from left to right at the running left edge plus half its
        // width (integer division), which puts a centre-pivoted sprite's left edge on that edge;
        // each step then advances by width plus spacing, keeping z.
        foreach (GameObject tempGameObject in MySpriteObjectList)
        {
            Vector3 position = tempGameObject.transform.localPosition;
            int width = tempGameObject.GetComponent<UISprite>().width;
            tempGameObject.transform.localPosition = new Vector3(temp_X + width / 2, temp_Y, position.z);
            temp_X += width + MySpacing;
        }
        // The host widget takes the unscaled totals, so its bounds match the row for the chosen
        // pivot.
        MyUIWidget.SetDimensions(MyWidth, MyHeight);
    }

    private void OnDestroy()
    {
        MyUIAtlas = null;
    }
}

/*
 * Draws a row of page indicator dots by cloning a hidden template sprite, highlights the current
 * page, and greys out the left or right arrow at either end. Create sizes a layout area, spaces
 * the clones evenly across it and calls NowPage(0). NowPage swaps sprite names and, when a node
 * list without wrap content is linked, updates both arrows through _ArrowL and _ArrowR. Left and
 * Right give the ends of that area from this object's local position. Before Create runs the page
 * count is 0, so NowPage changes nothing.
 */
using UnityEngine;

/// <summary>
/// Page管理.
/// </summary>
public class PageManager : MonoBehaviour
{
    /// <summary>
    /// Sprite names that NowPage switches between for the current dot and all others.
    /// </summary>
    private const string ON_PAGE_SPRITE = "tx_c_page1";
    private const string OFF_PAGE_SPRITE = "tx_c_page2";

    /// <summary>
    /// Template dot: kept inactive, cloned once per page under its own parent, and its sprite width
    /// sets the maximum layout width.
    /// </summary>
    [SerializeField ]	private GameObject MyPageObject;

    [SerializeField ]	private Animator MyArrowLAnimator;
    [SerializeField ]	private UISprite MyArrowLSprite;
    [SerializeField ]	private BoxCollider MyArrowLBoxCollider;

    [SerializeField ]	private Animator MyArrowRAnimator;
    [SerializeField ]	private UISprite MyArrowRSprite;
    [SerializeField ]	private BoxCollider MyArrowRBoxCollider;

    [SerializeField ]	private NodeListBase MyNodeListBase;							// 矢印の ON、OFF を制御する場合に使用.


    private UISprite[] MyPageSprite;
    private int MyPageValue;                                                            // ページ数.
    private int MyAreaWidth;																// 配置エリア幅.
	
	//--------------------------------------------------------------------
	/// <summary>
	/// ページ番号１の座標.
	/// </summary>
	//--------------------------------------------------------------------
    public Vector3 Left
    {
        get
        {
			Vector3 aBasePos = this.transform.localPosition;
            // Half the area width uses integer division, so an odd width rounds down, e.g. width
            // 155 puts Left at x minus 77.
            return new Vector3(aBasePos.x - MyAreaWidth / 2 , transform.localPosition.y, transform.localPosition.z);
        }
    }

	//--------------------------------------------------------------------
	/// <summary>
	/// 最終ページ番号の座標.
	/// </summary>
	//--------------------------------------------------------------------
    public Vector3 Right
    {
        get
        {
			Vector3 aBasePos = this.transform.localPosition;
			
            return new Vector3( aBasePos.x + MyAreaWidth / 2 , transform.localPosition.y, transform.localPosition.z);
        }
    }

	#region 関数
	
	//--------------------------------------------------------------------
	/// <summary>
	/// Pageを作成する.
	/// </summary>
	/// <param name="num"></param>
	//--------------------------------------------------------------------
    public void Create(int num)
    {
        // Zero or negative counts leave any existing dots and the current page as they are.
        if (num <= 0)
        {
            return;
        }
		
		// Page の生成.
		{
			// Dots from an earlier Create are destroyed before the array is reallocated.
			_Destroy();
			
			Global.SetActiveCompletion( MyPageObject , false );	    // 登録用のページオブジェクトは非表示.

			MyPageValue = num;

			// 登録用のページ数分確保.
			MyPageSprite = new UISprite[MyPageValue];

			///////////////////////////////////////////////////////////////////
			/// 配置エリアは、ページ数の２倍＋１個分の幅を上限とし、
			/// ウィジェットの幅がそれより狭い場合はウィジェットの幅を採用する.
			///////////////////////////////////////////////////////////////////
			int PageOfMaxNum      = MyPageObject.GetComponent<UISprite>().width * ((MyPageValue * 2) + 1);				    // 配置エリアの最大幅.
			
			           MyAreaWidth = GetComponent<UIWidget>().width >= PageOfMaxNum ? PageOfMaxNum	: GetComponent<UIWidget>().width; // ウィジェット幅と最大幅を比較して小さい方を採用.

			// Integer division runs before the float conversion, so spacing is truncated; e.g. 3
			// pages with 20-wide dots cap the area at 140, a 200-wide widget keeps 140, and
			// spacing is 140 / 4 = 35.
			float PageMargin = MyAreaWidth / (MyPageValue + 1);
			
			///////////////////////////////////////////////////////////////////
			/// 登録用以外のページングオブジェクトを全て削除する.
			///////////////////////////////////////////////////////////////////
			foreach (Transform t in MyPageObject.transform.parent) {
				// The template is skipped, so only earlier clones and any other siblings are
				// removed.
				if (t.gameObject == MyPageObject)
					continue;
				Destroy (t.gameObject);
			}
			
			// The first dot sits one spacing in from the left edge; in the example the dots land
			// at -35, 0 and 35, centred in the area.
			float MarginX = (-MyAreaWidth / 2) + PageMargin;
			for (int i = 0; i < MyPageValue; i++)
			{
				// The clone copies the template's inactive state, so it is activated explicitly.
				GameObject obj = Instantiate(MyPageObject) as GameObject;
				
				Global.SetActiveCompletion( obj , true );
				
				// Parented like the template so every dot shares the area's local origin.
				obj.transform.parent = MyPageObject.transform.parent;
				obj.transform.localPosition = new Vector3 (MarginX, 0 , 0);
				obj.transform.localScale = Vector3.one;
				// Names run from Page1 to PageN, one-based, while the array index is zero-based.
				obj.name = string.Format("Page{0}", i + 1);
				MyPageSprite[i] = obj.GetComponent<UISprite>();
				MarginX += PageMargin;
			}
			
			// 先頭ページを現在のページにする.
			NowPage (0);
		}
    }

    //--------------------------------------------------------------------
	/// <summary>
	/// Pageを削除する.
	/// </summary>
	//--------------------------------------------------------------------
    public void Clear()
    {
    }

	//--------------------------------------------------------------------
	/// <summary>
	/// 現在のページをセットする.
	/// </summary>
	/// <param name="num"></param>
	//--------------------------------------------------------------------
    public void NowPage(int num)
    {
        // Every dot is set to off first, so an out-of-range num leaves all dots off and skips the
        // arrow update.
        for (int i = 0; i < MyPageValue; ++i)
        {
            MyPageSprite[i].spriteName = OFF_PAGE_SPRITE;
        }

        if (num < 0 || num >= MyPageValue)
        {
            return;
        }

        MyPageSprite[num].spriteName = ON_PAGE_SPRITE;


        // Arrows are driven only when a node list is linked and it does not use wrap content.
        if (MyNodeListBase != null && !MyNodeListBase.isUIWrapContent)
        {
            _ArrowL(num);
            _ArrowR(num);
        }
    }

	//--------------------------------------------------------------------
	/// <summary>
	/// 左矢印
	/// </summary>
	//--------------------------------------------------------------------
    private void _ArrowL(int num)
    {
		if (MyArrowLAnimator != null)
        {
            // Both triggers are cleared first so one left pending by an earlier call can't fire
            // after the new state is set.
            MyArrowLAnimator.ResetTrigger("ON");
            MyArrowLAnimator.ResetTrigger("OFF");
        }

        // Page 0 greys the left arrow and disables its collider so it stops receiving input; any
        // other page restores white and enables it.
        if (num == 0)
        {
            if (MyArrowLAnimator != null)
            {
                MyArrowLAnimator.SetTrigger("OFF");
            }

            if (MyArrowLSprite != null)
            {
                MyArrowLSprite.color = Color.gray;
            }

            if (MyArrowLBoxCollider != null)
            {
                MyArrowLBoxCollider.enabled = false;
            }
        }
        else
        {
            if (MyArrowLAnimator != null)
            {
                MyArrowLAnimator.SetTrigger("ON");
            }

            if (MyArrowLSprite != null)
            {
                MyArrowLSprite.color = Color.white;
            }

            if (MyArrowLBoxCollider != null)
            {
                MyArrowLBoxCollider.enabled = true;
            }
        }
    }

	//--------------------------------------------------------------------
	/// <summary>
	/// 右矢印
	/// </summary>
	/// <param name="num"></param>
	//--------------------------------------------------------------------
    private void _ArrowR(int num)
    {
        if (MyArrowRAnimator != null)
        {
            MyArrowRAnimator.ResetTrigger("ON");
            MyArrowRAnimator.ResetTrigger("OFF");
        }

        // The last page, MyPageValue - 1, greys the right arrow; with a single page both arrows
        // end up disabled.
        if (num == MyPageValue - 1)
        {
            if (MyArrowRAnimator != null)
            {
                MyArrowRAnimator.SetTrigger("OFF");
            }

            if (MyArrowRSprite != null)
            {
                MyArrowRSprite.color = Color.gray;
            }

            if (MyArrowRBoxCollider != null)
            {
                MyArrowRBoxCollider.enabled = false;
            }
        }
        else
        {
            if (MyArrowRAnimator != null)
            {
                MyArrowRAnimator.SetTrigger("ON");
            }
            if (MyArrowRSprite != null)
            {
                MyArrowRSprite.color = Color.white;
            }

            if (MyArrowRBoxCollider != null)
            {
                MyArrowRBoxCollider.enabled = true;
            }
        }
    }
	
	//--------------------------------------------------------------------
	/// <summary>
	/// 削除.
	/// </summary>
	//--------------------------------------------------------------------
    private void _Destroy()
    {
        if (MyPageSprite != null)
        {
            for (int i = 0; i < MyPageSprite.Length; ++i)
            {
                // Destroys each clone and clears its slot; the template is never in this array.
                Destroy(MyPageSprite[i].gameObject);
                MyPageSprite[i] = null;
            }
        }
        MyPageSprite = null;
    }
	
	#endregion
			
	#region Unity関数
	
	//--------------------------------------------------------------------
	/// <summary>
	/// 削除時処理.
	/// </summary>
	//--------------------------------------------------------------------
    void OnDestroy()
    {
        // The dot clones are removed along with this manager.
        _Destroy();

        MyPageObject = null;
    }
	
	#endregion
			
}  // PageManager Class

/*
 * Draws a non-negative integer as a row of UISprite children taken from one atlas, with an
 * optional comma sprite between each group of three digits. Every property setter stores only a
 * changed value and then calls SetSprite. SetSprite rebuilds the sprite list from the children,
 * creates any missing ones, lays the digits out right to left from the local origin, and then
 * shifts them according to the pivot. When the object is inactive, the rebuild is deferred to
 * Update.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AtlasNumber :MonoBehaviour
{
	// ------------------------------------------------------
	// define

	public enum Pivot {
		Left,
		Right,
		Center
	}
		
	// ------------------------------------------------------
	// variable

	[SerializeField]
	private int m_ValueImpl;
	
	public UIAtlas m_Atlas;

	[SerializeField]
	private int m_DepthImpl = 2;

	[SerializeField]
	private bool m_UseCommaImpl;

	[SerializeField]
	private Pivot m_PivotImpl = Pivot.Right;

	[SerializeField]
	private int m_SpacingTuneImpl;

	[SerializeField]
	private string m_SpriteNameImpl;

	[SerializeField]
	private string m_SpriteNameCommaImpl;

	/// <summary>
	/// Set when SetSprite was called while the object was inactive, so that Update performs the
	/// rebuild later.
	/// </summary>
	private bool m_ActiveUpdate;
	private List<UISprite> m_SpriteList = new List<UISprite>();

	// ------------------------------------------------------
	// getter / setter

	public int m_Value
	{
		// Negative values are clamped to zero, so -5 displays 0; an unchanged value skips the
		// rebuild.
		set {
			// valueの補正
			if( value < 0 ) {
				value = 0;
			}

			// 前回と値が同じだったら何もしない
			if( m_ValueImpl == value ) {
				return;
			}

			// 値をセット
			m_ValueImpl = value;

			// 現在の数値をセットする
			SetSprite();
		}
		get {
			return m_ValueImpl;
		}
	}

	public int m_Depth
	{
		set {
			// 前回と値が同じだったら何もしない
			if( m_DepthImpl == value ) {
				return;
			}

			// 値をセット
			m_DepthImpl = value;

			// 現在の数値をセットする
			SetSprite();
		}
		get {
			return m_DepthImpl;
		}
	}

	public bool m_UseComma
	{
		set {
			// 前回と値が同じだったら何もしない
			if( m_UseCommaImpl == value ) {
				return;
			}

			// 値をセット
			m_UseCommaImpl = value;
			
			// 現在の数値をセットする
			SetSprite();
		}
		get {
			return m_UseCommaImpl;
		}
	}

	public Pivot m_Pivot
	{
		set {
			// 前回と値が同じだったら何もしない
			if( m_PivotImpl == value ) {
				return;
			}
			
			// 値をセット
			m_PivotImpl = value;
			
			// 現在の数値をセットする
			SetSprite();
		}
		get {
			return m_PivotImpl;
		}
	}

	public int m_SpacingTune
	{
		set {
			// 前回と値が同じだったら何もしない
			if( m_SpacingTuneImpl == value ) {
				return;
			}
			
			// 値をセット
			m_SpacingTuneImpl = value;
			
			// 現在の数値をセットする
			SetSprite();
		}
		get {
			return m_SpacingTuneImpl;
		}
	}

	public string m_SpriteName
	{
		set {
			// 前回と値が同じだったら何もしない
			if( m_SpriteNameImpl == value ) {
				return;
			}
			
			// 値をセット
			m_SpriteNameImpl = value;
			
			// 現在の数値をセットする
			SetSprite();
		}
		get {
			return m_SpriteNameImpl;
		}
	}

	public string m_SpriteNameComma
	{
		set {
			// 前回と値が同じだったら何もしない
			if( m_SpriteNameCommaImpl == value ) {
				return;
			}
			
			// 値をセット
			m_SpriteNameCommaImpl = value;
			
			// 現在の数値をセットする
			SetSprite();
		}
		get {
			return m_SpriteNameCommaImpl;
		}
	}

	/// <summary>
	/// Sums width plus spacing for each sprite showing the current value, then scales by the local
	/// x scale; indices beyond the sprite list are skipped.
	/// </summary>
	public int Width {
		get {
			int val = 0;

			// スプライトに積まれている数値の情報をセットです。
			int use_column = m_Value.ToString().Length;
			if(m_UseComma) {
				// Counts columns the same way as GetUseColumnNum.
				int comma = use_column / 3;
				if(comma != 0 && comma * 3 == use_column) {
					comma -= 1;
				}

				use_column += comma;
			}

			for(int i = 0; i < use_column; i++) {
				if(i < m_SpriteList.Count) {
					val += m_SpriteList[i].width;
					val += m_SpacingTune;
				}
			}

			return (int)((float)val * gameObject.transform.localScale.x);
		}
	}

	private void Awake()
	{
		// スプライトのリストを生成
		BuildingSpriteList();
	}

	// ------------------------------------------------------
	// method

	private void BuildingSpriteList()
	{
		// リストのクリア
		m_SpriteList.Clear();

		// スプライトを取得、リストに追加
		UISprite[] temp = transform.GetComponentsInChildren<UISprite>();
		// Rebuilt from the children on every SetSprite, so changes made to the hierarchy are
		// picked up.
		m_SpriteList.AddRange(temp);
	}

	private int GetUseColumnNum()
	{
		int use_column = m_Value.ToString().Length;
		if(m_UseComma) {
			// One comma per full group of three digits, minus one when the digit count is an exact
			// multiple of three: 123456 gets 1 comma (7 columns), and 1234567 gets 2 (9 columns).
			int comma = use_column / 3;
			if(comma != 0 && comma * 3 == use_column) {
				comma -= 1;
			}

			use_column += comma;
		}

		return use_column;
	}

	private void AddSprite(int use_column)
	{
		// スプライトの数が桁数に無い場合に作成。
		if(transform.childCount < use_column) {
			
			// 足りない分生成する。
			int add_count = use_column - transform.childCount;
			
			// Only the missing children are created; surplus ones are kept, and SpriteLineUp
			// disables them.
			for(int i = 0; i < add_count; i++) {
				GameObject go = new GameObject();
				go.transform.parent = gameObject.transform;
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;
				
				UISprite sprite = go.AddComponent<UISprite>();
				
				m_SpriteList.Add(sprite);
			}
		}
	}

	/// <summary>
	/// Sprites sit leftward of x=0 with right pivots, so Right needs no shift. total_width includes
	/// one trailing spacing, which Center and Left subtract. Example: total 100 and spacing 4 move
	/// each sprite by 48 for Center and by 96 for Left.
	/// </summary>
	private void AdjustmentPivot(float total_width) {
		for(int i = 0; i < transform.childCount; i++) {
			if(m_Pivot == Pivot.Center) {
				Vector3 pos = m_SpriteList[i].transform.localPosition;
				Vector3 center = new Vector3(pos.x + total_width / 2.0f - m_SpacingTune / 2, 
				                             m_SpriteList[i].transform.localPosition.y,
				                             m_SpriteList[i].transform.localPosition.z);

				m_SpriteList[i].transform.localPosition = center;
			}
			else if(m_Pivot == Pivot.Left) {
				Vector3 pos = m_SpriteList[i].transform.localPosition;
				Vector3 center = new Vector3(pos.x + total_width - m_SpacingTune, 
				                             m_SpriteList[i].transform.localPosition.y,
				                             m_SpriteList[i].transform.localPosition.z);
				
				m_SpriteList[i].transform.localPosition = center;
			}
			else if(m_Pivot == Pivot.Right) {
				// なにもしない。
			}
		}
	}

	private void SpriteLineUp(int use_column) {
		float dec = 0.0f;
		// Digits are taken from the least significant end, so index 0 is the rightmost sprite.
		int spriteName = m_Value;
		for(int i = 0; i < m_SpriteList.Count; i++) {
			// Positions 3, 7, 11 and so on hold commas; for example, 1234 becomes 4, 3, 2, comma,
			// 1 reading from right to left.
			if(i < use_column) {
				// あっていれば数字を入れるUISprite
				m_SpriteList[i].atlas = m_Atlas;

				// コンマであった場合
				if(m_UseComma && i != 0 && (i + 1) % 4 == 0) {
					// コンマをセットする
					m_SpriteList[i].spriteName = m_SpriteNameComma;
				}
				else {
					int index = spriteName % 10;
					// The sprite name is the base name followed by the single digit.
					m_SpriteList[i].spriteName = m_SpriteName + index;
					
					spriteName /= 10;
				}

				m_SpriteList[i].gameObject.name = "Column" + i;
				m_SpriteList[i].enabled = true;

				// Sizes the sprite from its atlas image before its width is added to the offset
				// for the next column.
				m_SpriteList[i].MakePixelPerfect();
				m_SpriteList[i].pivot = UIWidget.Pivot.Right;
				
				m_SpriteList[i].transform.localPosition = new Vector3(-dec, 0.0f, 0.0f);

				// Depth rises by one per column, starting at m_Depth.
				m_SpriteList[i].depth = m_Depth + i;

				dec += m_SpriteList[i].width + m_SpacingTune;
			}
			else {
				// 必要ない分はオフ
				m_SpriteList[i].enabled = false;
			}
		}

		AdjustmentPivot(dec);
	}

	public void SetSprite()
	{
		// The rebuild is deferred while the object is inactive; Update performs it once the object
		// runs again.
		if(!gameObject.activeInHierarchy) {
			m_ActiveUpdate = true;
			return;
		}
		else {
			m_ActiveUpdate = false;
		}

		// スプライトのリストを生成
		BuildingSpriteList();

		// スプライトに積まれている数値の情報をセットです。
		int use_column = GetUseColumnNum();

		// 足りない分だけスプライトを生成する。
		AddSprite(use_column);

		// スプライトを積む
		SpriteLineUp(use_column);
	}

	// ------------------------------------------------------
	// callback
	
	// 遅延アップデート（オブジェクトのアクティブ状態で制御）
	private void Update()
	{
		if(m_ActiveUpdate) {
			SetSprite();
		}
	}

	private void OnDestroy() {
		m_Atlas = null;
	}

	// ******************************************************
}

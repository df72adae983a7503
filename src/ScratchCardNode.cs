/*
 * Draws one cell of the scratch card as a sheet sprite and an item sprite on a shared atlas.
 * SetItem shows either the empty frame (id -1) or the filled frame plus an item sprite named from
 * the id, and sets the depths of both sprites. StartCloseAnim runs a three-step flip through
 * iTween, with each step naming the next through the oncomplete message sent to TweenAnimation.
 * IsEndAnim reports whether the sheet's tween has finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScratchCardNode : MonoBehaviour
{
	public const string PrefabPath = "Prefabs/MyPage/Loto/ScratchCardNode";

	[SerializeField] private Transform m_ScalePivot;

	private long m_ItemId;

	private Dictionary<string, UISprite> m_Sprites;

	public void SetItem(UIAtlas atlas, int item_id, float scale, int min_depth = 5)
	{
		// The int is widened to long, and min_depth defaults to 5.
		SetItem(atlas, (long) item_id, scale, min_depth);
	}

	public void SetItem(UIAtlas atlas, long item_id, float scale, int min_depth)
	{
		//アイテムの大きさを調整する（見やすいように・・・）
		m_ScalePivot.localScale = Vector3.one * scale;

		m_ItemId = item_id;

		m_Sprites["SheetImage"].atlas = atlas;
		m_Sprites["ItemImage"].atlas = atlas;

		m_Sprites["SheetImage"].depth = min_depth;
		// The item sprite is drawn one depth above its sheet.
		m_Sprites["ItemImage"].depth = min_depth + 1;

		// The rotation is cleared in case an interrupted flip left one behind.
		m_Sprites["SheetImage"].transform.localEulerAngles = Vector3.zero;

		//-1だった場合はアイテムがないので
		if (item_id == -1)
		{
			m_Sprites["SheetImage"].spriteName = "tx_g_scratch_frm1";
			m_Sprites["ItemImage"].enabled = false;
			m_Sprites["ItemImage"].spriteName = string.Empty;
			return;
		}

		//アイテムのサムネイルとスプライト名は一対一なので連番になっている
		m_Sprites["SheetImage"].spriteName = "tx_g_scratch_frm0";
		m_Sprites["ItemImage"].enabled = true;
		// For example, an item_id of 0 gives the sprite name "tx_g_scratch_item1" and an item_id
		// of 4 gives "tx_g_scratch_item5".
		m_Sprites["ItemImage"].spriteName = "tx_g_scratch_item" + (item_id + 1).ToString();
	}

	public void StartCloseAnim()
	{
		TweenAnimation("closeAnim1");
	}

	public bool IsEndAnim()
	{
		iTween tween = m_Sprites["SheetImage"].GetComponent<iTween>();
		if (tween == null || !tween.enabled)
		{
			return true;
		}
		return false;
	}

	private void TweenAnimation(string param)
	{
		switch (param)
		{
			case "closeAnim1":
				{
					Hashtable hash = new Hashtable();
					hash.Add("y", 90.0f);
					hash.Add("time", 1.0f);
					hash.Add("easetype", "easeInQuart");
					hash.Add("oncompletetarget", gameObject);
					// iTween sends the message "TweenAnimation" to this gameObject with the
					// oncompleteparams string, so that string must match a case below.
					hash.Add("oncomplete", "TweenAnimation");
					hash.Add("oncompleteparams", "closeAnim2");
					iTween.RotateTo(m_Sprites["SheetImage"].gameObject, hash);
					break;
				}
			case "closeAnim2":
				{
					m_Sprites["ItemImage"].enabled = false;
					m_Sprites["ItemImage"].spriteName = string.Empty;

					m_Sprites["SheetImage"].spriteName = "tx_g_scratch_frm1";
					// The sheet jumps to -90 degrees so that the second half of the flip turns
					// from edge-on back to face-on while showing the empty frame.
					m_Sprites["SheetImage"].transform.localEulerAngles = new Vector3(0.0f, -90.0f, 0.0f);

					Hashtable hash = new Hashtable();
					hash.Add("y", 0.0f);
					hash.Add("time", 1.0f);
					hash.Add("easetype", "easeOutQuart");
					hash.Add("oncompletetarget", gameObject);
					hash.Add("oncomplete", "TweenAnimation");
					hash.Add("oncompleteparams", "closeAnim3");
					iTween.RotateTo(m_Sprites["SheetImage"].gameObject, hash);
					break;
				}
			case "closeAnim3":
				{
					// The final step sets the rotation to exactly zero.
					m_Sprites["SheetImage"].transform.localEulerAngles = Vector3.zero;
					break;
				}
		}
	}

	private void Awake()
	{
		//子要素にひっついてるコンポーネントを一気に取得
		m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject);
		// m_Sprites must be filled before this call, because SetItem indexes it. The atlas is null
		// at this point.
		SetItem(null, -1, 1.0f);
	}
}

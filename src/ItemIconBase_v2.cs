/*
 * Wraps one item icon prefab copy and forwards each Set overload to it after replacing any
 * previous copy. A hidden placeholder widget stores the depth. The copy is created with that
 * depth, and hasDepth writes to the copy when one exists or to the placeholder otherwise.
 */
using UnityEngine;

public class ItemIconBase_v2 : MonoBehaviour {
	
	/** インスタンスタイプ指定用MyItemIcon Prefabinstance */
	[SerializeField]
	private GameObject MyItemIconPrefabObject;
	[SerializeField]
	private GameObject MyHideObject;
	
	private ItemIconPrefab_v2 MyItemIconPrefab;

	public int hasDepth
	{
		set
		{
			// A depth set before the first Set is kept on the placeholder and picked up by
			// _InstantiateItem, so the value survives either order of the two calls.
			if(MyItemIconPrefab != null)
			{
				MyItemIconPrefab.hasDepth = value;
			}
			else
			{
				MyHideObject.GetComponent<UIWidget>().depth = value;
			}
		}
	}

	public void Set()
	{
		_InstantiateItem();
		MyItemIconPrefab.Set();
	}
	public void Set(int contents_type, int item_id, int amount)
	{
		_InstantiateItem();
		MyItemIconPrefab.Set(contents_type, item_id, amount);
	}
    public void Set(int id)
    {
        _InstantiateItem();
        MyItemIconPrefab.Set(id);
    }
	public void Set(LitJson.CalreTo.LoginStampContainer container)
	{
		_InstantiateItem();
		MyItemIconPrefab.Set(container);
	}
	public void Set(LitJson.CalreTo.PresentContainer container)
	{
		_InstantiateItem();
		MyItemIconPrefab.Set(container);
	}
	public void Set(LitJson.CalreTo.UserTrophyContainer container)
	{
		_InstantiateItem();
		MyItemIconPrefab.Set(container);
	}

	public void Set(LitJson.CalreTo.UserItemContainer container)
	{
		_InstantiateItem();
		MyItemIconPrefab.Set(container);
	}

	public void Set(LitJson.CalreTo.UserBadgeContainer container )
	{
		_InstantiateItem ();
		MyItemIconPrefab.Set (container);
	}
	private void _InstantiateItem()
	{
		_Destroy();
		GameObject instance = Instantiate(MyItemIconPrefabObject) as GameObject;
		instance.transform.parent = gameObject.transform;
		instance.transform.localPosition = Vector3.zero;
		instance.transform.localScale = Vector3.one;
		MyItemIconPrefab = instance.GetComponent<ItemIconPrefab_v2>();
		MyItemIconPrefab.hasDepth = MyHideObject.GetComponent<UIWidget>().depth;
		instance = null;
    }
	private void _Destroy()
	{
		if (MyItemIconPrefab != null)
		{
			Destroy(MyItemIconPrefab.gameObject);
			MyItemIconPrefab = null;
		}
	}

	void Awake()
	{
		MyHideObject.SetActive (false);
	}
	
	/**
	 * Clean up
	 * */
	void OnDestroy()
	{
		// Dropping the prefab reference and destroying the copy ties the copy's lifetime to this
		// wrapper.
		MyItemIconPrefabObject = null;
		_Destroy();
	}
}

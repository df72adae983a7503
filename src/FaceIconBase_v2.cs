/*
 * Holds one face icon built from a prefab and forwards each Set overload to it. Each forwarding
 * Set first destroys the previous icon, then instantiates a fresh copy under this object, and only
 * then passes the data on, so settings made on the old copy are lost. A hidden placeholder object
 * supplies the depth the copy starts at. The flag chosen through isActive decides whether the copy
 * starts enabled.
 */
using UnityEngine;

public class FaceIconBase_v2 : MonoBehaviour {
	
	/** インスタンスタイプ指定用MyFaceIcon Prefabinstance */
	[SerializeField]
	private GameObject MyFaceIconPrefabObject;
	[SerializeField]
	private GameObject MyHideObject;
	private FaceIconPrefab_v2 MyFaceIconPrefab;

	private bool MyActiveFlg = true;

	public void Set()
	{
		_InstantiateFace();
		MyFaceIconPrefab.Set();
	}
	public void Set(int card, int element, int army)
	{
		_InstantiateFace();
		MyFaceIconPrefab.Set(card, element, army);
	}
	public void Set(LitJson.CalreTo.LoginStampContainer container)
	{
		_InstantiateFace();
		MyFaceIconPrefab.Set(container);
	}
	public void Set(LitJson.CalreTo.PresentContainer container)
	{
		_InstantiateFace();
		MyFaceIconPrefab.Set(container);
	}
	public void Set(LitJson.CalreTo.UserTrophyContainer container)
	{
	}
	public void Set(LitJson.CalreTo.ClanContainer container)
	{
		_InstantiateFace();
		MyFaceIconPrefab.Set(container);
	}
	public void Set(LitJson.CalreTo.ClanMemberContainer container)
	{
		_InstantiateFace();
		MyFaceIconPrefab.Set(container);
	}
	public void Set(LitJson.CalreTo.MessageContainer container)
	{
		_InstantiateFace();
		MyFaceIconPrefab.Set(container);
	}
	public void Set(LitJson.CalreTo.SupportUserListContainer container)
	{
		_InstantiateFace();
		MyFaceIconPrefab.Set(container);
	}
	public void Set(LitJson.CalreTo.UserDetailCardContainer container)
	{
		_InstantiateFace();
		MyFaceIconPrefab.Set(container);
	}

	public void Set(LitJson.CalreTo.UserListContainer container) {
		_InstantiateFace ();
		MyFaceIconPrefab.Set (container);
	}
	public void Set( LitJson.CalreTo.MasterCardContainer container ) {
		_InstantiateFace ();
		MyFaceIconPrefab.Set (container);
	}
	public void Set(LitJson.CalreTo.RaidBossContainer container)
	{
		_InstantiateFace ();
		MyFaceIconPrefab.Set (container);
	}

	/// <summary>
	/// Order matters here. The old copy goes first, then the new one is parented at zero offset and
	/// unit scale, given the placeholder widget's depth and set active or inactive from
	/// MyActiveFlg.
	/// </summary>
	private void _InstantiateFace()
	{
		_Destroy();
		GameObject instance = Instantiate(MyFaceIconPrefabObject) as GameObject;
		instance.transform.parent = gameObject.transform;
		instance.transform.localPosition = Vector3.zero;
		instance.transform.localScale = Vector3.one;
		MyFaceIconPrefab = instance.GetComponent<FaceIconPrefab_v2>();
		MyFaceIconPrefab.hasDepth = MyHideObject.GetComponent<UIWidget>().depth;
		MyFaceIconPrefab.gameObject.SetActive(MyActiveFlg);

	}
	private void _Destroy()
	{
		if (MyFaceIconPrefab != null)
		{
			Destroy(MyFaceIconPrefab.gameObject);
			MyFaceIconPrefab = null;
		}
	}

	/// <summary>
	/// The placeholder is hidden on wake, and only its widget depth is read later.
	/// </summary>
	void Awake()
	{
		MyHideObject.SetActive (false);
	}

	/**
	 * Clean up
	 * */
	void OnDestroy()
	{
		MyFaceIconPrefabObject = null;
		_Destroy();
	}

	/// <summary>
	/// Takes effect only on the next Set, because the flag is read when a copy is instantiated, and
	/// the current copy keeps its state.
	/// </summary>
	public bool isActive
	{
		set
		{
			MyActiveFlg = value;
		}
	}

	//タップできなくするフラグをセットする(key_receiver)
	public GameObject hasReceiver
	{
		set
		{
			// Applies to the current copy only and does nothing when no copy exists. A later Set
			// makes a new copy without it, so set this after Set.
			if(MyFaceIconPrefab != null)
				MyFaceIconPrefab.hasReceiver = value;
		}
	}
}

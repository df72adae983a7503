/*
 * Shows an item sprite from one of three atlases. For counts of 1 or more it also shows a number
 * with an x mark placed to its left.
 */
using UnityEngine;

public class ItemIconPrefab : MonoBehaviour 
{
	//　アイテムアイコンSprite
	[SerializeField]
	private UISprite MyItemSprite;
	//　アイテムのNumber
	[SerializeField]
	private AtlasNumber MyAtlasNumber;
	//　アイテムのxCount
	[SerializeField]
	private GameObject MyXObject;
	[SerializeField]
	private UIAtlas MyTopMenuAtlas;
	[SerializeField]
	private UIAtlas MyItemAtlas;
	[SerializeField]
	private UIAtlas MyCommonAtlas;
	public enum ATLAS_TYPE
	{
		TOP,
		ITEM,
		COMMON
	};

	void Awake()
	{
		// Everything starts hidden, and a count below 1 in Set never turns the number or x mark
		// on.
		MyItemSprite.enabled = false;
		MyAtlasNumber.enabled = false;
		MyXObject.SetActive(false);
	}

	public void Set( ATLAS_TYPE type, string name, int num )
    {
        MyItemSprite.enabled = true;

		switch(type)
		{
		case ATLAS_TYPE.TOP:
			MyItemSprite.atlas = MyTopMenuAtlas;
			break;
		case ATLAS_TYPE.ITEM:
			MyItemSprite.atlas = MyItemAtlas;
			break;
		case ATLAS_TYPE.COMMON:
			MyItemSprite.atlas = MyCommonAtlas;
			break;
		}
		MyItemSprite.spriteName = name;

        if (num >= 1)
        {
            MyAtlasNumber.enabled = true;
            MyAtlasNumber.m_Value = num;
			// Long counts shrink: 7 or more digits scale to 0.8, exactly 6 digits to 0.9, and
			// fewer digits stay at full size.
			if(num.ToString("D").Length >= 7)
			{
				MyAtlasNumber.gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 1);
			}
			else if(num.ToString("D").Length >= 6)
			{
				MyAtlasNumber.gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 1);
			}
			else
			{
				MyAtlasNumber.gameObject.transform.localScale = new Vector3(1, 1, 1);
			}
			MyXObject.SetActive(true);
			float numLength = num.ToString("D").Length;

			// The x mark sits left of the number by 16 units per digit, plus half its own width,
			// plus the spacing tune. For 1234 that is 64 plus those two terms.
			MyXObject.transform.localPosition =  new Vector3 (MyAtlasNumber.gameObject.transform.localPosition.x - numLength*16-MyXObject.GetComponent<UISprite>().width/2 -MyAtlasNumber.m_SpacingTune,
				MyXObject.transform.localPosition.y, MyXObject.transform.localPosition.z);

		}

    }
}

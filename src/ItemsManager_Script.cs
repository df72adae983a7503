/*
 * Loads the treasure prefabs and plays the animation of a collected treasure icon flying into the
 * upper menu. Start loads each prefab from Resources and records the local position a fresh copy
 * of it gets, so Start must run before AddItems. AddItems spawns a copy at a given point under the
 * main panel and starts MoveIconItems. That coroutine wobbles and bobs the icon for one second,
 * then moves it under the upper menu panel and flies it to the recorded position while pulsing its
 * scale. iTween then calls RemoveItems to destroy the icon.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemsManager_Script : MonoBehaviour 
{
	GameObject[] Items;
   	/// <summary>
   	/// Local position each prefab takes when instantiated, later used as the fly-to target under
   	/// panelMenuUp.
   	/// </summary>
   	Vector3[] posVtv3;
	Transform panelMenuUp;
	Transform panelMain;
	/// <summary>
	/// Prefab count; Start loads Treasure1 to Treasure3, so valid IDs are 0 to 2.
	/// </summary>
	int currentNumber = 3;
	
	void Start ()
    {
		Items = new GameObject[currentNumber];
		posVtv3 = new Vector3[currentNumber];
		panelMenuUp = GameObject.Find("PanelMenuUp").transform;
		panelMain = GameObject.FindWithTag("PanelMain").transform;
		
		for (int i = 0; i < currentNumber; i++)
		{
			Items[i] = Resources.Load("Prefabs/Battle/Treasure" + (i+1)) as GameObject;
			// A throwaway copy is made only to read its default localPosition, then destroyed.
			GameObject itemTemp = Instantiate(Items[i]) as GameObject;
			posVtv3[i] = itemTemp.transform.localPosition;
			Destroy(itemTemp);
		}
	}
	
	 /// <summary>
	 /// ID indexes both Items and posVtv3; vtv3 is the start point in panelMain's local space.
	 /// </summary>
	 public void AddItems(int ID, Vector3 vtv3)
    {
		
		GameObject goShowItems = Instantiate(Items[ID]) as GameObject;
		// Setting transform.parent keeps the world scale, which changes localScale, so the prefab
		// scale is read here and restored after reparenting.
		Vector3 scaBase = goShowItems.transform.localScale;
		goShowItems.transform.parent = panelMain;
		vtv3.z = 0;
		goShowItems.transform.localPosition = vtv3;
		goShowItems.transform.localScale = scaBase;
		StartCoroutine(MoveIconItems(ID, posVtv3[ID], goShowItems, scaBase));
	}
	
	
    IEnumerator MoveIconItems(int ID, Vector3 vtv3, GameObject itemsNow, Vector3 scaBase)
    {
        // All animation is skipped if the object already carries an iTween component.
        if (itemsNow.GetComponent<iTween>()==null)
        {
            // Starting at -25 and ping-ponging to 25 swings the icon between -25 and 25 degrees,
            // one leg every 0.4 seconds.
            itemsNow.transform.localRotation = Quaternion.Euler(0,0,-25);
            Hashtable htItemsNowRotate = new Hashtable();

            htItemsNowRotate.Add("z",25F );
            htItemsNowRotate.Add("time", 0.4F);
            htItemsNowRotate.Add("easetype", iTween.EaseType.easeInOutCirc);
            htItemsNowRotate.Add("looptype", iTween.LoopType.pingPong);
            iTween.RotateTo(itemsNow, htItemsNowRotate);

            Hashtable htItemsNowY = new Hashtable();
            htItemsNowY.Add("y", itemsNow.transform.localPosition.y+5);
            htItemsNowY.Add("time", 0.2F);
            htItemsNowY.Add("islocal", true);
            htItemsNowY.Add("easetype", iTween.EaseType.easeInOutCirc);
            htItemsNowY.Add("looptype", iTween.LoopType.pingPong);
            // MoveFrom starts the icon 5 units higher and drops it back, looping, which makes it
            // bob.
            iTween.MoveFrom(itemsNow , htItemsNowY);

            yield return new WaitForSeconds(1F);
            // After one second all tweens on the icon are stopped; it is then turned upright over
            // 0.2 seconds.
            iTween.Stop(itemsNow);

            Hashtable htItemsNowRotateEnd = new Hashtable();
            htItemsNowRotateEnd.Add("z",0 );
            htItemsNowRotateEnd.Add("time",0.2F );
            htItemsNowRotateEnd.Add("easetype", iTween.EaseType.easeInOutCirc);
            iTween.RotateTo(itemsNow, htItemsNowRotateEnd);
            yield return new WaitForSeconds(0.2F);
			UISprite uiSprite = itemsNow.GetComponent<UISprite>();
			uiSprite.enabled = false;
			uiSprite.enabled = true;

            // Reparented under the upper menu so the move below targets posVtv3[ID] in that
            // panel's space.
            itemsNow.transform.parent = panelMenuUp;
            itemsNow.transform.localScale = scaBase;
            itemsNow.transform.localPosition = new Vector3(itemsNow.transform.localPosition.x,
                                                           itemsNow.transform.localPosition.y, 0);
            Hashtable htItemsNow = new Hashtable();
            htItemsNow.Add("y", vtv3.y);
            htItemsNow.Add("x", vtv3.x);
            htItemsNow.Add("time", 1f);
            htItemsNow.Add("islocal", true);
            htItemsNow.Add("easetype", iTween.EaseType.easeOutQuad);
			Vector3 temp = itemsNow.transform.localScale;
			float scaleX = temp.x;
			float scaleY = itemsNow.transform.localScale.y;
            iTween.MoveTo(itemsNow, htItemsNow);
			ArrayList arrParam = new ArrayList();
			arrParam.Add(ID);
			arrParam.Add(itemsNow);
			// Starts after 0.8 seconds, so the icon grows for 0 to 0.5 s, shrinks back from 0.8 to
			// 1.3 s, then RemoveItems runs; RemoveItems reads only the object at index 1.
			iTween.ScaleTo(itemsNow,iTween.Hash("x", scaleX, "y", scaleY,
                                                 "delay", 0.8f,
                                                 "time",0.5f,
                                                 "easetype",iTween.EaseType.easeOutBack,
                                                 "onComplete","RemoveItems",
                                                 "onCompleteTarget",gameObject,"onCompleteParams",arrParam));
			iTween.ScaleTo(itemsNow,iTween.Hash("y", scaleY*2, "x", scaleY*2,
                                                 "time",0.5f,
                                                 "easetype",iTween.EaseType.easeInQuad));

       }
       yield return new WaitForSeconds(0f);
    }
	
	/// <summary>
	/// iTween calls this by name on this object when the final scale tween completes.
	/// </summary>
	void RemoveItems(ArrayList arrParam)
    {	Destroy((GameObject)arrParam[1]);
	}
}

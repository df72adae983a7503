/*
 * Fills an item detail window from a texture and two name strings, and each time the object is
 * enabled pops the window open.
 */
using UnityEngine;
using System.Collections;

public class EventItemDetail : MonoBehaviour {
    public UILabel		mNameLabel;
	public UILabel		mNameFLabel;
	public UITexture	mTexture;
	public GameObject	mWindow;
	private const float OpenTime  = 0.3f;
	
	public void SetParam( UITexture tex, string name, string name_f) {
		this.mNameLabel.text	= name;
		this.mNameFLabel.text	= name_f;
		// Copies only the source widget's texture, then resizes this widget to that texture's
		// native pixel size.
		this.mTexture.mainTexture	= tex.mainTexture;
		this.mTexture.MakePixelPerfect();
	}
	
	
	// 作成日変更 2014/03/03
	void OnEnable() {
		mWindow.transform.localScale = new Vector3( 0.2f, 0.2f, 0.2f );
		TweenAlpha.Begin( mWindow.gameObject, 0f, 0.1f );
		Hashtable hash = iTween.Hash("scale", Vector3.one, "time", OpenTime, "easetype", iTween.EaseType.easeInOutBack );
		iTween.ScaleTo( mWindow.gameObject, hash );
		TweenAlpha.Begin( mWindow.gameObject, OpenTime, 1f );
	}
}

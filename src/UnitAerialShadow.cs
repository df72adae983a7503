/*
 * Shows the shadow sprite only while the unit sprite's alpha is at least 0.1; Start sets the
 * initial state, and Update writes enabled only when the cached mVisible flag differs.
 */
using UnityEngine;

//! UnitAerialShadowクラス
/*! Unit影クラス
 *  表示/非表示状態によって
 *  Unitの影の表示/非表示を制御する
 */
public class UnitAerialShadow : MonoBehaviour {

    //! Unitの影の表示/非表示フラグ
    private bool mVisible;

    //! Unitのスプライトレンダラ
    public SpriteRenderer mUnitSpRenderer;

    //! Unitの影のスプライトレンダラ
    public SpriteRenderer mShadowSpRenderer;

	// Use this for initialization
	void Start () {
        if (mUnitSpRenderer.color.a < 0.1f)
        {
            mVisible = false;
            mShadowSpRenderer.enabled = false;
        }
        else
        {
            mVisible = true;
            mShadowSpRenderer.enabled = true;
        }
	}
	
	// Update is called once per frame
	void Update () {

        // Alpha exactly 0.1 counts as visible.
        if (mUnitSpRenderer.color.a < 0.1f)
        {
            if (mVisible)
            {
                mVisible = false;
                mShadowSpRenderer.enabled = false;
            }
        }
        else
        {
            if (!mVisible)
            {
                mVisible = true;
                mShadowSpRenderer.enabled = true;
            }
        }
	}
}

/*
 * Popup that shows one card's level and stats before and after levelling, with a slide-in
 * entrance. SetParam fills the image and labels, and OnEnable replays the entrance each time the
 * object is enabled, so UnitLevelUp calls SetParam before activating it.
 */
using System.Collections;
using UnityEngine;

public class UnitLevelUpDetail : MonoBehaviour
{
    public UI2DSprite mCutInImage;
    public UILabel mBaseLvLabel;
    public UILabel mBaseHpLabel;
    public UILabel mBaseAtkLabel;
    public UILabel mBaseDefLabel;
    public UILabel mNewLvLabel;
    public UILabel mNewHpLabel;
    public UILabel mNewAtkLabel;
    public UILabel mNewDefLabel;
    public GameObject mChr;
    public GameObject mWindow;

    private const float OpenTime = 0.3f;

    public void SetParam(Sprite chr_image, int nBaseLv, int nBaseHp, int nBaseAtk, int nBaseDef, int nNewLv, int nNewHp, int nNewAtk, int nNewDef)
    {
        this.mCutInImage.sprite2D = chr_image;
        this.mCutInImage.MakePixelPerfect();
        // The sprite is sized to its pixels first and then enlarged by 10 percent.
        this.mCutInImage.gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.0f);

        this.mBaseLvLabel.text = nBaseLv.ToString();
        this.mBaseHpLabel.text = nBaseHp.ToString();
        this.mBaseAtkLabel.text = nBaseAtk.ToString();
        this.mBaseDefLabel.text = nBaseDef.ToString();
        this.mNewLvLabel.text = nNewLv.ToString();
        this.mNewHpLabel.text = nNewHp.ToString();
        this.mNewAtkLabel.text = nNewAtk.ToString();
        this.mNewDefLabel.text = nNewDef.ToString();    
    }

    void OnEnable()
    {
        // The character starts far to the right and the window far to the left. Both slide to x
        // 232 and x 0 over OpenTime with an easing that overshoots.
        mChr.transform.localPosition = new Vector3(800, -37, 0);
        mWindow.transform.localPosition = new Vector3(-670, 0, 0);
       
        // Alpha is set to 0.1 at once, so the fade below rises from nearly transparent.
        TweenAlpha.Begin(this.gameObject, 0.0f, 0.1f);

        Hashtable ht_chr = iTween.Hash("x", 232.0f, "islocal", true, "time", OpenTime, "easetype", iTween.EaseType.easeInOutBack);
        iTween.MoveTo(mChr, ht_chr);
        Hashtable ht_w = iTween.Hash("x", 0.0f, "islocal", true, "time", OpenTime, "easetype", iTween.EaseType.easeInOutBack);
        iTween.MoveTo(mWindow, ht_w);

        TweenAlpha.Begin(this.gameObject, OpenTime, 1.0f);        
    }
}

/*
 * Skill icon with a charge gauge that follows a stored position. FirstInit resets and hides it,
 * SetPosition stores where it should sit, and FixedUpdate writes that position on every physics
 * step. SetInitSkillData picks the skill sprite and maximum, and SetSkillGaugeVal redraws the
 * gauge whenever the value changes.
 */
using UnityEngine;

public class UnitSkillIcon : MonoBehaviour
{
    public GameObject mSkillMaxObj;
    public GameObject mSkillGaugeObj;
    public SpriteRenderer mChrSpRenderer;   
    public SpriteRenderer mSpRenderer;

    public Sprite[] mSpriteImage;

    private Vector3 mPosition;
    private Vector3 mGaugeScale;

    private float mSkillRate;
    private float mSkillGaugeWid;

    private int mSkillMaxVal;
    private int mSkillNowVal;

    private const float BASE_MAX_GAUGE_WID = 0.75f;


    public void SetActive(bool set)
    {
        // Turning on from inactive places the icon at the stored position at once, instead of
        // waiting for the next FixedUpdate.
        if (set && !this.gameObject.activeSelf)
        {
            this.transform.localPosition = this.mPosition;
        }
        this.gameObject.SetActive(set);
    }

    public void FirstInit()
    {
        this.mPosition = new Vector3();
        this.mGaugeScale = new Vector3(1.0f, 1.0f, 1.0f);
        this.mSkillRate = 0.0f;
        this.mSkillGaugeWid = 0.0f;
        this.mSkillMaxVal = 0;
        this.mSkillNowVal = 0;
        this.gameObject.SetActive(false);
    }

    public void SetCharIcon(int nNo)
    {  
        // nNo must be 0 to 4; the number it picks is appended to the resource path.
        int[] CHAR_LIST_NO = 
	    {
            1, 5, 3, 2, 4
	    };
    
        Sprite sp = Resources.Load<Sprite>("OnRom/BattleData/Icon/Skill/Texture/chr_icon_chr00" + CHAR_LIST_NO[nNo]);
        this.mChrSpRenderer.sprite = sp;
    }

    public void SetCharIcon(string sName)
    {
        Sprite sp = Resources.Load<Sprite>(sName);
        this.mChrSpRenderer.sprite = sp;
    }

    public void SetInitSkillData(int skill_max, int nNo)
    {
        this.mSpRenderer.sprite = this.mSpriteImage[nNo];
        this.mSkillMaxVal = skill_max;
        // Zeroing both axes hides the gauge until the first value arrives.
        this.mGaugeScale.x = 0.0f;
        this.mGaugeScale.y = 0.0f;
        this.mSkillGaugeObj.transform.localScale = this.mGaugeScale;
        this.mSkillMaxObj.SetActive(false);
    }

    public void SetSkillGaugeVal(int nVal)
    {
        // Only a changed value redraws. SetInitSkillData does not reset mSkillNowVal, so a value
        // equal to the last one set is ignored.
        if (this.mSkillNowVal != nVal)
        {
            this.mSkillNowVal = nVal;

            if (this.mSkillNowVal == this.mSkillMaxVal)
            {
                this.mSkillRate = 1.0f;
                this.mSkillMaxObj.SetActive(true);
            }
            else
            {
                this.mSkillRate = (float)(this.mSkillNowVal) / (float)(this.mSkillMaxVal);
                this.mSkillMaxObj.SetActive(false);
            }
            // The gauge height follows the rate, while the width reaches full at 75 percent. For
            // example, 3 of 10 gives rate 0.3 and width 0.4, and 9 of 10 gives width 1.
            if (this.mSkillRate >= BASE_MAX_GAUGE_WID)
            {
                this.mSkillGaugeWid = 1.0f;
            }
            else
            {
                this.mSkillGaugeWid = this.mSkillRate / BASE_MAX_GAUGE_WID;
            }

            this.mGaugeScale.x = this.mSkillGaugeWid;
            this.mGaugeScale.y = this.mSkillRate;
            this.mSkillGaugeObj.transform.localScale = this.mGaugeScale;
        }
    }

    public void SetPosition(float pos_x, float pos_y)
    {
        this.mPosition.x = pos_x;
        this.mPosition.y = pos_y;
        // Depth is fixed at 20.
        this.mPosition.z = 20f;
    }

    private void FixedUpdate()
    {
        this.transform.localPosition = this.mPosition;
    }
}

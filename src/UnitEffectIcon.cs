/*
 * Shows a tinted status-effect marker. SetEffectIcon picks one of five colors by index.
 * SetPosition stores a position at a fixed depth, and FixedUpdate writes that position back to the
 * transform every step.
 */
using UnityEngine;


public class UnitEffectIcon : MonoBehaviour
{
    private const int COLOR_MAX = 5;

    private Color RED_COL = new Color(0.9f,0.4f,0.2f,0.5f);
    private Color BLUE_COL = new Color(0.3f,0.5f,0.9f,0.5f);
    private Color GREEN_COL = new Color(0.4f,0.9f,0.2f,0.5f);
    private Color YELLOW_COL = new Color(0.9f,0.9f,0.2f,0.5f);
    private Color PURPLE_COL = new Color(0.8f,0.4f,0.9f,0.5f);

    public SpriteRenderer mSpRenderer;		// 描画サポートのある場所を利用する

    private Vector3 mPosition;
	
	public void SetActive(bool set)
	{
		// Snapping only when going from hidden to shown keeps a reactivated icon from appearing
		// for a moment at its old place.
		if(set && !this.gameObject.activeSelf){
			transform.localPosition = mPosition;
		}
		
		gameObject.SetActive(set);
	}
	
	public void FirstInit()
	{
		mPosition = new Vector3();

		gameObject.SetActive(false);
    }

    // エフェクトの色を変更する
    public void SetEffectIcon(int nNo)
    {
        // nNo indexes five colors, so only 0 to 4 are valid.
        Color[] col = { RED_COL, BLUE_COL, GREEN_COL, YELLOW_COL, PURPLE_COL };
        mSpRenderer.color = col[nNo];
    }

    public void SetPosition(float pos_x, float pos_y)
	{
		mPosition.x = pos_x;
		mPosition.y = pos_y;
		mPosition.z = 965.0f;	//このオブジェクトは地形よりも上にあがってくる
								//上に出ているやつはdrawの並び順的にチラついている
								//なので.zを見てくれるmostupperでみるためには
								//一定以上の値にしていなければならないので
								//効果アイコンは一定以上の高さにすることで上にかぶることになる
	}
	
	/// <summary>
	/// Rewriting the position every fixed step pins the icon to the stored value, z included,
	/// whatever else has moved the transform.
	/// </summary>
	void FixedUpdate ()
	{
		transform.localPosition = mPosition;
	}
}

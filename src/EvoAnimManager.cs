/*
 * Plays an evolution animation. Set activates the object and puts the before and after sprites on
 * their renderers. It tints the particle start colour by element while keeping its alpha, and
 * points two cloned materials at the after sprite's texture. Awake clones those materials. Update
 * waits for a sound event from MecanimEvent and runs the voice callback once, and isEnd reports
 * whether the current layer-0 state has played through.
 */
using UnityEngine;
using System.Collections.Generic;
public class EvoAnimManager : MonoBehaviour {
	[SerializeField]
	private Animator m_Anim;					//アニメーター
	[SerializeField]
	private List<SpriteRenderer> m_BeforeCardImage;		//進化前カード
	[SerializeField]
	private List<SpriteRenderer> m_AfterCardImage;		//進化後カード
	[SerializeField]
	private ParticleSystem m_Light2;			//パーティクル
	[SerializeField]
	private Material m_Mtch1;					//マテリアル
	[SerializeField]
	private Material m_Mtch2;					//マテリアル
	[SerializeField]
	private SpriteRenderer m_Mat1;				//SpritRenderer
	[SerializeField]
	private SpriteRenderer m_Mat2;				//同上
	[SerializeField]
	private MecanimEvent m_MecanimEvent;		//MecanimEvent
	private System.Action m_Action;				//進化ボイス用アクション

	/// <summary>
	/// アニメーションの再生が終わったか判定
	/// </summary>
	public bool isEnd {
		get {
			// normalizedTime reaches 1.0 when one full pass of the current state on layer 0 ends.
			if (m_Anim.GetCurrentAnimatorStateInfo (0).normalizedTime < 1.0f) {
				return false;
			} 
		
			return true;
		}

	}

	//アニメーション開始前に必ず必要な処理
	/// <summary>
	/// アニメーションをセット
	/// </summary>
	/// <param name="before">Before.</param>
	/// <param name="after">After.</param>
	/// <param name="element_type">Element_type.</param>
	public void Set(Sprite before,Sprite after,int element_type,System.Action voice){
		gameObject.SetActive (true);
		m_Action = voice;
		
		// Keeps the current alpha. For example, 0.5 gives 127, because 127.5 is truncated by the
		// byte cast.
		byte alpha = (byte)(m_Light2.startColor.a*255.0f);

		// An element type outside these five leaves the previous start colour unchanged.
		if (element_type == (int)eELEMENT_TYPE.eRED) {
			m_Light2.startColor = new Color32((byte)255,(byte)25,(byte)0,alpha);
		}else if (element_type == (int)eELEMENT_TYPE.eBLUE){
			m_Light2.startColor = new Color32((byte)0,(byte)122,(byte)255,alpha);
		}else if (element_type == (int)eELEMENT_TYPE.eGREEN){
			m_Light2.startColor = new Color32((byte)128,(byte)255,(byte)128,alpha);
		}else if (element_type == (int)eELEMENT_TYPE.eYELLOW){
			m_Light2.startColor = new Color32((byte)255,(byte)255,(byte)98,alpha);
		}else if (element_type == (int)eELEMENT_TYPE.ePURPLE){
			m_Light2.startColor = new Color32((byte)195,(byte)0,(byte)210,alpha);
		}
		for (int i=0; i<m_BeforeCardImage.Count; i++) {
			m_BeforeCardImage[i].sprite = before;
		}
		for (int i=0; i<m_AfterCardImage.Count; i++) {
			m_AfterCardImage[i].sprite = after;
		}
		// Uses the texture behind the after sprite for both materials' main texture.
		Texture text = after.texture;
		m_Mtch1.SetTexture ("_MainTex",text);
		m_Mtch2.SetTexture ("_MainTex",text);
		m_Mat1.material = m_Mtch1;
		m_Mat2.material = m_Mtch2;
	}
	private void Awake(){
		// Instantiate copies the materials, so SetTexture in Set changes these copies and not the
		// shared assets.
		m_Mtch1 = (Material)Instantiate (m_Mtch1);
		m_Mtch2 = (Material)Instantiate (m_Mtch2);
	}
	private void Update(){
		// -1 means no pending sound event. The callback is cleared after its first call, so the
		// voice plays once per Set, while OffEventSe resets every event.
		if (m_MecanimEvent.GetEventSe() != -1) {
			if(m_Action != null){
				m_Action();
				m_Action = null;
				}
			m_MecanimEvent.OffEventSe();
		}
	}
}

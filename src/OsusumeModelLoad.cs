/*
 * Loads a prefab from Resources as the only child of this object and starts its move animation.
 * Update reloads whenever m_Url differs from the last path that loaded. Every frame it also copies
 * the linked UIPanel's alpha onto the first child SpriteRenderer.
 */
using UnityEngine;

public class OsusumeModelLoad : MonoBehaviour {

	[SerializeField]
	UIPanel m_AlphaLinkagePanel;

	public string m_Url;
	private string m_UrlPrev;
	private GameObject testUnit = null;
	private PlayerUnit m_PlayerUnit;
	private UnitBaseAnim m_UnitBaseAnim;
	
	// Use this for initialization
	void Start()
	{
		
		if(m_Url!=string.Empty){
			SetModel(m_Url);
		}
	}
	
	void Update() {

		// m_UrlPrev changes only after a load succeeds, so a path that doesn't load is tried again
		// on every frame.
		if (m_Url!=m_UrlPrev) {
			SetModel(m_Url);
		}

		SpriteRenderer rendererToMatchAlpha = base.GetComponentInChildren<SpriteRenderer>();
		if (rendererToMatchAlpha != null) {
			Color c = rendererToMatchAlpha.color;
			// Only alpha is replaced, and RGB keeps the renderer's own tint.
			rendererToMatchAlpha.color = new Color(c.r, c.g, c.b, m_AlphaLinkagePanel.alpha);
		}
	}

	public void SetModel( string path )
	{
		while ( this.transform.childCount > 0 ) NGUITools.Destroy(transform.GetChild(0).gameObject);

		GameObject resLoadPrefabObject = (GameObject)Resources.Load(path);
		if(null != resLoadPrefabObject){
			testUnit = GameObject.Instantiate( resLoadPrefabObject, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
			m_UnitBaseAnim = testUnit.GetComponent<UnitBaseAnim>();
			testUnit.transform.parent = this.gameObject.transform;
			testUnit.transform.localPosition = new Vector3(0,0,-1);
			// The loaded sprite is scaled ×120 and placed at z -1 with sortingOrder 1, which puts
			// it in front of siblings at z 0.
			testUnit.transform.localScale    = new Vector3(120,120,1);
			testUnit.SetActive(true);
			testUnit.GetComponent<SpriteRenderer>().sortingOrder = 1;
			m_UnitBaseAnim.PlayAnim( eANIMATION_STATE.eSTATE_MOVE, new Vector2( 0f, 0f ) );

			m_UrlPrev = path;
		}
	}
}

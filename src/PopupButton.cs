/*
 * A popup button whose look and sound come from a shared, read-only Type preset. Setting type or
 * enabled calls updateSprite, which picks the normal or the disabled sprite pair. setSprite then
 * switches the atlas if needed and resizes the sprite to its atlas size. The second layer is shown
 * only when the chosen preset has a sprite for it. OnClick plays the preset's sound and calls
 * onClick only while the button is enabled. load instantiates the PopupButton prefab from
 * Resources.
 */
using UnityEngine;

public class PopupButton : MonoBehaviour
{
	/// <summary>
	/// Presets built with three arguments reuse the normal sprites when disabled. typeSend,
	/// typeDecide and typeTake give separate disabled sprites, and only typeTake names an atlas
	/// ("menu1") for its second layer.
	/// </summary>
	[System.NonSerialized]public static readonly Type typeOk = new Type( "tx_c_btn_m1_re", "tx_c1_btn_ok", CommonAudio.SE.NOMAL_TAP );
	[System.NonSerialized]public static readonly Type typeYes = new Type( "tx_c_btn_m1_re", "tx_c1_btn_yes", CommonAudio.SE.NOMAL_TAP );
	[System.NonSerialized]public static readonly Type typeNo = new Type( "tx_c_btn_m1_bl", "tx_c1_btn_no", CommonAudio.SE.CANCEL );
	[System.NonSerialized]public static readonly Type typeCancel = new Type( "tx_c_btn_m1_bl", "tx_c1_btn_cancel", CommonAudio.SE.CANCEL );
	[System.NonSerialized]public static readonly Type typeClose = new Type( "tx_c_btn_m1_gr", "tx_c1_btn_clause", CommonAudio.SE.NOMAL_TAP );
	[System.NonSerialized]public static readonly Type typeDelete = new Type( "tx_c_btn_m1_bl", "tx_c1_btn_delete", CommonAudio.SE.NOMAL_TAP );
	[System.NonSerialized]public static readonly Type typeUpdate = new Type( "tx_c_btn_m1_re", "tx_c_btn_update", CommonAudio.SE.NOMAL_TAP );
	[System.NonSerialized]public static readonly Type typeBack = new Type( "tx_c_btn_m1_gr", "tx_c1_btn_back", CommonAudio.SE.NOMAL_TAP );
	[System.NonSerialized]public static readonly Type typeRetry = new Type( "tx_c_btn_m1_re", "tx_c1_btn_retry", CommonAudio.SE.NOMAL_TAP );
	[System.NonSerialized]public static readonly Type typeOver = new Type( "tx_c_btn_m1_re", "tx_c_btn_ago1", CommonAudio.SE.NOMAL_TAP );
	[System.NonSerialized]public static readonly Type typeUnder = new Type( "tx_c_btn_m1_bl", "tx_c_btn_ago2", CommonAudio.SE.NOMAL_TAP );
	[System.NonSerialized]public static readonly Type typeSend = new Type( "tx_c_btn_m1_re", "tx_c1_btn_send", "tx_c_btn_m1_bla", "tx_c_btn_send_off", CommonAudio.SE.NOMAL_TAP );
	[System.NonSerialized]public static readonly Type typeDecide = new Type( "tx_c_btn_m1_re", "tx_c_btn_decide_on", "tx_c_btn_m1_bla", "tx_c_btn_decide_off", CommonAudio.SE.NOMAL_TAP );
	[System.NonSerialized]public static readonly Type typeTake = new Type( "tx_c_btn_m1_re", "tx_m_rule_btn_take_rd", "tx_c_btn_m1_bla", "tx_m_rule_btn_take_gy", "menu1", CommonAudio.SE.NOMAL_TAP );

	/// <summary>
	/// Fields that a constructor does not set stay null. With the two-argument constructor, for
	/// example, no second layer is shown.
	/// </summary>
	public class Type
	{
		public readonly string normalSprite;
		public readonly string normalSecondLayer;
		public readonly string disabledSprite;
		public readonly string disabledSecondLayer;
		public readonly string secondLayerAtlas;
		public readonly CommonAudio.SE seNo;

		public Type( string normalSprite_, CommonAudio.SE seNo_ )
		{
			normalSprite = normalSprite_;
			disabledSprite = normalSprite_;
			seNo = seNo_;
		}

		public Type( string normalSprite_, string normalSecondLayer_, CommonAudio.SE seNo_ )
		{
			normalSprite = normalSprite_;
			normalSecondLayer = normalSecondLayer_;
			disabledSprite = normalSprite_;
			disabledSecondLayer = normalSecondLayer_;
			seNo = seNo_;
		}

		public Type( string normalSprite_, string normalSecondLayer_, string disabledSprite_, string disabledSecondLayer_, CommonAudio.SE seNo_ )
		{
			normalSprite = normalSprite_;
			normalSecondLayer = normalSecondLayer_;
			disabledSprite = disabledSprite_;
			disabledSecondLayer = disabledSecondLayer_;
			seNo = seNo_;
		}

		public Type( string normalSprite_, string normalSecondLayer_, string disabledSprite_, string disabledSecondLayer_, string secondLayerAtlas_, CommonAudio.SE seNo_ )
		{
			normalSprite = normalSprite_;
			normalSecondLayer = normalSecondLayer_;
			disabledSprite = disabledSprite_;
			disabledSecondLayer = disabledSecondLayer_;
			secondLayerAtlas = secondLayerAtlas_;
			seNo = seNo_;
		}

		/// <summary>
		/// Every field is compared by value. This is an overload and not an override of
		/// object.Equals, so == and collections still compare references.
		/// </summary>
		public bool Equals( Type b )
		{
			return
				b != null &&
					normalSprite == b.normalSprite && normalSecondLayer == b.normalSecondLayer &&
					disabledSprite == b.disabledSprite && disabledSecondLayer == b.disabledSecondLayer &&
					secondLayerAtlas == b.secondLayerAtlas && seNo == b.seNo;
		}
	}

	[System.NonSerialized]public System.Action onClick;
	/// <summary>
	/// typeOk is only the starting value; sprites are applied only when type or enabled is set.
	/// </summary>
	[System.NonSerialized]Type m_Type = typeOk;
	[System.NonSerialized]bool m_Enabled = true;
	[SerializeField]UISprite m_SecondLayer;
	[SerializeField]UIAtlas[] m_Atlases;

	public static PopupButton load()
	{
		return ((GameObject)Object.Instantiate( Resources.Load( "Prefabs/Frontmost/PopupButton" ) )).GetComponent<PopupButton>();
	}

	public Type type
	{
		get { return m_Type; }
		set
		{
			m_Type = value;
			updateSprite();
		}
	}

	/// <summary>
	/// This property hides Behaviour.enabled. It only changes the sprites and click handling; the
	/// component itself stays active.
	/// </summary>
	public bool enabled
	{
		get { return m_Enabled; }
		set
		{
			m_Enabled = value;
			updateSprite();
		}
	}

	void updateSprite()
	{
		if (m_Enabled) {
			setSprite( m_Type.normalSprite );
			setSecondLayer( m_Type.normalSecondLayer, m_Type.secondLayerAtlas );
		}
		else {
			setSprite( m_Type.disabledSprite );
			setSecondLayer( m_Type.disabledSecondLayer, m_Type.secondLayerAtlas );
		}
	}

	void setSprite( string spriteName )
	{
		// A null name leaves the current sprite unchanged.
		if (spriteName != null) {
			setSprite( GetComponent<UISprite>(), spriteName, null );
		}
	}

	void setSecondLayer( string spriteName, string atlasName )
	{
		// A preset without a second-layer sprite hides the m_SecondLayer object.
		if (spriteName != null) {
			setSprite( m_SecondLayer.GetComponent<UISprite>(), spriteName, atlasName );
			m_SecondLayer.gameObject.SetActive( true );
		}
		else {
			m_SecondLayer.gameObject.SetActive( false );
		}
	}

	void setSprite( UISprite sprite, string spriteName, string atlasName )
	{
		if (sprite != null) {
			// The atlas changes only when the sprite already has one and an atlas in m_Atlases has
			// the requested name. For typeTake, that is "menu1".
			if (atlasName != null && sprite.atlas != null) {
				foreach (UIAtlas atlas in m_Atlases) {
					if (atlas.name == atlasName) {
						sprite.atlas = atlas;
						break;
					}
				}
			}
			sprite.spriteName = spriteName;
			// The sprite is resized to its atlas size; if the atlas has no sprite of that name,
			// the size stays the same.
			if (sprite.atlas != null) {
				UISpriteData sprData = sprite.atlas.GetSprite( spriteName );
				if (sprData != null) {
					sprite.width = sprData.width;
					sprite.height = sprData.height;
				}
			}
		}
	}

	void OnClick()
	{
		// A disabled button ignores taps completely: no sound and no callback.
		if (m_Enabled) {
			CommonAudio.PlaySE( m_Type.seNo );
			if (onClick != null) {
				onClick();
			}
		}
	}
}

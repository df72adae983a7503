/// <summary>
/// Layers of a unit's element attack effect: in front of the unit (facing right or left) or
/// behind it (facing up).
/// </summary>
public enum eELEMENT_LAYER_ATK
{
	eLAYER_FLONT,	// 前面
	eLAYER_BACK,	// 背面
}

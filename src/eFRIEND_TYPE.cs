/// <summary>
/// Friend state of the support user (SupportUserListContainer.is_friend).
/// </summary>
struct eFRIEND_TYPE
{
	public const int eNOFRIEND = 0;	// フレンドではない
}

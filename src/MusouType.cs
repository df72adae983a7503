/// <summary>
/// dataContainer.CurrentMusouType: the musou_type of the musou quest being played, or None when
/// the quest is not a musou quest. Period quests (type 2) show no killer-unit mark.
/// </summary>
public enum MusouType
{
	None = -1,		// 無双クエストではない
	Period = 2,		// 期間討伐
}

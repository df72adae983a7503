/// <summary>
/// Server result codes of the message, guild-invitation and friend calls, used in case labels.
/// 0 is success; 201 is the block by a guild master (the code GuildMenuScoutClan checks for
/// AnswerScout); 300 and 301 are the chat-word codes the chat room and profile check (300 an
/// improper word, 301 a word the server replaced and still sent).
/// </summary>
public static class ResCode
{
	public const int typeSuccess							= 0;	// 成功

	public const int typeClanBlockOccured					= 201;	// ギルドマスターにブロックされている
	public const int typeMemberLimited						= 202;	// メンバー数が上限
	public const int typeScoutCountMax						= 203;	// 勧誘済み
	public const int typeClanInBlockReceiveOccured			= 204;	// 相手にブロックされている
	public const int typeFriendBlockReceiveOccured			= 205;	// 相手をブロックしている

	public const int typeInvalidChatWord					= 300;	// 不適切な表現
	public const int typeChatWordReplaced					= 301;	// 置換して送信済み
	public const int typeClanTimeLimitSendMessage			= 302;	// 再送信可能時間が未経過
	public const int typeSendMessageToGuildMemberRejected	= 303;	// 受信拒否のメンバーがいる
}

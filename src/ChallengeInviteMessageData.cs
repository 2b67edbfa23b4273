using System;

/// <summary>
/// Inspector entry: the invite text used for a game ID (-1 = any game).
/// </summary>
[Serializable]
public class ChallengeInviteMessageData
{
	public int _GameID = -1;
	public LocaleString _MessageText;
}

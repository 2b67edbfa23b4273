using System;

/// <summary>
/// One entry of the player's buddy list as the server sends it.
/// </summary>
[Serializable]
public class Buddy
{
	public string UserID;
	public string DisplayName;
	public BuddyStatus Status;
	public bool Online;
}

/// <summary>
/// A rank a user reaches with achievements.
/// </summary>
public class UserRank
{
	public int RankID;
	public string Name;
	public string Image;
}

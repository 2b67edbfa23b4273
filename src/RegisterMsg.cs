/// <summary>
/// Monetization message offering rewards for registering: its text and the rewards
/// (rewardItem "credits", "shots", "weapons" ...).
/// </summary>
public class RegisterMsg
{
	public string message;
	public RewardItem[] rewardlist;

	public class RewardItem
	{
		public string rewardItem;
		public int rewardItemId;
		public int amount;
	}
}

/// <summary>
/// The weight of one ad type among all ad types.
/// </summary>
public class AdsWeight
{
	public AdType _AdType;
	public float _Percentage;
}

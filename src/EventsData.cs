/// <summary>
/// The chance (0-100) of an ad at one event, and the ad space name for that event.
/// </summary>
public class EventsData
{
	public AdEventType _AdEventType;
	public float _Percentage;
	public string _FlurryString;
}

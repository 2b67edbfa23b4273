using System.Xml.Serialization;

[XmlRoot("AdSettings")]
public class AdSettings
{
	/// <summary>
	/// Seconds that must pass between two ads.
	/// </summary>
	public float minDelayBetweenAdds;
	public AdsWeight[] adsWeight;
	public EventsData[] eventsData;
}

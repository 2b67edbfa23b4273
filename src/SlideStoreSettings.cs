/*
 * Groups the slide store's item lists by kind; XmlSerializer maps it from a SlideStoreSettings
 * root element.
 */
using System.Xml.Serialization;

[XmlRoot("SlideStoreSettings")]
public class SlideStoreSettings
{
	public CategoryOrder[] categoryOrderList;
	public GemsData[] gemsDataList;
	public CharacterData[] characterDataList;
	public RiderData[] riderDataList;
	public ThemeData[] themeDataList;
	public ContentData[] contentDataList;
}

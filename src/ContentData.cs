/// <summary>
/// A lesson content pack; itemId is the lesson table name.
/// </summary>
public class ContentData : SlideStoreData
{
}

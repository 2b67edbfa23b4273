/// <summary>
/// A cycle; prefabName names its bundle "RS_DATA/&lt;prefabName&gt;.unity3d" and the prefab in it.
/// </summary>
public class RiderData : SlideStoreData
{
	public string prefabName;
}

/// <summary>
/// A rider character; prefabName names its bundle "RS_DATA/&lt;prefabName&gt;.unity3d" and the prefab in it.
/// </summary>
public class CharacterData : SlideStoreData
{
	public string prefabName;
}

/// <summary>
/// Size classes of pictures uploaded/downloaded for ui items (passed as user data index).
/// </summary>
public class UploadUiDimensions
{
	public enum DimensionItems
	{
		PROFILE_PIC
	}
}

/// <summary>
/// Base of the touch pads; TouchPadDataType names the input layer a listener is added on.
/// </summary>
public class CTouchPadBase
{
	public enum TouchPadDataType
	{
		Layer2
	}
}

/// <summary>
/// A slider item (declared with _Type = UiItemType.SLIDERBAR); the interface hears changes
/// through OnSliderChanged.
/// </summary>
public class UiSliderBar : UiItem
{
	public UiSliderBar(UiItemInfo info)
		: base(info)
	{
	}
}

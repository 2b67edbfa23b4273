/// <summary>
/// A listener TouchManager passes touch events to (OnFingerDown, OnFingerUp, OnTap, OnFlick ...).
/// </summary>
public interface ITouchCallback
{
}

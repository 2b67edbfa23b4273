/// <summary>
/// Reference to the content item an answer belongs to, handed back when the result is reported.
/// </summary>
public class CmRK
{
}

using System.Collections.Generic;

/// <summary>
/// The display name parts, as the display names data file and the service list them.
/// </summary>
public class DisplayNameList : List<DisplayName>
{
}

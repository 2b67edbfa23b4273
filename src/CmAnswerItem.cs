using System.Collections.Generic;

/// <summary>
/// One answer of a content question: its text parts, images by size ("128x128"), whether it is
/// correct, and its content reference.
/// </summary>
public class CmAnswerItem
{
	public List<string> pText { get; set; }
	public Dictionary<string, string> pImage { get; set; }
	public bool pbCorrect { get; set; }
	public CmRK pRK { get; set; }
}

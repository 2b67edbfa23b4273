using System;

/// <summary>
/// One possible answer of a profile question.
/// </summary>
[Serializable]
public class ProfileAnswer
{
	public int ID;
	public string DisplayText;
}

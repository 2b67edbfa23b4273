using System;

/// <summary>
/// The questions of one profile question category.
/// </summary>
[Serializable]
public class ProfileQuestionList
{
	public ProfileQuestion[] Questions;
}

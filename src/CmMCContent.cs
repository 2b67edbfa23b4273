using System.Collections.Generic;

/// <summary>
/// Multiple-choice content of a round: its questions, each with a display area and answers.
/// </summary>
public class CmMCContent
{
	public Question[] pQuestionList { get; set; }

	public class Question
	{
		public DisplayArea pDisplayArea { get; set; }
		public List<CmAnswerItem> pAnswerList { get; set; }
	}

	/// <summary>
	/// What the question shows: text parts and images by size ("128x128").
	/// </summary>
	public class DisplayArea
	{
		public List<string> pText { get; set; }
		public Dictionary<string, string> pImage { get; set; }
	}
}

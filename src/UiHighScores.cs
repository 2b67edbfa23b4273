using System;

/// <summary>
/// The online high-score interface.
/// </summary>
public class UiHighScores : UiInterface
{
	public bool IsWebServiceDone()
	{
		throw new NotImplementedException();
	}

	public void DestroyUiHighScoresObj()
	{
		throw new NotImplementedException();
	}
}

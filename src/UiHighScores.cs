using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// The online high-score interface: sends the game's score (when there is one), then lists the
/// server's scores (the top 10, or the user's own) in copies of the row "TxtRank" (children TxtName,
/// TxtScore, TxtDate). "BtnClose" sends OnHighScoresDone to the caller and destroys the menu; on the
/// leaderboard's own tab (my scores) the leaderboard closes it instead.
/// </summary>
public class UiHighScores : UiInterface
{
	public LocaleString _LoadingText = new LocaleString("Loading...");
	public LocaleString _ErrorText = new LocaleString("The high scores could not be reached.");
	public LocaleString _NoScoresText = new LocaleString("No scores yet.");

	private GameObject mCaller;
	private string mModuleName;
	private bool mMyScores;
	private bool mWebServiceDone = false;

	public void Launch(GameObject inCaller, string inModuleName, bool inMyScores, string inScore, int inLevelID, int inDifficulty)
	{
		mCaller = inCaller;
		mModuleName = inModuleName;
		mMyScores = inMyScores;
		FindItem("BtnClose").SetVisibility(!inMyScores);
		FindItem("TxtMessage").SetText(_LoadingText.GetLocalizedString());
		SetVisibility(true);
		if (inScore != null)
		{
			WsWebService.SetScore(inModuleName, inLevelID, inDifficulty, int.Parse(inScore), ServiceEventHandler, null);
		}
		else
		{
			GetScores();
		}
	}

	private void GetScores()
	{
		if (mMyScores)
		{
			WsWebService.GetMyScores(mModuleName, ServiceEventHandler, null);
		}
		else
		{
			WsWebService.GetTopScores(mModuleName, 10, ServiceEventHandler, null);
		}
	}

	private void ServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
	{
		if (this == null)
		{
			return;
		}
		if (inType == WsServiceType.SET_SCORE)
		{
			GetScores();
			return;
		}
		mWebServiceDone = true;
		if (inEvent != WsServiceEvent.COMPLETE)
		{
			FindItem("TxtMessage").SetText(_ErrorText.GetLocalizedString());
			return;
		}
		int rank = 0;
		foreach (XElement score in XElement.Parse((string)inObject).Elements("Score"))
		{
			rank++;
			UiItem row = DuplicateItem("TxtRank");
			row.SetText(rank.ToString());
			row.FindChildItem("TxtName").SetText((string)score.Element("Name"));
			row.FindChildItem("TxtScore").SetText((string)score.Element("Value"));
			row.FindChildItem("TxtDate").SetText((string)score.Element("Date"));
			row.SetVisibility(true);
		}
		FindItem("TxtMessage").SetText(rank == 0 ? _NoScoresText.GetLocalizedString() : string.Empty);
	}

	public bool IsWebServiceDone()
	{
		return mWebServiceDone;
	}

	public void DestroyUiHighScoresObj()
	{
		if (HighScores.mHighScoresInterface == gameObject)
		{
			HighScores.mHighScoresInterface = null;
		}
		Destroy(gameObject);
	}

	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);
		if (item.GetName() == "BtnClose")
		{
			SetVisibility(false);
			if (mCaller != null)
			{
				mCaller.SendMessage("OnHighScoresDone", SendMessageOptions.DontRequireReceiver);
			}
			DestroyUiHighScoresObj();
		}
	}
}

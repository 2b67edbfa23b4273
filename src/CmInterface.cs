using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Content manager of a game: loads the lesson's content file (RS_CONTENT/CmLessonData.pContentFile,
/// a table file), hands out rounds of questions from its table CmLessonData.pContentTableName and
/// records the results. A content record holds tfQuestion (text), optionally tfImage (an asset of
/// the lesson's bundle) and tfAnswer; the wrong answers offered are other records' answers.
/// </summary>
public class CmInterface
{
	// Share of right answers in a completed round that masters the lesson.
	private const float MASTERY_RATE = 0.8f;

	private GameObject mMsgObject;
	private string mContentReadyMessage;
	private UtTable mTable;
	private string mTableName;
	private int mNumSuccess;
	private int mNumFailure;

	public void InitCM(GameObject inMsgObject, string inReadyMessage)
	{
		mMsgObject = inMsgObject;
		CmLessonData.pCurMastered = false;
		mMsgObject.SendMessage(inReadyMessage);
	}

	public int GetMinQuestionsPerRound()
	{
		return CmLessonData.pMinQuestionsPerRound;
	}

	public void LoadContentFile(string inReadyMessage)
	{
		mContentReadyMessage = inReadyMessage;
		RsResourceManager.Load("RS_CONTENT/" + CmLessonData.pContentFile, ContentFileLoaded);
	}

	private void ContentFileLoaded(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inFile)
	{
		if (inEvent != RsResourceLoadEvent.COMPLETE)
		{
			UtDebug.LogError("CmInterface: content file could not be loaded: " + inURL);
			return;
		}
		UtTableXMLReader reader = new UtTableXMLReader();
		reader.LoadString((string)inFile);
		mTableName = CmLessonData.pContentTableName;
		mTable = reader[mTableName];
		if (mTable == null || mTable.GetRecordCount() == 0)
		{
			UtDebug.LogError("CmInterface: no content in table " + mTableName + " of " + inURL);
			return;
		}
		mMsgObject.SendMessage(mContentReadyMessage);
	}

	/// <summary>
	/// inNumQuestions questions from the content table (in random order when inRandom, records
	/// used again when the table has fewer), each with its answer and inParams["NumDistract"]
	/// wrong answers; images are given under each size of inContentRef.
	/// </summary>
	public T GetContent<T>(int inNumQuestions, bool inRandom, string inContentType, string[] inMask, string[] inContentRef, Dictionary<string, object> inParams)
	{
		if (typeof(T) != typeof(CmMCContent))
		{
			throw new NotImplementedException("CmInterface.GetContent: content type " + inContentType);
		}
		int numDistract = 0;
		object distract;
		if (inParams != null && inParams.TryGetValue("NumDistract", out distract))
		{
			numDistract = Convert.ToInt32(distract);
		}

		int fQuestion = mTable.GetFieldIndex("tfQuestion");
		int fImage = mTable.GetFieldIndex("tfImage");
		int fAnswer = mTable.GetFieldIndex("tfAnswer");
		int recordCount = mTable.GetRecordCount();

		List<int> order = new List<int>();
		while (order.Count < inNumQuestions)
		{
			order.AddRange(Records(recordCount, inRandom));
		}

		CmMCContent content = new CmMCContent();
		content.pQuestionList = new CmMCContent.Question[inNumQuestions];
		for (int q = 0; q < inNumQuestions; q++)
		{
			int record = order[q];
			CmMCContent.Question question = new CmMCContent.Question();
			question.pDisplayArea = new CmMCContent.DisplayArea();
			string text = mTable.GetValue<string>(fQuestion, record);
			if (text.Length > 0)
			{
				question.pDisplayArea.pText = new List<string> { text };
			}
			if (fImage >= 0 && mTable.GetValue<string>(fImage, record).Length > 0)
			{
				question.pDisplayArea.pImage = Images(mTable.GetValue<string>(fImage, record), inContentRef);
			}

			string answer = mTable.GetValue<string>(fAnswer, record);
			question.pAnswerList = new List<CmAnswerItem>();
			question.pAnswerList.Add(Answer(answer, true));

			List<string> used = new List<string> { answer };
			foreach (int other in Records(recordCount, inRandom))
			{
				if (used.Count > numDistract)
				{
					break;
				}
				string wrong = mTable.GetValue<string>(fAnswer, other);
				if (!used.Contains(wrong))
				{
					used.Add(wrong);
					question.pAnswerList.Add(Answer(wrong, false));
				}
			}
			if (inRandom)
			{
				Shuffle(question.pAnswerList);
			}
			content.pQuestionList[q] = question;
		}
		return (T)(object)content;
	}

	private static CmAnswerItem Answer(string inText, bool inCorrect)
	{
		CmAnswerItem item = new CmAnswerItem();
		item.pText = new List<string> { inText };
		item.pbCorrect = inCorrect;
		item.pRK = new CmRK();
		return item;
	}

	private static Dictionary<string, string> Images(string inAsset, string[] inContentRef)
	{
		Dictionary<string, string> images = new Dictionary<string, string>();
		foreach (string size in inContentRef)
		{
			images[size] = inAsset;
		}
		return images;
	}

	private static List<int> Records(int inCount, bool inRandom)
	{
		List<int> records = new List<int>(Enumerable.Range(0, inCount));
		if (inRandom)
		{
			Shuffle(records);
		}
		return records;
	}

	private static void Shuffle<TItem>(List<TItem> inList)
	{
		for (int i = inList.Count - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			TItem temp = inList[i];
			inList[i] = inList[j];
			inList[j] = temp;
		}
	}

	public void BeginRound()
	{
		mNumSuccess = 0;
		mNumFailure = 0;
	}

	/// <summary>
	/// A completed round with at least MASTERY_RATE right answers masters the lesson.
	/// </summary>
	public void EndRound(bool inCompleted)
	{
		int attempts = mNumSuccess + mNumFailure;
		CmLessonData.pCurMastered = inCompleted && attempts > 0 && mNumSuccess >= MASTERY_RATE * attempts;
		UtDebug.Log("CmInterface: round of " + mTableName + " ended, " + mNumSuccess + " right of " + attempts + (CmLessonData.pCurMastered ? ", mastered" : ""));
	}

	public void SetResultSuccess(CmRK inRK)
	{
		mNumSuccess++;
	}

	public void SetResultFailure(CmRK inRK)
	{
		mNumFailure++;
	}
}

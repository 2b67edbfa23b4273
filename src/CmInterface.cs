using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Content manager of a game: loads the lesson's content file, hands out rounds of questions and
/// records the results.
/// </summary>
public class CmInterface
{
	public void InitCM(GameObject inMsgObject, string inReadyMessage)
	{
		throw new NotImplementedException();
	}

	public int GetMinQuestionsPerRound()
	{
		throw new NotImplementedException();
	}

	public void LoadContentFile(string inReadyMessage)
	{
		throw new NotImplementedException();
	}

	public T GetContent<T>(int inNumQuestions, bool inRandom, string inContentType, string[] inMask, string[] inContentRef, Dictionary<string, object> inParams)
	{
		throw new NotImplementedException();
	}

	public void BeginRound()
	{
		throw new NotImplementedException();
	}

	public void EndRound(bool inCompleted)
	{
		throw new NotImplementedException();
	}

	public void SetResultSuccess(CmRK inRK)
	{
		throw new NotImplementedException();
	}

	public void SetResultFailure(CmRK inRK)
	{
		throw new NotImplementedException();
	}
}

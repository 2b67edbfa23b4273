/// <summary>
/// The lesson chosen in the lesson menu, read by the game.
/// </summary>
public static class CmLessonData
{
	public static bool pSetByLessonMenu { get; set; }
	public static int pSubject { get; set; }
	public static int pPacket { get; set; }
	public static int pContentLevel { get; set; }
	public static int pGamePlayLevel { get; set; }
	public static int pActivityID { get; set; }
	public static string pActivityName { get; set; }
	public static int pLessonID { get; set; }
	public static string pLessonType { get; set; }
	public static string pLessonDisplayName { get; set; }
	/// <summary>
	/// File under RS_CONTENT/ that CmInterface.LoadContentFile loads as a table file.
	/// </summary>
	public static string pContentFile { get; set; }
	/// <summary>
	/// Table CmInterface takes its questions from; if it is missing or empty, the ready message is
	/// never sent.
	/// </summary>
	public static string pContentTableName { get; set; }
	public static string pAssetBundleName { get; set; }
	public static string pCaptureBundleName { get; set; }
	public static int pMinQuestionsPerRound { get; set; }
	/// <summary>
	/// Cleared by CmInterface.InitCM; EndRound sets it for a completed round with at least 80%
	/// right, e.g. 4 of 5.
	/// </summary>
	public static bool pCurMastered { get; set; }
	public static UtTable pPacketTable { get; set; }
	public static UtTable pLessonTable { get; set; }
}

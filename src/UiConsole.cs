/*
 * Provides an in-game command console that lives on one persistent GameObject and is drawn with
 * Unity's immediate-mode GUI. OnGUI draws the window and records the last released key, and Update
 * reads that key to run, recall or password-check the typed line. Typed text is split on spaces
 * and matched in registration order against the static list of Command objects that Start fills,
 * and the first match receives the remaining words as arguments. The history, display lines,
 * command list and pending queue are static, so they persist across scene loads along with the
 * surviving instance. The window is drawn only after a four-corner touch or the editor enables it,
 * and lines typed at the entry field run only after a password whose hash matches the configured
 * value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UiConsole : MonoBehaviour
{
    /// <summary>
    /// Preset window sizes. DoConsoleWindow draws one 50-pixel "View:n" button per entry, and a
    /// press passes that entry's x and y to SetWindowSize as width and height, truncated to int.
    /// </summary>
    public Vector2[] _ViewSizes;
    
    /// <summary>
    /// Scroll offset of the history view, rewritten by DoConsoleWindow on every GUI pass.
    /// </summary>
    private Vector2 mScrollPos = new Vector2(0,0);
    /// <summary>
    /// While true, the history view is pinned to its last line. Scrolling up clears it, and
    /// scrolling back to within 10 pixels of the end sets it again.
    /// </summary>
    private bool mShowEnd = true;
    
    /// <summary>
    /// Links GUI.SetNextControlName to GUI.FocusControl so the entry field can take keyboard focus
    /// when the console opens.
    /// </summary>
    private const string TEXT_CONTROL_NAME = "COMMAND_ENTRY";
    /// <summary>
    /// These lists belong to the class rather than the instance. Each is capped at mMaxHistorySize
    /// entries, and the oldest entry is dropped when the list is full.
    /// </summary>
    public static List<string> mCommandHistory = new List<string>();
    public static List<string> mDisplayHistory = new List<string>();
    /// <summary>
    /// Execute walks this list in insertion order, so an earlier command whose keys prefix-match
    /// the input wins over a later one.
    /// </summary>
    public static List<Command> mCommandList = new List<Command>();
    /// <summary>
    /// Public and static so other code can submit lines for Update to run.
    /// </summary>
    public static Queue<string> mPendingCommands = new Queue<string>();
    public static int mMaxHistorySize = 100;
    /// <summary>
    /// Tokens of the last line passed to Execute.
    /// </summary>
    private string[] mCommandKeys;
    /// <summary>
    /// The GameObject of the surviving console, used by Awake to keep a single instance across
    /// scene loads.
    /// </summary>
    public static GameObject mObject = null;
    
    private string mCommand = string.Empty;
    /// <summary>
    /// Cursor into mCommandHistory for the arrow keys. After each submitted line it is reset to
    /// Count, one past the newest entry.
    /// </summary>
    private int mCurIDx;
    
    
    /// <summary>
    /// Set while the "#" resize button is held. Update then sizes the window from the mouse
    /// position until the left button is released.
    /// </summary>
    public static bool _Sizing = false;

    /// <summary>
    /// Read-only view of the unlock state. It is set by a matching password from the Return key or
    /// the Execute button, or by opening the console in the editor.
    /// </summary>
    public static bool pUnlocked
    {
        get { return mUnlocked; }
    }

    /// <summary>
    /// Key released during the last OnGUI pass while the window was shown. Update reads it and
    /// clears it at the end of each visible frame, so each key is handled once.
    /// </summary>
    private KeyCode mKeyCode;
    /// <summary>
    /// Tells DoConsoleWindow to focus the entry field on its next pass. It is set when the console
    /// opens and cleared once focus is given.
    /// </summary>
    private bool mSetInputFocus = false;

    /// <summary>
    /// Registers the built-in commands, starts the touch toggle timer and enables drawing in the
    /// editor. Registration order decides ties: "D 3" skips Set Console Size (three keys but two
    /// tokens) and Help, then matches Debug before DebugMask or DodgeEnemies, so it sets the debug
    /// level to 3.
    /// </summary>
    void Start()
    {
        
        //Order is matter!! because the first is going to be executed first.
        AddCommand(new SetConsoleSize());
        AddCommand(new CommandShowHelp());
        AddCommand(new SetDebug());
        AddCommand(new DebugMask());
        AddCommand(new SetGDPR());
        //run to get achievements
        AddCommand(new DodgeEnemies());
        AddCommand(new DestroyEnemies());
        AddCommand(new ChallengePlayers());
        AddCommand(new AcceptChallenge());
        AddCommand(new BeatChallenge());
        AddCommand(new BeatAddition());
        AddCommand(new BeatSubtraction());
        AddCommand(new BeatAdditionSubtraction());
        AddCommand(new BeatMultiplication());
        AddCommand(new BeatDivision());
        AddCommand(new BeatMultiplicationDivision());
        AddCommand(new BeatFractions());
        AddCommand(new BeatStandardForm());
        AddCommand(new FinishFullHealth());
        AddCommand(new BeatBosses());

        // CheckConsole ignores the four-finger toggle until one second of real time has passed
        // from this point.
        mLastInterval = Time.realtimeSinceStartup;
        if(Application.isEditor) {
            mEnabledConsole = true;
        }
    }

    /// <summary>
    /// A console command identified by one or more space-separated key words. Subclasses supply
    /// their own Help text and Execute behaviour.
    /// </summary>
    public class Command
    {
        public string[] mCommandKeys;
        public Command(string cstring)
        {
            // Split on single spaces, so "Set Console Size" yields three keys, which IsMatch
            // compares token by token.
            mCommandKeys = cstring.Split(' ');
        }
        /// <summary>
        /// Returns the input tokens that follow the command's keys, or null when there is no match.
        /// Each typed token only has to be a case-insensitive prefix of its key: with keys Set,
        /// Console and Size, "se co si 800 600" matches and returns {"800","600"}. Input with fewer
        /// tokens than keys never matches.
        /// </summary>
        public string[] IsMatch(string[] cks)
        {
            if(mCommandKeys.Length == 0 || cks.Length < mCommandKeys.Length)
            {
                return null;
            }
            int i;
            for(i = 0; i < mCommandKeys.Length; ++i)
            {
                if(!mCommandKeys[i].StartsWith(cks[i],StringComparison.OrdinalIgnoreCase))
                {
                    return null;
                }
            }

            // Here i equals mCommandKeys.Length, so the result holds only the extra tokens. It is
            // empty, not null, when the input has exactly as many tokens as keys.
            string[] r = new string[cks.Length - i];
            int j;
            for(j = i; j < cks.Length; ++j)
            {
                r[j - i] = cks[j];
            }
            return r;
        }
        /// <summary>
        /// The default help text is the keys joined by spaces, with a trailing space.
        /// </summary>
        public virtual string Help()
        {
            string r = string.Empty;
            foreach(string s in mCommandKeys)
            {
                r += s + " ";
            }
            return r;
        }
        public virtual void Execute(string[] args)
        {

        }
    }
    /// <summary>
    /// A value of zero or less leaves that dimension unchanged, so a caller can resize one axis by
    /// passing 0 for the other.
    /// </summary>
    public static void SetWindowSize(int w, int h)
    {
        if (w > 0)
        {
            _Rect.width = w;
        }

        if (h > 0)
        {
            _Rect.height = h;
        }
    }
    /// <summary>
    /// Resizes the window from typed numbers. A missing height is passed as 0, so "Set Console Size
    /// 800" changes only the width.
    /// </summary>
    private class SetConsoleSize : Command
    {
        public SetConsoleSize() : base( "Set Console Size" )
        {

        }
        public override string Help()
        {
            return "Set Console Size <width> < height>";
        }
        public override void Execute(string[] args)
        {
            if (args != null)
            {
                int w = 0;
                int h = 0;

                if (args.Length > 0)
                {
                    // NumberStyles.Number accepts signs and culture thousands separators. Text
                    // that is not a number throws FormatException out of Execute.
                    w = int.Parse(args[0],System.Globalization.NumberStyles.Number);
                }

                if (args.Length > 1)
                {
                    h = int.Parse(args[1], System.Globalization.NumberStyles.Number);
                }
                UiConsole.SetWindowSize(w, h);
            }
        }
    }
    /// <summary>
    /// Contains compares references, because Command does not override Equals, so only the same
    /// instance is refused. A new object with the same keys is added again and, being later in the
    /// list, never wins a match.
    /// </summary>
    public static void AddCommand(Command cmd)
    {
        if (mCommandList.Contains(cmd))
        {
            return;
        }
        
        mCommandList.Add(cmd);
    }
    public static void RemoveCommand(Command cmd)
    {
        mCommandList.Remove(cmd);
    }
    /// <summary>
    /// Drops the oldest entry once the list holds mMaxHistorySize items, so with the default of 100
    /// the 101st line evicts the first.
    /// </summary>
    public static void AddCommandHistory(string s)
    {
        if (mCommandHistory.Count == mMaxHistorySize)
        {
            mCommandHistory.RemoveAt(0);
        }
        mCommandHistory.Add(s);
    }

    /// <summary>
    /// Appends to the on-screen lines under the same cap. DoConsoleWindow draws every stored line
    /// on each pass.
    /// </summary>
    public static void WriteLine(string s)
    {
        if (mDisplayHistory.Count == mMaxHistorySize)
        {
            mDisplayHistory.RemoveAt(0);
        }
        mDisplayHistory.Add(s);
    }

    private class CommandShowHelp : Command
    {
        public CommandShowHelp() : base("Help")
        {

        }

        public override string Help()
        {
            return "Help";
        }

        public override void Execute(string[] args)
        {
            UiConsole.ShowHelp();
        }

    }

    //print out help
    public static void ShowHelp()
    {
        // Writes one line per registered command, in registration order, using each command's Help
        // text.
        WriteLine("===== Command List =====");
        foreach(Command c in mCommandList)
        {
            WriteLine(c.Help());
        }
    }

    private class SetDebug : Command
    {
        public SetDebug() : base("Debug")
        {

        }
        public override string Help()
        {
            return "Debug <level>";
        }
        public override void Execute(string[] args)
        {
            if (args != null && args.Length > 0)
            {
                Debug.Log(args[0]);
                // The raw text is logged before it is parsed, so text that is not a number throws
                // before UtDebug._Level changes.
                UtDebug._Level = int.Parse(args[0], System.Globalization.NumberStyles.Number);
                UiConsole.WriteLine("Debug Level = " + UtDebug._Level);
            }
        }
    }

    private class SetGDPR : Command
    {
        public SetGDPR() : base("GDPR")
        {

        }
        public override string Help()
        {
            return "GDPR On/Off";
        }
        public override void Execute(string[] args)
        {
            if (args != null && args.Length > 0)
            {
                Debug.Log(args[0]);
                // NumberStyles.None accepts plain digits only. "1" or any larger number enables,
                // "0" disables, and words, signs or spaces throw FormatException before anything
                // changes.
                int sw = int.Parse(args[0], System.Globalization.NumberStyles.None);
                if (sw > 0)
                {
                    // The GDPR switch and the user agreement's test policy flag are always set to
                    // the same value.
                    LoginManager.pInstance._EnableGDPR = true;
                    LoginManager.pInstance.mUserAgreement.pTestUserPolicy = true;
                }
                else
                {
                    LoginManager.pInstance._EnableGDPR = false;
                    LoginManager.pInstance.mUserAgreement.pTestUserPolicy = false;
                }
                UiConsole.WriteLine("GDPR Set to " + (sw > 0));
            }
        }
    }

    private class DebugMask : Command
    {
        public DebugMask() : base("DebugMask")
        {

        }
        public override string Help()
        {
            return "DebugMask <mask> <1|0>";
        }
        /// <summary>
        /// Given a mask and a switch, "on" sets those bits with OR and "off" clears them with AND
        /// NOT: mask 4 on turns _Mask 1 into 5, and mask 4 off turns 5 back into 1. With fewer than
        /// two arguments, only the current mask is printed.
        /// </summary>
        public override void Execute(string[] args)
        {
            if (args != null && args.Length > 1)
            {
                uint mask = uint.Parse(args[0], System.Globalization.NumberStyles.Number);
                int on = int.Parse(args[1], System.Globalization.NumberStyles.Number);
                if (on != 0)
                {
                    UtDebug._Mask |= mask;
                }
                else
                {
                    UtDebug._Mask &= ~(mask);
                }

                UiConsole.WriteLine("DebugMask " + mask + ((on != 0) ? " added" : " cleared"));
            }
            UiConsole.WriteLine("DebugMask is " + UtDebug._Mask);
        }
    }

    /// <summary>
    /// Accepts only the exact strings 20, 100, 200 or 500. Any other argument, or none, does
    /// nothing beyond the log line.
    /// </summary>
    private class DodgeEnemies : Command
    {
        public DodgeEnemies() : base("DodgeEnemies")
        {

        }
        public override string Help()
        {
            return "DodgeEnemies";
        }
        public override void Execute(string[] args)
        {
            Debug.Log("DodgeEnemies Called");
            if (args != null && args.Length > 0 )
            {
                string[] DodgeEnemiesStr = { "20", "100", "200", "500" };
                for (int i=0; i < DodgeEnemiesStr.Length; i++)
                {
                    if(DodgeEnemiesStr[i].ToString() == args[0])
                    {
                        if(GameSettings.pInstance.pUserAchievement)
                        {
                            int intDodgeEnemies = int.Parse(DodgeEnemiesStr[i]);

                            // The stored count is capped at achievement group 0's MaxQuantity, but
                            // ProcessAchieveMents receives the uncapped value. With a maximum of
                            // 200, "500" stores 200 and reports 500.
                            if(intDodgeEnemies >= GameSettings.pInstance.pUserAchievement._AchGrp[0]._QuantityInfo.MaxQuantity)
                            {
                                // The key is the user's ID plus a fixed suffix, so each user keeps
                                // a separate stored count.
                                PlayerPrefs.SetInt(UserInfo.pInstance.UserID + "DodgeEnemies",
                                    GameSettings.pInstance.pUserAchievement._AchGrp[0]._QuantityInfo.MaxQuantity);
                            }
                            else
                            {
                                PlayerPrefs.SetInt(UserInfo.pInstance.UserID + "DodgeEnemies", intDodgeEnemies);
                            }

                            GameSettings.pInstance.pUserAchievement.ProcessAchieveMents(AchieveMentType.DodgeEnemies, intDodgeEnemies);
                        }
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same flow as DodgeEnemies, with the values 50, 100, 200 and 500, achievement group 1 and its
    /// own PlayerPrefs suffix.
    /// </summary>
    private class DestroyEnemies : Command
    {
        public DestroyEnemies() : base("DestroyEnemies")
        {

        }
        public override string Help()
        {
            return "DestroyEnemies";
        }
        public override void Execute(string[] args)
        {
            Debug.Log("DestroyEnemies Called");
            if (args != null && args.Length > 0)
            {
                string[] DestroyEnemiesStr = { "50", "100", "200", "500" };
                for (int i = 0; i < DestroyEnemiesStr.Length; i++)
                {
                    if (DestroyEnemiesStr[i].ToString() == args[0])
                    {
                        if (GameSettings.pInstance.pUserAchievement)
                        {
                            int intDestroyEnemies = int.Parse(DestroyEnemiesStr[i]);

                            if (intDestroyEnemies >= GameSettings.pInstance.pUserAchievement._AchGrp[1]._QuantityInfo.MaxQuantity)
                            {
                                PlayerPrefs.SetInt(UserInfo.pInstance.UserID + "DestroyEnemies", 
                                    GameSettings.pInstance.pUserAchievement._AchGrp[1]._QuantityInfo.MaxQuantity);
                            }
                            else
                            {
                                PlayerPrefs.SetInt(UserInfo.pInstance.UserID + "DestroyEnemies", intDestroyEnemies);
                            }

                            GameSettings.pInstance.pUserAchievement.ProcessAchieveMents(AchieveMentType.DestroyEnemies, intDestroyEnemies);
                        }
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same flow again, with the values 1, 5, 50, 100 and 200, achievement group 2 and the suffix
    /// "ChallePlayers".
    /// </summary>
    private class ChallengePlayers : Command
    {
        public ChallengePlayers() : base("ChallengePlayers")
        {

        }
        public override string Help()
        {
            return "ChallengePlayers";
        }
        public override void Execute(string[] args)
        {
            Debug.Log("ChallengePlayers Called");
            if (args.Length > 0 && args != null)
            {
                string[] ChallengePlayersStr = { "1", "5", "50", "100", "200" };
                for (int i = 0; i < ChallengePlayersStr.Length; i++)
                {
                    if (ChallengePlayersStr[i].ToString() == args[0])
                    {
                        if (GameSettings.pInstance.pUserAchievement)
                        {
                            int intChallengePlayers = int.Parse(ChallengePlayersStr[i]);

                            if (intChallengePlayers >= GameSettings.pInstance.pUserAchievement._AchGrp[2]._QuantityInfo.MaxQuantity)
                            {
                                PlayerPrefs.SetInt(UserInfo.pInstance.UserID + "ChallePlayers",
                                    GameSettings.pInstance.pUserAchievement._AchGrp[2]._QuantityInfo.MaxQuantity);
                            }
                            else
                            {
                                PlayerPrefs.SetInt(UserInfo.pInstance.UserID + "ChallePlayers", intChallengePlayers);
                            }

                            GameSettings.pInstance.pUserAchievement.ProcessAchieveMents(AchieveMentType.ChallengePlayers, intChallengePlayers);
                        }
                        break;
                    }
                }
            }
        }
    }

    private class AcceptChallenge : Command
    {
        public AcceptChallenge() : base("AcceptChallenge")
        {

        }
        public override string Help()
        {
            return "AcceptChallenge";
        }
        /// <summary>
        /// Ignores its arguments and reports one accepted challenge twenty times, checking
        /// pUserAchievement on each pass.
        /// </summary>
        public override void Execute(string[] args)
        {
            Debug.Log("AcceptChallenge Called");
            for (int i = 0; i < 20; i++)
            {
                if (GameSettings.pInstance.pUserAchievement)
                {
                    GameSettings.pInstance.pUserAchievement.ProcessAchieveMents(AchieveMentType.AcceptChallenges,0);
                }
            }
        }
    }

    private class BeatChallenge : Command
    {
        public BeatChallenge() : base("BeatChallenge")
        {

        }
        public override string Help()
        {
            return "BeatChallenge";
        }
        /// <summary>
        /// Ignores its arguments and reports a won challenge fifteen times.
        /// </summary>
        public override void Execute(string[] args)
        {
            Debug.Log("BeatChallenge Called");
            for (int i = 0; i < 15; i++)
            {
                if (GameSettings.pInstance.pUserAchievement)
                {
                    GameSettings.pInstance.pUserAchievement.ProcessAchieveMents(AchieveMentType.WinChallenges,0);
                }
            }
        }
    }

    private class BeatAddition : Command
    {
        public BeatAddition() : base("BeatAddition")
        {

        }
        public override string Help()
        {
            return "BeatAddition";
        }
        /// <summary>
        /// Sets the achievement object's _IsCheatActivated flag, then reports the result once. The
        /// other Beat commands for arithmetic topics follow the same two steps with their own
        /// achievement type.
        /// </summary>
        public override void Execute(string[] args)
        {
            Debug.Log("BeatAddition Called");
            GameSettings.pInstance.pUserAchievement._IsCheatActivated = true;
            GameSettings.pInstance.pUserAchievement.ProcessAchieveMents(AchieveMentType.BeatAddition, 0);
        }
    }

    private class BeatSubtraction : Command
    {
        public BeatSubtraction() : base("BeatSubtraction")
        {

        }
        public override string Help()
        {
            return "BeatSubtraction";
        }
        public override void Execute(string[] args)
        {
            Debug.Log("BeatSubtraction Called");
            GameSettings.pInstance.pUserAchievement._IsCheatActivated = true;
            GameSettings.pInstance.pUserAchievement.ProcessAchieveMents(AchieveMentType.BeatSubtraction, 0);
        }
    }

    private class BeatAdditionSubtraction : Command
    {
        public BeatAdditionSubtraction() : base("BeatAdditionSubtraction")
        {

        }
        public override string Help()
        {
            return "BeatAdditionSubtraction";
        }
        public override void Execute(string[] args)
        {
            Debug.Log("BeatAdditionSubtraction Called");
            GameSettings.pInstance.pUserAchievement._IsCheatActivated = true;
            GameSettings.pInstance.pUserAchievement.ProcessAchieveMents(AchieveMentType.BeatAdditionSubtraction, 0);
        }
    }

    private class BeatMultiplication : Command
    {
        public BeatMultiplication() : base("BeatMultiplication")
        {

        }
        public override string Help()
        {
            return "BeatMultiplication";
        }
        public override void Execute(string[] args)
        {
            Debug.Log("BeatMultiplication Called");
            GameSettings.pInstance.pUserAchievement._IsCheatActivated = true;
            GameSettings.pInstance.pUserAchievement.ProcessAchieveMents(AchieveMentType.BeatMultiplication, 0);
        }
    }

    private class BeatDivision : Command
    {
        public BeatDivision() : base("BeatDivision")
        {

        }
        public override string Help()
        {
            return "BeatDivision";
        }
        public override void Execute(string[] args)
        {
            Debug.Log("BeatDivision Called");
            GameSettings.pInstance.pUserAchievement._IsCheatActivated = true;
            GameSettings.pInstance.pUserAchievement.ProcessAchieveMents(AchieveMentType.BeatDivision, 0);
        }
    }

    private class BeatMultiplicationDivision : Command
    {
        public BeatMultiplicationDivision() : base("BeatMultiplicationDivision")
        {

        }
        public override string Help()
        {
            return "BeatMultiplicationDivision";
        }
        public override void Execute(string[] args)
        {
            Debug.Log("BeatMultiplicationDivision Called");
            GameSettings.pInstance.pUserAchievement._IsCheatActivated = true;
            GameSettings.pInstance.pUserAchievement.ProcessAchieveMents(AchieveMentType.BeatMultiplicationDivision, 0);
        }
    }

    private class BeatFractions : Command
    {
        public BeatFractions() : base("BeatFractions")
        {

        }
        public override string Help()
        {
            return "BeatFractions";
        }
        public override void Execute(string[] args)
        {
            Debug.Log("BeatFractions Called");
            GameSettings.pInstance.pUserAchievement._IsCheatActivated = true;
            GameSettings.pInstance.pUserAchievement.ProcessAchieveMents(AchieveMentType.BeatFractions, 0);
        }
    }

    private class BeatStandardForm : Command
    {
        public BeatStandardForm() : base("BeatStandardForm")
        {

        }
        public override string Help()
        {
            return "BeatStandardForm";
        }
        public override void Execute(string[] args)
        {
            Debug.Log("BeatStandardForm Called");
            GameSettings.pInstance.pUserAchievement._IsCheatActivated = true;
            GameSettings.pInstance.pUserAchievement.ProcessAchieveMents(AchieveMentType.BeatStandardForm, 0);
        }
    }

    private class FinishFullHealth : Command
    {
        public FinishFullHealth() : base("FinishFullHealth")
        {

        }
        public override string Help()
        {
            return "FinishFullHealth";
        }
        /// <summary>
        /// Reports FullHealth once without setting _IsCheatActivated, unlike the Beat commands for
        /// arithmetic topics.
        /// </summary>
        public override void Execute(string[] args)
        {
            Debug.Log("FinishFullHealth Called");
            GameSettings.pInstance.pUserAchievement.ProcessAchieveMents(AchieveMentType.FullHealth, 0);
        }
    }

    private class BeatBosses : Command
    {
        public BeatBosses() : base("BeatBosses")
        {

        }
        public override string Help()
        {
            return "BeatBosses";
        }
        /// <summary>
        /// Reports ten boss defeats and ignores its arguments.
        /// </summary>
        public override void Execute(string[] args)
        {
            Debug.Log("Beat Bosses Called");
            for (int i = 0; i < 10; i++)
            {
                if (GameSettings.pInstance.pUserAchievement)
                {
                    GameSettings.pInstance.pUserAchievement.ProcessAchieveMents(AchieveMentType.BossDefeated, 0);
                }
            }
        }
    }

    /// <summary>
    /// Keeps one console alive across scene loads. If the remembered object still carries a
    /// UiConsole, this newer object destroys itself. Otherwise the remembered object is destroyed,
    /// and this one takes its place and is marked DontDestroyOnLoad.
    /// </summary>
    void Awake()
    {
        if (mObject != null)
        {
            UiConsole c = mObject.GetComponent<UiConsole>();
            if (c != null)
            {
                Destroy(this.gameObject);
                return;
            }

            Destroy(mObject);
            mObject = null;
        }
        DontDestroyOnLoad(this.gameObject);
        mObject = this.gameObject;
    }

    /// <summary>
    /// Check if the touch is within 200 pixels of a corner. Returns 1 for lower left, 2 for upper left, 3 for lower right, 4 for upper right, 0 otherwise.
    /// </summary>
    private int LookAtTouch(Touch inTouch)
    {
        // Touch positions start at the bottom-left, so a low y means the bottom edge. Corners are
        // tested in order and the first hit wins, which matters on screens under 400 pixels tall
        // where regions overlap: at 300 pixels high, a touch at (50, 150) lies in both left
        // corners and returns 1.
        float len = 200f;
        if (inTouch.position.x > 0 && inTouch.position.x <= len
            && inTouch.position.y > 0 && inTouch.position.y <= len)
        {
            return 1;
        }
        if (inTouch.position.x > 0 && inTouch.position.x <= len
            && inTouch.position.y > (Screen.height - len) && inTouch.position.y <= Screen.height)
        {
            return 2;
        }
        if (inTouch.position.x > (Screen.width - len) && inTouch.position.x <= (Screen.width)
            && inTouch.position.y > (0 - len) && inTouch.position.y <= len)
        {
            return 3;
        }
        if (inTouch.position.x > (Screen.width - len) && inTouch.position.x <= (Screen.width)
            && inTouch.position.y > (Screen.height - len) && inTouch.position.y <= Screen.height)
        {
            return 4;
        }
        return 0;
    }

    /// <summary>
    /// Check if the console should be Enabled
    /// </summary>
    private void CheckConsole()
    {
        // Needs exactly four touches, one in each corner region, and acts at most once per second
        // of real time. The timer restarts whenever four touches are seen, even if they miss the
        // corners, and a held four-corner touch toggles again each second.
        float cur = Time.realtimeSinceStartup;
        if (Input.touchCount == 4 && cur > mLastInterval + 1)
        {
            bool t1 = false; // left lower
            bool t2 = false; // left upper
            bool t3 = false; // right lower
            bool t4 = false; // right upper
            mLastInterval = cur;
            for (int i = 0; i < Input.touchCount; ++i)
            {
                var r = LookAtTouch(Input.GetTouch(i));
                if (r == 1)
                {
                    t1 = true;
                }
                else
                if (r == 2)
                {
                    t2 = true;
                }
                else
                if (r == 3)
                {
                    t3 = true;
                }
                else
                if (r == 4)
                {
                    t4 = true;
                }
            }

            if (t1 && t2 && t3 && t4)
            {
                mEnabledConsole = !mEnabledConsole;
            }
        }
    }

    /// <summary>
    /// Runs the touch toggle, the resize drag and the open and close keys. Then, while the console
    /// is visible, it handles either one queued command or the key captured by OnGUI.
    /// </summary>
    void Update()
    {
        CheckConsole();
        if (_Sizing)
        {
            int mouseX = (int)Input.mousePosition.x;
            // Mouse y counts up from the bottom while GUI rectangles count down from the top, so y
            // is flipped. On a 1080-pixel screen a mouse y of 680 gives 400, and with _Rect.y at 0
            // the height becomes 400.
            int mouseY = Screen.height - (int)Input.mousePosition.y;
            _Rect.width = mouseX - _Rect.x;
            _Rect.height = mouseY - _Rect.y;
            if (Input.GetMouseButtonUp(0))
            {
                _Sizing = false;
            }
        }


        // Opening reads the keyboard directly, so it works before OnGUI has captured any key.
        // Outside the editor, the backquote must be released while left Shift and left Control are
        // held, and opening in the editor also unlocks the console.
        if (!UiConsole._Visible && Input.GetKeyUp(KeyCode.BackQuote))
        {
            if ((Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.LeftControl)) || Application.isEditor)
            {
                UiConsole._Visible = true;
                mSetInputFocus = true;
                if (Application.isEditor)
                {
                    mUnlocked = true;
                }
            }
        }
        else if (UiConsole._Visible && mKeyCode == KeyCode.BackQuote)
        {
            // Closing depends on mKeyCode from OnGUI, which is only captured while the window is
            // being drawn.
            UiConsole._Visible = false;
            mSetInputFocus = false;
            if (Application.isEditor)
            {
                mUnlocked = false;
            }
        }

        if (UiConsole._Visible)
        {
            // Queued commands take priority over typed input and run one per frame without the
            // unlock check. The entry line is cleared afterwards.
            if (mPendingCommands.Count > 0)
            {
                mCommand = mPendingCommands.Dequeue();
                AddCommandHistory(mCommand);
                WriteLine(mCommand);
                Execute(mCommand);
                mCommand = string.Empty;
                mCurIDx = mCommandHistory.Count;
            }
            else
            {
                if (mKeyCode == KeyCode.Return)
                {
                    // Taken before the command runs, so a command that throws is not run again next frame.
                    mKeyCode = KeyCode.None;
                    // Unlocked input runs as a command. Locked input is treated as a password, is
                    // never executed and is not added to the history.
                    if (mUnlocked)
                    {
                        AddCommandHistory(mCommand);
                        WriteLine(mCommand);
                        Execute(mCommand);
                    }
                    if (!mUnlocked)
                    {
                        // The entry is hashed and compared as a string with the configured value,
                        // so that value must be stored in the same text form that WsMD5Hash
                        // produces. With no configured password, both the missing-password line
                        // and the wrong-password line are written, since the comparison still
                        // runs.
                        string command = WsMD5Hash.GetMd5Hash(mCommand);
                        if (string.IsNullOrEmpty(ProductConfig.pInstance.ConsolePassword))
                        {
                            WriteLine("Console locked.  No password found.  Can't unlock");
                        }
                        if (command == ProductConfig.pInstance.ConsolePassword)
                        {
                            mUnlocked = true;
                            WriteLine("Console unlocked.");
                        }
                        else
                        {
                            WriteLine("Console locked.  Please enter correct password.");
                        }
                    }
                    // Clears the entry line and puts the history cursor one past the newest entry,
                    // so the next Up arrow recalls the line just entered. This also ends any
                    // resize drag.
                    mCommand = string.Empty;
                    mCurIDx = mCommandHistory.Count;
                    UiConsole._Sizing = false;
                }
                // Up and Down walk the history. With entries a and b the cursor starts at 2: Up
                // shows b then a, Down returns to b, and Down stops at the newest entry instead of
                // returning to an empty line.
                if (mKeyCode == KeyCode.UpArrow)
                {
                    if (mCurIDx > 0)
                    {
                        mCurIDx--;
                        mCommand = mCommandHistory[mCurIDx];
                    }
                }
                if (mKeyCode == KeyCode.DownArrow)
                {
                    if (mCurIDx < mCommandHistory.Count - 1)
                    {
                        mCurIDx++;
                        mCommand = mCommandHistory[mCurIDx];
                    }
                }

            }
            mKeyCode = KeyCode.None;
        }
    }

    /// <summary>
    /// Real time of the last four-touch check. Another toggle needs one more second to pass.
    /// </summary>
    public static float mLastInterval = 0;
    /// <summary>
    /// Gates all drawing in OnGUI. It is toggled by the four-corner touch and set by Start in the
    /// editor.
    /// </summary>
    public static bool mEnabledConsole = false;
    /// <summary>
    /// Once set, typed lines run as commands. Closing the console in the editor clears it again;
    /// elsewhere nothing in this class clears it.
    /// </summary>
    private static bool mUnlocked = false;
    /// <summary>
    /// The open state of the console. The window is drawn only when mEnabledConsole is also true.
    /// </summary>
    public static bool _Visible = false;
    /// <summary>
    /// Window position and size in GUI coordinates, starting at x 350 with 400 by 100 pixels.
    /// GUI.Window writes drag moves back into it on each pass.
    /// </summary>
    public static Rect _Rect = new Rect(350, 0, 400, 100);
    /// <summary>
    /// Height of one history line and of the entry row, used both for layout and for the scroll
    /// extent.
    /// </summary>
    public static int _LineSpaceInPixels = 20;

    /// <summary>
    /// Draws the window and stores the key of any KeyUp event for Update to read. A later KeyUp in
    /// the same frame overwrites an earlier one.
    /// </summary>
    void OnGUI()
    {
        if (mEnabledConsole)
        {
            if (UiConsole._Visible)
            {
                // Window id 0 identifies this window to Unity's GUI. The returned rect carries any
                // drag made during this pass.
                UiConsole._Rect = GUI.Window(0, UiConsole._Rect, DoConsoleWindow, "Command Console");

                if (Event.current != null && Event.current.type == EventType.KeyUp)
                {
                    mKeyCode = Event.current.keyCode;
                }
            }
        }
    }

    /// <summary>
    /// Lays out the window contents in window-local coordinates: preset size buttons, the close and
    /// resize buttons, an Execute button, the entry field and the scrolled history.
    /// </summary>
    void DoConsoleWindow(int wid)
    {
        int x = 0;
        int inset = 5;
        int h = 20;
        int ch = 0;
        for (x = 0; x < _ViewSizes.Length; ++x)
        {
            if (GUI.Button(new Rect(x * 50, 0, 50, 16), "View:" + x))
            {
                SetWindowSize((int)_ViewSizes[x].x, (int)_ViewSizes[x].y);
            }
        }

        if (GUI.Button(new Rect(_Rect.width - 20, 0, 20, 16), "X"))
        {
            UiConsole._Visible = false;
        }

        // RepeatButton returns true on every pass while it is held, which keeps _Sizing set.
        // Update clears the flag when the mouse button is released.
        if (GUI.RepeatButton(new Rect(_Rect.width - 32, (int)_Rect.height - _LineSpaceInPixels, 32, 32), "#"))
        {
            UiConsole._Sizing = true;
        }

        // Same unlock-or-password flow as the Return key in Update, except that it does not clear
        // _Sizing.
        if (GUI.Button(new Rect(_Rect.width * 0.5f, _Rect.height - 80f, 80, 32), "Execute"))
        {
            if (mUnlocked)
            {
                AddCommandHistory(mCommand);
                WriteLine(mCommand);
                Execute(mCommand);
            }
            if (!mUnlocked)
            {
                string command = WsMD5Hash.GetMd5Hash(mCommand);
                if (string.IsNullOrEmpty(ProductConfig.pInstance.ConsolePassword))
                {
                    WriteLine("Console locked.  No password found.  Can't unlock");
                }
                if (command == ProductConfig.pInstance.ConsolePassword)
                {
                    mUnlocked = true;
                    WriteLine("Console unlocked.");
                }
                else
                {
                    WriteLine("Console locked.  Please enter correct password.");
                }
            }
            mCommand = string.Empty;
            mCurIDx = mCommandHistory.Count;
        }


        GUI.SetNextControlName(TEXT_CONTROL_NAME);
        // TextField returns the edited text on each pass, so mCommand always holds what is shown,
        // and Update reads it when Return is captured.
        mCommand = GUI.TextField(new Rect(inset, (int)_Rect.height - _LineSpaceInPixels, _Rect.width - inset - 30, 20), mCommand);

        // Focus is requested only once after opening, so the user can click away afterwards.
        if (mSetInputFocus)
        {
            mSetInputFocus = false;
            GUI.FocusControl(TEXT_CONTROL_NAME);
        }


        // Keeps the newest line in view while the history is pinned. The view height is the window
        // height minus the entry row and the top button row: with height 100 and 10 lines,
        // scrollSize is 200, the view is 60 and distFromEnd is 140.
        float scrollSize = UiConsole._LineSpaceInPixels * UiConsole.mDisplayHistory.Count;
        
        float distFromEnd = scrollSize - ((int)_Rect.height - _LineSpaceInPixels - h);
        if (mShowEnd)
        {
            mScrollPos.y = distFromEnd;
        }
        
        // GUI.changed is cleared first so that, after BeginScrollView, it reports only a scroll
        // made in this pass. Scrolling down to within 10 pixels of the end pins the view again,
        // and any upward scroll unpins it.
        GUI.changed = false;
        float curScrollPos = mScrollPos.y;
        mScrollPos = GUI.BeginScrollView(new Rect(0, h, _Rect.width - inset, (int)_Rect.height - _LineSpaceInPixels - h), mScrollPos,
            new Rect(0, 0, UiConsole._Rect.width - 40f, scrollSize));
        
        if (GUI.changed)
        {
            if (mScrollPos.y >= curScrollPos)
            {
                mShowEnd = mScrollPos.y >= (distFromEnd - 10f);
            }
            else {
                mShowEnd = false;
            }
        }

        // Lines are stacked at _LineSpaceInPixels steps, matching the scrollSize computed above.
        for (x = 0; x < mDisplayHistory.Count; ++x)
        {
            GUI.Label(new Rect(inset, ch, _Rect.width - inset, 20), mDisplayHistory[x]);
            ch += UiConsole._LineSpaceInPixels;
        }
        GUI.EndScrollView();
        // DragWindow with no rectangle makes the whole window a drag area. It is called after the
        // controls so they receive their clicks first.
        GUI.DragWindow();
    }

    /// <summary>
    /// Runs one line. Empty input does nothing, "?" as the first word lists the commands, and
    /// otherwise the first registered command that matches gets the leftover words. An exception
    /// thrown by a command passes up to Update or DoConsoleWindow.
    /// </summary>
    private void Execute(string s)
    {
        if (s.Length == 0)
        {
            return;
        }
        // Leading or repeated spaces produce empty tokens, and an empty token prefix-matches any
        // key. So " Help" becomes {"", "Help"} and still reaches the Help command, with "Help"
        // left over as an argument.
        mCommandKeys = s.Split(' ');
        if (mCommandKeys.Length == 0)
        {
            return;
        }

        if (mCommandKeys[0] == "?")
        {
            ShowHelp();
            return;
        }

        foreach(Command c in mCommandList)
        {
            string[] args = c.IsMatch(mCommandKeys);
            if (args != null)
            {
                c.Execute(args);
                return;
            }
        }
        // Reached when no command matched. This includes a known command given too few words, such
        // as "Set Console" without "Size".
        WriteLine("!!!ERROR!!! Invalid command.");
    }

}//UiConsole

/*
 * Registers two debug console commands when the component starts: one sets TutorialManager's
 * ignore-completed-check flag from its first argument, and the other clears stored tutorial
 * progress through ProductData.
 */
using UnityEngine;

public class TutorialMgrConsole : MonoBehaviour
{
    void Start()
    {

        UiConsole.AddCommand(new CompletedCheck());
        UiConsole.AddCommand(new ResetData());
    }

    class CompletedCheck : UiConsole.Command
    {
        public CompletedCheck() : base("Tutorial Completed Check") { }
        public override string Help()
        {
            return "Tutorial Completed Check 1/0";
        }

        public override void Execute(string[] args)
        {
            // The flag is cleared first, so any argument other than exactly "1" (none, null, "0"
            // or anything else) leaves it false.
            TutorialManager.mIgnoreCompletedCheck = false;
            if (args != null && args.Length > 0 && args[0] == "1")
            {
                    TutorialManager.mIgnoreCompletedCheck = true;
            }

            UiConsole.WriteLine("---- Tutorial Completed Check siwtched to " + TutorialManager.mIgnoreCompletedCheck);
        }
    }

    class ResetData : UiConsole.Command
    {
        public ResetData() : base("Tutorial Completed Reset") { }
        public override string Help()
        {
            return "Tutorial Completed Reset";
        }

        public override void Execute(string[] args)
        {
            // The confirmation line below is printed after this call with no check of its result.
            ProductData.ResetTutorial();

            UiConsole.WriteLine("---- Tutorial Completion Data reseted ");
        }
    }

}

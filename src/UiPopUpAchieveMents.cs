/*
 * Achievement pop-up that slides in with a text, stays for mSecToWait seconds and then slides out.
 * StartSliding sets the text and shows the panel. The SlideInEnd callback starts the timer that
 * Update advances, and Update hides the panel when time is up. The SlideOutEnd callback then sets
 * the completed flag for callers that poll IsSlidingCompleted.
 */
using UnityEngine;



public class UiPopUpAchieveMents : UiInterface
{
    float _SecElapsed = 0f;
    bool _StartTimer = false;
    bool _IsSliding = false;
    bool _IsSlidingCompletd = false;

    public int mAchTexId;
    public float mSecToWait;
    public string mAchTex = string.Empty;

    public bool IsSliding {
        get {
            return _IsSliding;
        }
    }

    public bool IsSlidingCompleted {
        get {
            return _IsSlidingCompletd;
        }
    }

    public override void Start()
    {
        base.Start();
    }

    public void StartSliding() {
        UiItem AchieveMentCompleteTexture = FindItem("AchieveMentCompleteTexture");
        // The text item is a child of the AchieveMentCompleteTexture item, not a top-level item.
        UiItem AchieveMentText = AchieveMentCompleteTexture.FindChildItem("AchieveMentText");

        AchieveMentText.SetText(mAchTex);
        Show(true);
        _IsSliding = true;
    }

    public override void SlideInEnd()
    {
        base.SlideInEnd();
        // The timer starts only once the slide-in has finished, so mSecToWait counts fully visible
        // time.
        _StartTimer = true;
    }

    public override void SlideOutEnd()
    {
        base.SlideOutEnd();
        _IsSlidingCompletd = true;
    }

    public override void Update()
    {
        base.Update();
        if(_StartTimer) {
            _SecElapsed += Time.deltaTime;
            // The comparison is strict: with mSecToWait at 2, the panel hides on the first frame
            // whose total goes past 2 s. The elapsed time resets so the pop-up can be reused.
            if(_SecElapsed > mSecToWait) {
                Show(false);
                _StartTimer = false;
                _SecElapsed = 0f;
            }
        }
    }
}

/*
 * Pairs a letter index header with a scrolling phrase list on the same GameObject. Picking a
 * header letter scrolls the list to phrases starting there. The list builds its items from a
 * PhraseList and shows as an exclusive drop-down. Choosing a phrase hides the list and passes the
 * item to the parent UiDropDown.
 */
using UnityEngine;

public class UiPhraseListHeaderMenu : UiScrollMenu
{
    private UiMenu mPhraseListMenu;	// the entire scrollable phrase list

    public override void Initialize(UiInterface parentUI)
    {
        base.Initialize(parentUI);
        mPhraseListMenu = GetComponent<UiPhraseListMenu>();
        DisableSwipe(true);
    }

    public override void ProcessSelected(UiItem item, int idx)
    {
        base.ProcessSelected(item, idx);

        if (item.GetName() == "TxtPhraseSym")
        {
            // The symbol entry jumps to the top of the list.
            mPhraseListMenu.SetTopItemIdx(0);
        }
        else
        {
            string letter = item.GetName().Substring(9);	// remove "TxtPhrase"
            SetTopItemFromLetter(letter);
        }
    }

    /// <summary>
    /// Scrolls to the first phrase whose upper-cased first character equals the letter, or else to
    /// the first that sorts after it. For example, letter "m" with phrases "Hello" and "Nice" stops
    /// at index 1. Each phrase text must be non-empty, since its first character is read.
    /// </summary>
    private void SetTopItemFromLetter(string letter)
    {
        if (mPhraseListMenu == null || string.IsNullOrEmpty(letter))
            return;

        int numItems = mPhraseListMenu.GetNumItems();
        letter = letter.ToUpper();
        char firstLetter = letter[0];
        for (int i = 0; i < numItems; i++)
        {
            string phraseText = mPhraseListMenu.FindItemAt(i).GetText();
            phraseText = phraseText.ToUpper();
            char phraseFirstLetter = phraseText[0];
            if (phraseFirstLetter == firstLetter)
            {
                mPhraseListMenu.SetTopItemIdx(i);
                return;
            }
            else if (phraseFirstLetter > firstLetter)
            {
                mPhraseListMenu.SetTopItemIdx(i);
                return;
            }
        }

        // With no later phrase, it shows the last page: 30 items at 8 per page gives top index 22.
        int lastItemIdx = numItems - mPhraseListMenu.GetNumItemsPerPage();
        mPhraseListMenu.SetTopItemIdx(lastItemIdx);
    }
}

public class UiPhraseListMenu : UiScrollMenu
{
    public string _BackgroundName;
    public PhraseList pPhraseList = null;

    public bool _CloseOnMouseUp = true;

    private UiItem mBackground;
    private UiMenu mHeaderMenu;

    public bool pIsReady { get { return (pPhraseList != null); } }

    public override void Initialize(UiInterface parentUI)
    {
        base.Initialize(parentUI);
        mBackground = mParentInterface.FindItem(_BackgroundName);
        mHeaderMenu = GetComponent<UiPhraseListHeaderMenu>();

        // Phrases may arrive before or after Initialize, and whichever comes second loads them.
        if (pIsReady)
            LoadPhrases();
    }

    public void OnPhraseListReady(PhraseList phrases)
    {
        pPhraseList = phrases;
        // Without a parent yet, Initialize will load the phrases later.
        if (mParentInterface)
            LoadPhrases();
    }

    private void LoadPhrases()
    {
        if (pIsReady)
        {
            // Removed phrases are skipped, and each shown phrase copies the TxtPhrase template
            // with its ID as int user data.
            foreach (MessagePhrase p in pPhraseList.Phrases)
            {
                if (p.Removed)
                    continue;

                UiItem txtPhrase = mParentInterface.DuplicateItem("TxtPhrase");
                txtPhrase.SetVisibility(true);
                txtPhrase.SetText(p.Text);
                txtPhrase.SetUserDataInt(p.ID);
                
                AddItem(txtPhrase);
            }
        }
    }

    public override void Show(bool show)
    {
        base.Show(show);
        mHeaderMenu.Show(show);
        // The parent is made exclusive while shown, and exclusivity is cleared on hide.
        if (_CloseOnMouseUp)
        {
            if (show)
                UiInterface.SetExclusive(mParentInterface, null);
            else
                UiInterface.SetExclusive(null, null);
        }
        if (mBackground != null)
        {
            mBackground.SetVisibility(show);
        }
    }

    public override void ProcessSelected(UiItem item, int idx)
    {
        base.ProcessSelected(item, idx);

        // Hides the list before handing the chosen item to the parent, which must be a UiDropDown.
        Show(false);
        ((UiDropDown)mParentInterface).ProcessDropDownSelection(item);

        // Resets input so the selecting click is not read again this frame.
        Input.ResetInputAxes();
    }
}

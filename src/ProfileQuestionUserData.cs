/*
 * Pairs a profile question with its answer and a loaded flag.
 */
using UnityEngine;

public class ProfileQuestionUserData : UiItemUserData
{
    public ProfileQuestion _QData;
    public ProfileAnswer _AData;

    public bool pLoaded = false;
}

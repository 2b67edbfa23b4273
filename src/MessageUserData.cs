/*
 * Per-item user data pairing a Message with a flag marking it loaded.
 */
using UnityEngine;

public class MessageUserData : UiItemUserData
{
    public Message _Data = null;
    public bool pLoaded = false;
};

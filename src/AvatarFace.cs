/*
 * Delegate type for handing back a photo texture plus caller-supplied user data.
 */
using UnityEngine;

public delegate void AvPhotoCallback(Texture tex, object inUserData);

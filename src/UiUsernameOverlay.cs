/*
 * An empty UiInterface subclass that adds no members of its own.
 */
using UnityEngine;

public class UiUsernameOverlay : UiInterface
{
}

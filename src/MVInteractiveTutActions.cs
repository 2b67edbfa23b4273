/*
 * Serializable set of actions; NONE is 0 and so the default.
 */
using System;

[Serializable]
public enum MVInteractiveTutActions
{
	NONE,
	FLASH,
	SHOW,
	ENABLE,
	DISABLE,
	VISIBLE,
	INVISIBLE,
	INTERACTIVE,
	NOT_INTERACTIVE
}

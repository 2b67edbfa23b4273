using System;

/// <summary>
/// The user names used on this device.
/// </summary>
public static class UserNameList
{
	public static void Save()
	{
		throw new NotImplementedException("registration: next issue");
	}
}

using System;

/// <summary>
/// Asynchronous web downloads.
/// </summary>
public static class UtWWWAsync
{
	public static void KillAsyncLoads()
	{
		throw new NotImplementedException("UtWWWAsync.KillAsyncLoads: web downloads (later job)");
	}
}

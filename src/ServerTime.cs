using System;

/// <summary>
/// The server's clock, against which challenge expiry dates are compared.
/// </summary>
public static class ServerTime
{
	public static DateTime pCurrentTime
	{
		get { throw new NotImplementedException("server time comes with the server stand-in: next issue"); }
	}
}

using System;

/// <summary>
/// The player's game money.
/// </summary>
public static class Money
{
	public static void InitDefault()
	{
		throw new NotImplementedException();
	}

	public static void AddMoney(int inAmount, bool inSave)
	{
		throw new NotImplementedException();
	}
}

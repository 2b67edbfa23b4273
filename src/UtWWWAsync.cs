using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Asynchronous web downloads. A fetch runs in the background; Update (the resource loader calls it
/// each frame) hands each finished one to its callback: the bytes, or null when they can't be had.
/// </summary>
public static class UtWWWAsync
{
	private static HttpClient mClient = new HttpClient();
	private static CancellationTokenSource mCancel = new CancellationTokenSource();
	private static Dictionary<Task<byte[]>, Action<byte[]>> mLoads = new Dictionary<Task<byte[]>, Action<byte[]>>();

	public static void Load(string inURL, Action<byte[]> inCallback)
	{
		CancellationToken cancel = mCancel.Token;
		mLoads.Add(Task.Run(() => mClient.GetByteArrayAsync(inURL, cancel)), inCallback);
	}

	public static void Update()
	{
		foreach (KeyValuePair<Task<byte[]>, Action<byte[]>> load in new List<KeyValuePair<Task<byte[]>, Action<byte[]>>>(mLoads))
		{
			if (load.Key.IsCompleted)
			{
				mLoads.Remove(load.Key);
				load.Value(load.Key.IsCompletedSuccessfully ? load.Key.Result : null);
			}
		}
	}

	/// <summary>
	/// Stops the fetches still under way; their callbacks are not called.
	/// </summary>
	public static void KillAsyncLoads()
	{
		mCancel.Cancel();
		mCancel = new CancellationTokenSource();
		mLoads.Clear();
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sound clips on channels grouped in named pools ("SFX_Pool", "Music_Pool", "VO_Pool" ...).
/// A pool can be muted or stopped as a whole. The engine stand-in outputs no audio, so a channel
/// only keeps its state: it stays in its pool until it is stopped.
/// </summary>
public static class SnChannel
{
	private const string DEFAULT_POOL = "DEFAULT_POOL";

	private static Dictionary<string, bool> mMutedPools = new Dictionary<string, bool>();
	private static List<SnIChannel> mChannels = new List<SnIChannel>();

	public static SnIChannel Play(AudioClip inClip, bool inForce)
	{
		return Play(inClip, DEFAULT_POOL, 0, inForce, null);
	}

	public static SnIChannel Play(AudioClip inClip, int inPriority, bool inForce)
	{
		return Play(inClip, DEFAULT_POOL, inPriority, inForce, null);
	}

	public static SnIChannel Play(AudioClip inClip, string inPool, bool inForce)
	{
		return Play(inClip, inPool, 0, inForce, null);
	}

	public static SnIChannel Play(AudioClip inClip, string inPool, bool inForce, GameObject inEventObject)
	{
		return Play(inClip, inPool, 0, inForce, inEventObject);
	}

	public static SnIChannel Play(AudioClip inClip, string inPool, int inPriority, bool inForce)
	{
		return Play(inClip, inPool, inPriority, inForce, null);
	}

	/// <summary>
	/// Starts the clip on a new channel of the pool. Pools have no channel limit here, so priority
	/// and force never have to take a channel away from another sound. The event object gets
	/// OnSnEvent(SnEvent) when the channel stops.
	/// </summary>
	public static SnIChannel Play(AudioClip inClip, string inPool, int inPriority, bool inForce, GameObject inEventObject)
	{
		return AddChannel(inPool, inEventObject);
	}

	/// <summary>
	/// Plays the clips one after another on one channel.
	/// </summary>
	public static SnIChannel Play(AudioClip[] inClips, string inPool, int inPriority, bool inForce, GameObject inEventObject)
	{
		return AddChannel(inPool, inEventObject);
	}

	public static void StopPool(string inPool)
	{
		foreach (SnIChannel channel in mChannels.FindAll(c => c.pPool == inPool))
		{
			channel.Stop();
		}
	}

	/// <summary>
	/// The mute state is kept per pool, so channels started later in a muted pool are muted too.
	/// </summary>
	public static void MutePool(string inPool, bool inMute)
	{
		mMutedPools[inPool] = inMute;
		foreach (SnIChannel channel in mChannels)
		{
			if (channel.pPool == inPool)
			{
				channel.pMute = inMute;
			}
		}
	}

	private static SnIChannel AddChannel(string inPool, GameObject inEventObject)
	{
		SnIChannel channel = new SnIChannel(inPool, inEventObject);
		bool muted;
		channel.pMute = mMutedPools.TryGetValue(inPool, out muted) && muted;
		mChannels.Add(channel);
		return channel;
	}

	/// <summary>
	/// Called by a channel when it stops.
	/// </summary>
	internal static void RemoveChannel(SnIChannel inChannel)
	{
		mChannels.Remove(inChannel);
	}
}

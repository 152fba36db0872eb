// Stand-in for the AdColony plugin (old static API). Every configured zone has a video ready; a
// shown video starts and finishes at once, raising the callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AdColony
{
	private static readonly HashSet<string> zones = new HashSet<string>();

	public static Action OnVideoStarted;
	public static Action<bool> OnVideoFinished;

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
		zones.Clear();
		zones.UnionWith(zoneIds);
	}

	public static bool IsVideoAvailable(string zoneId)
	{
		return zones.Contains(zoneId);
	}

	public static bool ShowVideoAd(string zoneId)
	{
		if (!IsVideoAvailable(zoneId))
			return false;
		Debug.Log("AdColony video: " + zoneId);
		OnVideoStarted?.Invoke();
		OnVideoFinished?.Invoke(true);
		return true;
	}
}

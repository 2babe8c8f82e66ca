// Stand-in for the ad service (AdsManager): shows no ads; logs and records each request.
using System.Collections.Generic;
using UnityEngine;

public static class AdsManager
{
	public static readonly List<string> Requests = new List<string>();

	public static void ShowBanner() { Request("ShowBanner"); }
	public static void HideBanner() { Request("HideBanner"); }
	public static void Show_Interstitial_Ad() { Request("Show_Interstitial_Ad"); }

	static void Request(string what)
	{
		Requests.Add(what);
		Debug.Log("Ads: " + what);
	}
}

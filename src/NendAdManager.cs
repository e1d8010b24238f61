/*
 * Static ad entry points; Hide forwards to UnityAdsManager.Hide, which deactivates the ad button.
 */
using UnityEngine;

public class NendAdManager{
	public static void InitNendAd(){
	}

	public static void Show(){
	}

	public static void Hide(){
		UnityAdsManager.Hide ();
	}
	public static void BannerShow(){
	}
	public static void BannerHide(){
	}
}

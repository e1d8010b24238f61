/*
 * Initializes Unity Ads once and wires a Canvas button named UnityAds to play an ad. Check reports
 * whether an ad is ready and more than SHOWTIME seconds have passed since initialization or the
 * last Show call.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
public class UnityAdsManager {

	private const int SHOWTIME = 1800;//30分

	private static GameObject btnObj;
	private static Button btn;
	private static bool isInit = true;
	private static DateTime showTime;

	public static void InitAds(){
		if(isInit){
			Advertisement.Initialize ("UNITY_ADS_GAME_ID", false);
			isInit = false;
			showTime = DateTime.Now;
		}
	}
	public static void InitMenu(){
		// Needs a GameObject named Canvas with a child named UnityAds that holds a Button;
		// otherwise the lookup throws.
		btnObj = GameObject.Find("Canvas").transform.FindChild("UnityAds").gameObject;
		btn = btnObj.GetComponent<Button>();
		btn.onClick.AddListener (() => OnClick());
	}
	public static bool Check(){
		return Advertisement.isReady() && (DateTime.Now - showTime).TotalSeconds > SHOWTIME;
	}
	public static void Show(){
		showTime = DateTime.Now;

	}
	public static void Hide(){
		btnObj.SetActive (false);
	}


	public static void OnClick() {
		Advertisement.Show();
	}
}

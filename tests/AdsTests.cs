/*
 * Checks the ad manager: repeated initialisation, the thirty-minute gap that Check reports between
 * shows, and the menu's ad button, which shows one ad per click until NendAdManager.Hide takes the
 * button away.
 */
using System;
using System.Reflection;
using UnityEngine.Advertisements;
using Xunit;

public class AdsTests
{
	[Fact]
	public void AdsInitialiseOnceAndAreDueOnlyThirtyMinutesAfterTheLastShow()
	{
		TestUtil.NewGame();
		UnityAdsManager.InitAds();
		int calls = Advertisement.Calls.Count;
		// A second InitAds must record no further Advertisement call, and exactly one Initialize
		// call may be present.
		UnityAdsManager.InitAds();
		Assert.Equal(calls, Advertisement.Calls.Count);
		Assert.Single(Advertisement.Calls, c => c.StartsWith("Initialize,"));

		FieldInfo showTime = typeof(UnityAdsManager).GetField("showTime", BindingFlags.NonPublic | BindingFlags.Static);
		UnityAdsManager.Show();
		Assert.False(UnityAdsManager.Check());
		// Moving the private last-show time back 29 minutes is still too soon; 31 minutes makes an
		// ad due.
		showTime.SetValue(null, DateTime.Now.AddMinutes(-29));
		Assert.False(UnityAdsManager.Check());
		showTime.SetValue(null, DateTime.Now.AddMinutes(-31));
		Assert.True(UnityAdsManager.Check());
		UnityAdsManager.Show();
		Assert.False(UnityAdsManager.Check());
	}

	[Fact]
	public void MenuAdButtonShowsAnAdUntilHidden()
	{
		TestUtil.NewGame();
		TestUtil.Run("scene menu");
		string output = TestUtil.Run("click Canvas/UnityAds");
		Assert.Single(output.Split('\n'), line => line == "Advertisement.Show");
		Assert.DoesNotContain("click: no active button", output);

		NendAdManager.Hide();
		Assert.Null(Player.Find("Canvas/UnityAds"));
		Assert.Contains("click: no active button", TestUtil.Run("click Canvas/UnityAds"));
	}
}

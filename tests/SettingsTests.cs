/*
 * Drives a playing game through the settings panel with tap, wait and tilt commands. It checks the
 * rendered scene text, the ad log, button colliders and the background's position. The second test
 * also switches sound and gyro off and back on.
 */
using UnityEngine;
using Xunit;

public class SettingsTests
{
	const string Interstitial = "Ads: i-mobile interstitial shown";

	[Fact]
	public void SettingPanelWithIconAdGreyedButtonsAndEveryThirdOpeningAnInterstitial()
	{
		// With iReviewFlg set to 1, the Review button refuses its tap, while Twitter's collider
		// stays enabled.
		GameRun run = GameRun.Playing(() => PlayerPrefs.SetInt("iReviewFlg", 1));
		string panel = run.Do("tap BtnSettingWigdet", "wait 0.1").Show();
		Assert.Contains("SettingPanel(Clone)", panel);
		Assert.DoesNotContain("CharaStand(Clone)", panel);
		Assert.DoesNotContain("Counter1(Clone)", panel);
		Assert.Contains("Ads: banner shown (ZucksAdStartShowRelativeBanner)", run.Log.ToString());
		run.Do("tap Review");
		Assert.Contains("Review can't be tapped", run.Log.ToString());
		Assert.True(GameRun.Find("Twitter").GetComponent<BoxCollider>().enabled);

		string play = run.Do("tap Close", "wait 0.1").Show();
		Assert.DoesNotContain("SettingPanel(Clone)", play);
		Assert.Contains("CharaStand(Clone)", play);
		Assert.Contains("Counter1(Clone)", play);
		Assert.Contains("BtnSettingWigdet(Clone)", play);
		Assert.Contains("Ads: banner hidden (ZucksAdStartShowRelativeBanner)", run.Log.ToString());
		Assert.True(run.Shell.Tap("Item1"));

		// The opening at 13 is the first, so this is the second and shows no interstitial yet; the
		// one at 32 is the third and brings it.
		run.Do("tap BtnSettingWigdet", "wait 0.1", "tap Close", "wait 0.1");
		Assert.DoesNotContain(Interstitial, run.Log.ToString());
		run.Do("tap BtnSettingWigdet", "wait 0.1");
		Assert.Contains(Interstitial, run.Log.ToString());
	}

	[Fact]
	public void SoundOffStopsAllAndOnPlaysBgmGyroOffStopsFollowingTheTilt()
	{
		GameRun run = GameRun.Playing();
		string off = run.Do("tap BtnSettingWigdet", "wait 0.1", "tap Sound", "wait 0.1").Show();
		Assert.Contains("Sound sprite=button_off", off);
		// The leading space matches any source's playing state, so with sound off no line at all
		// may say something plays.
		Assert.DoesNotContain(" playing", off);
		string on = run.Do("tap Sound", "wait 0.1").Show();
		Assert.Contains("Sound sprite=button_on", on);
		Assert.Matches("BGM[123] playing", on);

		GameObject bg = GameRun.Find(PlayerPrefs.GetString("sBgName"));
		float x = bg.transform.localPosition.x;
		run.Do("tilt 0.5 0", "wait 0.1");
		float tilted = bg.transform.localPosition.x;
		Assert.True(tilted > x);
		// With the gyro off, a tilt the other way leaves the background where the first tilt put
		// it.
		Assert.Contains("Gyro sprite=button_off", run.Do("tap Gyro", "tilt -0.5 0", "wait 0.1").Show());
		Assert.Equal(tilted, bg.transform.localPosition.x);
		Assert.Contains("Gyro sprite=button_on", run.Do("tap Gyro", "wait 0.1").Show());
		// Turning the gyro back on picks up the -0.5 tilt still held, so the background ends left
		// of where it started.
		Assert.True(bg.transform.localPosition.x < x);
	}
}

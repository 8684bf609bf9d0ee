using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void TitleThenPlayWithBannerBgmAndFeverButtons()
	{
		// iFeverNum 2 is what the fever button shows once play begins.
		GameRun run = new GameRun(() => { PlayerPrefs.SetInt("iTutorialEndFlg", 1); PlayerPrefs.SetInt("iItem0Break", 1); PlayerPrefs.SetInt("iFeverNum", 2); }).Do("wait 0.5");
		string title = run.Show();
		Assert.Contains("Title(Clone)", title);
		Assert.Contains("Logo(Clone)", title);
		Assert.Matches("Bg[123]\\(Clone\\)", title);
		Assert.Matches("BGM[123] playing", title);
		Assert.Contains("Ads: banner shown", run.Log.ToString());
		// during the title the seals' colliders are off and dummyColliderFull covers the screen: nothing is taken
		run.Do("tap Item1", "tap BtnSettingWigdet", "wait 0.1");
		Assert.False(GameRun.Find("Item1").GetComponent<BoxCollider>().enabled);
		Assert.Contains("Item1 is covered by dummyColliderFull", run.Log.ToString());
		Assert.Contains("BtnSettingWigdet is covered by dummyColliderFull", run.Log.ToString());
		Assert.DoesNotContain("SettingPanel", run.Show());
		Assert.Equal(0, PlayerPrefs.GetInt("iItem 1TapValue"));

		// the title voice (no clip: its source is made, and ends within the frame), then the title fades
		bool voice = false;
		// 45 frames of 0.0334 s is about 1.5 s. The voice source may last a single frame, so every
		// frame is checked.
		for (int i = 0; i < 45; i++)
		{
			voice |= System.Text.RegularExpressions.Regex.IsMatch(run.Do("wait 0.0334").Show(), "System/Title[12]");
		}
		Assert.True(voice);
		// The alpha is between 0.1 and 0.9, so the title is mid-fade.
		Assert.Matches("Title\\(Clone\\) sprite=title alpha=0\\.[1-9]", run.Do("wait 1.7").Show());

		string play = run.Do("wait 4").Show();
		Assert.DoesNotContain("Title(Clone)", play);
		Assert.Contains("BtnSettingWigdet(Clone)", play);
		Assert.Contains("FeverBtn(Clone)", play);
		Assert.Contains("text=\"2\"", play);
		// After the title the seals and the settings button take taps again.
		Assert.True(run.Shell.Tap("Item1"));
		Assert.True(run.Shell.Tap("BtnSettingWigdet"));
		Assert.Contains("SettingPanel(Clone)", run.Do("wait 0.1").Show());
	}
}

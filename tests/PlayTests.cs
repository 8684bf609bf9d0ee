/*
 * Checks the play loop below the bosses: the tutorial, seal taps and breaking, spoken lines with
 * faces, idle motion, the fairy, and the video and omikuji panels. Sprite and Text read a found
 * object's widget. Line matches a played voice number to its row in a CSV resource. Watch gathers
 * every tree line over many small frames to catch states too short for a single Show. Random is
 * seeded with 7 by GameRun, so picks such as voices and targets repeat from run to run.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class PlayTests
{
	/// <summary>
	/// A path that finds nothing makes GetComponent throw a NullReferenceException, which fails the
	/// test.
	/// </summary>
	static string Sprite(string path)
	{
		return GameRun.Find(path).GetComponent<UISprite>().spriteName;
	}

	static string Text(string path)
	{
		return GameRun.Find(path).GetComponent<UILabel>().text;
	}

	// The line that played: the voice named in the tree, then its row in the game's CSV file.
	static string[] Line(string show, string csv, string voice)
	{
		// "ItemTap/ItemTapVoice12 playing" gives "12". With no match the group value is empty,
		// which the assert rejects.
		string no = Regex.Match(show, voice + "(\\d+) playing").Groups[1].Value;
		Assert.NotEqual("", no);
		string rows = (Resources.Load("CSV/" + csv) as TextAsset).text;
		// Trimming drops a trailing "\r" before the split on commas. The first row whose first
		// column equals the number is returned, and First throws if none does.
		return rows.Split('\n').Select(row => row.Trim().Split(',')).First(row => row[0] == no);
	}

	// Every line the screen showed while waiting, a frame at a time.
	static HashSet<string> Watch(GameRun run, float seconds)
	{
		HashSet<string> seen = new HashSet<string>();
		// Thirty steps of 0.0334 s per second, so 38 seconds gives 1140 steps, about 38.1 s of
		// game time.
		for (int i = (int)(seconds * 30); i > 0; i--)
		{
			// Lines are trimmed so the tree's indentation does not keep equal lines apart.
			seen.UnionWith(run.Do("wait 0.0334").Show().Split('\n').Select(line => line.Trim()));
		}
		return seen;
	}

	[Fact]
	public void TutorialBreaksItem0ThenOpensTheSeals()
	{
		// A fresh save without Playing, so the tutorial on Item0 runs.
		GameRun run = new GameRun().Do("wait 6");
		Assert.Contains("TutorialPanel(Clone) sprite=Tutorial1", run.Show());
		Assert.DoesNotContain("Counter1", run.Show());
		Vector3 hitodama = GameRun.Find("Item0/Parts2").transform.position;
		run.Do("tap Item0", "wait 1");
		Assert.NotEqual(hitodama, GameRun.Find("Item0/Parts2").transform.position);
		// One tap leaves 19, so Item0 starts at 20.
		Assert.Equal("19", Text("Counter0/Number"));

		for (int i = 0; i < 15; i++)
		{
			run.Do("tap Item0");
		}
		// Sixteen taps in all break Item0. Four taps on its broken form then set off the break
		// effect.
		run.Do("wait 1", "tap Item0_Break", "tap Item0_Break", "tap Item0_Break", "tap Item0_Break", "wait 0.1");
		Assert.Contains("BreakEffect(Clone)", run.Show());
		string end = run.Do("wait 6").Show();
		Assert.Contains("TutorialEndPanel(Clone) sprite=Tutorial2", end);
		Assert.DoesNotContain("Item0_Break", end);
		Assert.DoesNotContain("Counter0", end);

		string step = run.Do("tap TutorialEndPanel").Show();
		Assert.Contains("TutorialEndPanel(Clone) sprite=Tutorial3", step);
		Assert.Contains("BtnSettingWigdet(Clone)", step);
		Assert.Contains("Cursor(Clone)", step);
		string play = run.Do("tap TutorialEndPanel", "wait 0.1").Show();
		Assert.DoesNotContain("TutorialEndPanel", play);
		Assert.DoesNotContain("Cursor", play);
		Assert.Equal("30", Text("Counter5/Number"));
		Assert.Contains("Item5(Clone)", play);
		Assert.Equal(1, PlayerPrefs.GetInt("iTutorialEndFlg"));
		// Tap returns whether the object could be tapped, so seals open once the tutorial ends.
		Assert.True(run.Shell.Tap("Item1"));
	}

	[Fact]
	public void TutorialPanelHidesPastTenPercentAndItem0BreaksAtTheBreakRatio()
	{
		// Two taps of 20 keep the panel. The third, at 15 percent, hides it.
		GameRun run = new GameRun().Do("wait 6", "tap Item0", "tap Item0");
		Assert.Contains("TutorialPanel", run.Show());
		run.Do("tap Item0");
		Assert.DoesNotContain("TutorialPanel", run.Show());
		// After 15 taps Item0 is still whole. The 16th breaks it.
		for (int i = 0; i < 12; i++)
		{
			run.Do("tap Item0");
		}
		Assert.Contains("Item0(Clone)", run.Do("wait 1").Show());
		string broken = run.Do("tap Item0", "wait 1").Show();
		Assert.Contains("Item0_Break(Clone)", broken);
		Assert.DoesNotContain("Item0(Clone)", broken);
	}

	[Fact]
	public void SealTapCountsDownThenBurnsTheTagThenBreaks()
	{
		// 22 saved plus one tap is 23, leaving 7 of 30 on the counter and a gauge of 7/30, checked
		// to three decimals.
		GameRun run = GameRun.Playing(() => PlayerPrefs.SetInt("iItem 1TapValue", 22)).Do("wait 1", "tap Item1");
		Assert.Equal("7", Text("Counter1/Number"));
		Assert.Equal(7f / 30f, GameRun.Find("Counter1/Guage").GetComponent<UISprite>().fillAmount, 3);
		Assert.True(GameRun.Find("Item1/Parts1/Parts2").GetComponent<TweenRotation>().enabled);
		Assert.Matches("tap[1-4] playing", run.Show());
		Assert.Matches("ItemTap/ItemTapVoice\\d+ playing", run.Show());
		Vector3 part = GameRun.Find("Item1/Parts1").transform.localPosition;
		// One frame later the part has moved, because the tap shakes the seal.
		run.Do("wait 0.0334");
		Assert.NotEqual(part, GameRun.Find("Item1/Parts1").transform.localPosition);

		// Tap 24 sets the tag on fire and removes the tag's parts.
		string fire = run.Do("wait 4", "tap Item1").Show();
		Assert.Contains("BreakFire(Clone)", fire);
		Assert.Contains("Fire playing", fire);
		Assert.Null(GameRun.Find("Item1/Parts1/Parts2"));
		Assert.Null(GameRun.Find("Item1/Parts3"));
		Assert.Matches("ItemTap/ItemChangeImg\\d+", run.Do("wait 2.1").Show());

		// Six more taps reach 30 and break the seal. Other seals cannot be tapped while it breaks.
		for (int i = 0; i < 6; i++)
		{
			run.Do("tap Item1");
		}
		Assert.Contains("BreakEffect(Clone)", run.Do("wait 0.1").Show());
		Assert.False(run.Shell.Tap("Item2"));
		string broken = run.Do("wait 6").Show();
		Assert.DoesNotContain("Item1(Clone)", broken);
		Assert.DoesNotContain("Counter1", broken);
		Assert.Matches("ItemTap/ItemBreak\\d+", broken);
		Assert.Equal(1, PlayerPrefs.GetInt("iItem1Break"));
	}

	[Fact]
	public void RareLineOnlyWithSeals345BrokenOnAMultipleOfFive()
	{
		// With seals 3, 4 and 5 broken and 4 taps saved, the tap makes 5, a multiple of five, so a
		// rare line plays. The next tap, at 6, plays a normal voice.
		GameRun run = GameRun.Playing(() =>
		{
			PlayerPrefs.SetInt("iItem3Break", 1);
			PlayerPrefs.SetInt("iItem4Break", 1);
			PlayerPrefs.SetInt("iItem5Break", 1);
			PlayerPrefs.SetInt("iMiddleBossFlg", 1);
			PlayerPrefs.SetInt("iItem 1TapValue", 4);
		}).Do("wait 1", "tap Item1");
		Assert.Matches("ItemTap/Rare\\d+ playing", run.Show());
		Assert.Matches("ItemTap/ItemTapVoice\\d+ playing", run.Do("wait 4", "tap Item1").Show());

		// Without seal 5 broken, the same fifth tap plays a normal voice.
		run = GameRun.Playing(() =>
		{
			PlayerPrefs.SetInt("iItem3Break", 1);
			PlayerPrefs.SetInt("iItem4Break", 1);
			PlayerPrefs.SetInt("iItem 1TapValue", 4);
		}).Do("wait 1", "tap Item1");
		Assert.Matches("ItemTap/ItemTapVoice\\d+ playing", run.Show());
	}

	[Fact]
	public void BrokenSealLeavesTheRandomTargets()
	{
		// The 30th tap breaks seal 1. Each of the 20 girl taps then adds one to a seal from 2 to 5
		// (Range(2, 4)), so their sum is exactly 20.
		GameRun run = GameRun.Playing(() => PlayerPrefs.SetInt("iItem 1TapValue", 29)).Do("wait 1", "tap Item1", "wait 6");
		for (int i = 0; i < 20; i++)
		{
			run.Do("tap CharaStand", "wait 0.1");
		}
		int tapped = Enumerable.Range(2, 4).Sum(n => PlayerPrefs.GetInt("iItem " + n + "TapValue"));
		Assert.Equal(20, tapped);
	}

	[Fact]
	public void GirlTapTapsASealMovesHerArmsAndSaysAGirlTapLine()
	{
		GameRun run = GameRun.Playing().Do("wait 1", "tap CharaStand");
		string tap = run.Show();
		Assert.Contains("CharaStand(Clone) animation=CharaStand@Move", tap);
		Assert.Contains("ArmLeft sprite=arm_left_2", tap);
		Assert.Contains("ArmRight sprite=arm_rite_2", tap);
		Assert.Contains("SodeLeft sprite=sode_left1_2", tap);
		Assert.Matches("tapGirl\\d playing", tap);
		// A counter at 29 shows that the girl's tap took one from a seal.
		Assert.Matches("Number text=\"29\"", tap);
		Assert.Matches("GirlTap/GirlTapVoice\\d+ playing", tap);

		// After 1.6 seconds her arms and sleeves are back to their first sprites.
		string back = run.Do("wait 1.6").Show();
		Assert.Contains("ArmLeft sprite=arm_left_1", back);
		Assert.Contains("ArmRight sprite=arm_rite_1", back);
		Assert.Contains("SodeLeft sprite=sode_left1_1", back);
		// the next seal tap is the player's own again
		Assert.Matches("ItemTap/ItemTapVoice\\d+ playing", run.Do("wait 3", "tap Item1").Show());
	}

	[Fact]
	public void IdleTapsASealByItselfWithItsMotionLegsAndBlinks()
	{
		// Only seals 3 and 5 are open. No tap is made for 38 seconds, so any tap counted comes
		// from idle.
		GameRun run = GameRun.Playing(() =>
		{
			PlayerPrefs.SetInt("iItem1Break", 1);
			PlayerPrefs.SetInt("iItem2Break", 1);
			PlayerPrefs.SetInt("iItem4Break", 1);
			PlayerPrefs.SetInt("iMiddleBossFlg", 1);
		});
		HashSet<string> seen = Watch(run, 38);
		// Exactly one of the two open seals was tapped once by itself. The expected animation
		// depends on which.
		int seal = PlayerPrefs.GetInt("iItem 3TapValue") > 0 ? 3 : 5;
		Assert.Equal(1, PlayerPrefs.GetInt("iItem " + seal + "TapValue"));
		Assert.Contains(seen, line => line.StartsWith("Auto/AutoVoice"));
		Assert.Contains("CharaStand(Clone) animation=CharaStand@Leg", seen);
		Assert.Contains("CharaStand(Clone) animation=CharaStand@BodySlide", seen);
		Assert.Contains("CharaStand(Clone) animation=" + (seal == 3 ? "CharaStand@Face" : "CharaStand@Body"), seen);
		Assert.Contains(seen, line => Regex.IsMatch(line, "^LegLeft sprite=leg_left[123]_[23]"));
		Assert.Contains(seen, line => Regex.IsMatch(line, "^Mabuta sprite=face_mabuta1_[23]"));
	}

	[Fact]
	public void TalkingWindowShowsTheCsvLineWithFaceSweatAndVoiceThenHides()
	{
		GameRun run = GameRun.Playing();
		bool sweat = false;
		// This repeats until a line with sweat plays, up to 12 times, checking each line's face
		// and text against its CSV row.
		for (int i = 0; i < 12 && !sweat; i++)
		{
			string show = run.Do("wait 3.5", "tap Item1").Show();
			string[] row = Line(show, "ItemTap", "ItemTap/ItemTapVoice");
			// Column 5 holds the text, with '@' standing for a line break.
			Assert.Equal(row[5].Replace('@', '\n'), Text("Serif/Text"));
			Assert.Equal("face_mabuta" + row[1], Sprite("Mabuta"));
			Assert.Equal("face_eyebrows" + row[2], Sprite("Eyebrows"));
			Assert.Equal("face_mouth" + row[3], Sprite("Mouth"));
			sweat = row[4] == "1";
			Assert.Equal(sweat, GameRun.Find("Sweat") != null);
			// The window is gone 1.1 seconds after the tap.
			Assert.DoesNotContain("Serif", run.Do("wait 1.1").Show());
		}
		Assert.True(sweat);
	}

	[Fact]
	public void FairyComesTalksOnceLeavesAndOpensTheMoviePanel()
	{
		// The fairy comes after 45.1 seconds of play, talks, and her Fairy2 voice plays.
		GameRun run = GameRun.Playing().Do("wait 45.1");
		string fairy = run.Show();
		Assert.Contains("Fairy(Clone) sprite=fairy", fairy);
		Assert.NotNull(GameRun.Find("AudioManager/Fairy1"));
		Assert.Contains("Fairy2 playing", fairy);
		Assert.Equal("face_eyebrows4", Sprite("Eyebrows"));
		Assert.NotNull(GameRun.Find("Sweat"));
		// Her position before the wait, used to show that she moves.
		Vector3 pos = GameRun.Find("Fairy").transform.position;
		string msg = run.Do("wait 1.6").Show();
		Assert.NotEqual(pos, GameRun.Find("Fairy").transform.position);
		Assert.Contains("FairyMsg(Clone)", msg);
		Assert.Contains("ReadOverlay(Clone)", msg);

		string shut = run.Do("tap FairyMsg", "wait 0.1").Show();
		Assert.DoesNotContain("FairyMsg", shut);
		Assert.DoesNotContain("ReadOverlay", shut);
		// Closing her first message records the flag, so her later visits show no message.
		Assert.Equal(1, PlayerPrefs.GetInt("iFirstMovieFlg"));
		// Her voice still plays 19.4 seconds on, stops a second later, and she is gone 3 seconds
		// after that.
		Assert.Contains("Fairy2 playing", run.Do("wait 19.4").Show());
		Assert.DoesNotContain("Fairy2 playing", run.Do("wait 1").Show());
		Assert.DoesNotContain("Fairy(Clone)", run.Do("wait 3").Show());

		// She returns after another 45.1 seconds. This time a tap on her opens the movie panel.
		string again = run.Do("wait 45.1").Show();
		Assert.Contains("Fairy(Clone)", again);
		Assert.DoesNotContain("FairyMsg", run.Do("wait 1.6").Show());
		string panel = run.Do("tap Fairy", "wait 0.1").Show();
		Assert.Contains("MoviePanel(Clone)", panel);
		Assert.DoesNotContain("Fairy(Clone)", panel);
		Assert.DoesNotContain("MoviePanel", run.Do("tap CloseBtn", "wait 0.1").Show());
	}

	[Fact]
	public void VideoRewardAddsASuperFeverAndOmikujiShowsAFortune()
	{
		// The flag is saved, so the fairy comes without her message and the panel opens straight
		// away.
		GameRun run = GameRun.Playing(() => PlayerPrefs.SetInt("iFirstMovieFlg", 1)).Do("wait 46", "tap Fairy", "tap WatchBtn");
		Assert.Contains("Ads: video feverTime  playing", run.Log.ToString());
		// No reward is given while the video still plays.
		Assert.Equal(0, PlayerPrefs.GetInt("iSuperFeverNum"));
		// the video covers the screen: a second tap on the watch button gives nothing
		Assert.False(run.Do("wait 1").Shell.Tap("WatchBtn"));
		Assert.Contains("WatchBtn can't be tapped: the video ad covers the screen", run.Log.ToString());
		// Once the video finishes, the reward adds one super fever and closes the panel.
		string reward = run.Do("wait 2.1", "wait 1").Show();
		Assert.Contains("Video Reward Success", run.Log.ToString());
		Assert.Equal(1, PlayerPrefs.GetInt("iSuperFeverNum"));
		Assert.DoesNotContain("MoviePanel", reward);
		Assert.Contains("AddMsg(Clone)", reward);
		Assert.Equal("1", Text("SuperFeverBtn/Text1"));

		// the settings panel's omikuji button: the video stops the music, the fortune brings it back
		string video = run.Do("tap BtnSettingWigdet", "wait 0.5", "tap Omikuji", "wait 2.9").Show();
		Assert.DoesNotContain("Omikuji(Clone)", video);
		Assert.DoesNotMatch("BGM[123] playing", video);
		// The fortune appears 0.2 seconds later and the BGM comes back.
		string fortune = run.Do("wait 0.2").Show();
		Assert.Matches("Result sprite=omikuji[1-5]", fortune);
		Assert.Matches("BGM[123] playing", fortune);
		Assert.Contains("Ads: video omikuji finished", run.Log.ToString());
		// The omikuji time is saved as a non-empty string.
		Assert.NotEqual("", PlayerPrefs.GetString("sOmikujiTime"));
	}
}

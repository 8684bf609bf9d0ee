/*
 * Drives the boss, fever and ending flow through GameRun. Each test seeds PlayerPrefs inside the
 * saved callback, steps the game with "tap" and "wait" commands, then checks the tree text from
 * Show() and the saved keys. Taps and Broken build commands and save flags, and LastBossPending
 * stacks the pending last boss on top of all broken seals. Every Do also asserts that no exception
 * was logged. Runs share static PlayerPrefs and scenes, so GameRun resets the host each time and
 * the assembly turns off parallel runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BossEndingTests
{
	/// <summary>
	/// Taps("Item3", 3) gives three "tap Item3" strings, which Do then runs as one batch.
	/// </summary>
	static string[] Taps(string name, int count)
	{
		return Enumerable.Repeat("tap " + name, count).ToArray();
	}

	/// <summary>
	/// Only works inside a saved callback, which GameRun runs after Host.Reset and before the Load
	/// scene starts.
	/// </summary>
	static void Broken(params int[] seals)
	{
		foreach (int seal in seals)
		{
			PlayerPrefs.SetInt("iItem" + seal + "Break", 1);
		}
	}

	// Every seal broken, the middle boss beaten and the last boss pending: a restart brings her back with her time running.
	static GameRun LastBossPending(int lastTarget, System.Action saved = null)
	{
		// The extra action runs last, so it can add or override keys on this state, as the
		// bad-ending test does with earlier endings.
		return GameRun.Playing(() => { Broken(1, 2, 3, 4, 5); PlayerPrefs.SetInt("iMiddleBossFlg", 1); PlayerPrefs.SetInt("iLastBossFlg", 9); PlayerPrefs.SetInt("iLastTarget", lastTarget); saved?.Invoke(); });
	}

	[Fact]
	public void FeverMultipliesTapsShakesEverySealThenPlayComesBack()
	{
		GameRun run = GameRun.Playing(() => { PlayerPrefs.SetInt("iFeverNum", 2); PlayerPrefs.SetInt("iSuperFeverNum", 1); });
		// A part of another seal, read before the fever, so the test can show that the fever
		// shakes seals besides the one tapped.
		Vector3 other = GameRun.Find("Item2/Parts1").transform.localPosition;
		string fever = run.Do("tap FeverBtn", "tap Item1", "wait 0.05").Show();
		Assert.Equal(1, PlayerPrefs.GetInt("iFeverNum"));
		// The key starts unset, so one fever tap adding 3 is read straight off. Outside the fever
		// a tap adds 1 (checked below).
		Assert.Equal(3, PlayerPrefs.GetInt("iItem 1TapValue"));
		Assert.NotEqual(other, GameRun.Find("Item2/Parts1").transform.localPosition);
		Assert.Contains("fever playing", fever);
		Assert.Contains("Msg sprite=fever3", fever);
		Assert.Contains("TimeGuageText(Clone)", fever);
		Assert.DoesNotContain("FeverBtn(Clone)", fever);
		Assert.DoesNotContain("BtnSettingWigdet", fever);

		// After 15.5 seconds the fever is over. The normal BGM, the settings button and the super
		// fever button come back.
		string after = run.Do("wait 15.5").Show();
		Assert.Matches("BGM[123] playing", after);
		Assert.DoesNotContain("Waku(Clone)", after);
		Assert.Contains("BtnSettingWigdet", after);
		Assert.Contains("SuperFeverBtn(Clone)", after);
		Assert.Contains("Text1 text=\"1\"", after);
		int taps = PlayerPrefs.GetInt("iItem 1TapValue");
		run.Do("tap Item1");
		Assert.Equal(taps + 1, PlayerPrefs.GetInt("iItem 1TapValue"));

		// The tap counted at taps + 1 already happened, so reaching taps + 6 means the one super
		// fever tap added 5. It also uses up the last super fever.
		string super = run.Do("wait 0.5", "tap SuperFeverBtn", "tap Item1", "wait 0.05").Show();
		Assert.Equal(0, PlayerPrefs.GetInt("iSuperFeverNum"));
		Assert.Equal(taps + 6, PlayerPrefs.GetInt("iItem 1TapValue"));
		Assert.Contains("fever playing", super);
		Assert.DoesNotContain("Msg sprite=fever3", super);
	}

	[Fact]
	public void MiddleBossComesWithTheThirdSealIsTappedAwayAndComesBackOnRestart()
	{
		// Seals 0 to 2 are broken. Thirty taps empty the third seal's count, then the alert and
		// the middle boss follow after two 6.5-second waits.
		GameRun run = GameRun.Playing(() => Broken(1, 2));
		string alert = run.Do(Taps("Item3", 30)).Do("wait 6.5").Show();
		Assert.Contains("alert", alert);
		Assert.Contains("Red(Clone)", alert);
		string boss = run.Do("wait 6.5").Show();
		Assert.Contains("MiddleBossRope(Clone)", boss);
		Assert.Contains("MiddleBossMsg(Clone)", boss);
		Assert.Contains("MiddleBossBGM playing", boss);
		// The next seal's counter stays hidden while the middle boss is on screen.
		Assert.DoesNotContain("Counter4", boss);

		string fight = run.Do("tap MiddleBossMsg", "tap MiddleBoss").Show();
		// One tap leaves 39, and 39 more drive her away, so her count starts at 40.
		Assert.Contains("Number text=\"39\"", fight);
		// Any of the three lines her talk can pick passes.
		Assert.Matches("Text text=\".*(負けないで|がんばって|追い払える)", fight);
		string after = run.Do(Taps("MiddleBoss", 39)).Do("wait 6").Show();
		Assert.Equal(1, PlayerPrefs.GetInt("iMiddleBossFlg"));
		Assert.DoesNotContain("MiddleBoss(Clone)", after);
		Assert.Contains("Counter4(Clone)", after);
		Assert.Matches("BGM[123] playing", after);

		// With the flag at 9 and 10 taps saved, a fresh run brings her back at once. Her count
		// resumes at 30, the 40 above minus 10.
		string restart = GameRun.Playing(() => { Broken(1, 2, 3); PlayerPrefs.SetInt("iMiddleBossFlg", 9); PlayerPrefs.SetInt("iMiddleBossTapValue", 10); }).Show();
		Assert.Contains("MiddleBoss(Clone)", restart);
		Assert.Contains("Number text=\"30\"", restart);
		Assert.Contains("MiddleBossBGM playing", restart);
	}

	[Fact]
	public void LastBossTappedAwayUnlocksTheEndingOfTheLastBrokenSeal()
	{
		// Seal 4 is the only one left, so its 30 taps bring the last boss within 10 seconds.
		GameRun run = GameRun.Playing(() => { Broken(1, 2, 3, 5); PlayerPrefs.SetInt("iMiddleBossFlg", 1); });
		string boss = run.Do(Taps("Item4", 30)).Do("wait 10").Show();
		Assert.Contains("LastBoss(Clone)", boss);
		Assert.Contains("LastBossMsg(Clone)", boss);
		Assert.Contains("lastBossBGM playing", boss);

		string fight = run.Do("tap LastBossMsg", "tap LastBoss").Show();
		Assert.Contains("LastBossGuage(Clone)", fight);
		Assert.Matches("Text text=\".*(時間がない|最後の封印|速く)", fight);
		// One tap above plus 59 here makes 60, enough to drive her away. The unlocked ending is
		// therefore ED4, the seal broken last, and not ED5.
		string ending = run.Do(Taps("LastBoss", 59)).Do("wait 40").Show();
		Assert.Equal(1, PlayerPrefs.GetInt("ED4"));
		Assert.Equal(0, PlayerPrefs.GetInt("ED5"));
		Assert.Equal(1, PlayerPrefs.GetInt("clearFlg"));
		Assert.Equal(1, PlayerPrefs.GetInt("resetFlg"));
		Assert.Contains("ED4(Clone)", ending);
		Assert.DoesNotContain("LastBoss(Clone)", ending);
	}

	[Fact]
	public void EndingLinesThenClearThenSecondRound()
	{
		// iLastTarget 2 is the seal whose ending, ED2, plays once her 60 taps are done.
		GameRun run = LastBossPending(2);
		string ending = run.Do(Taps("LastBoss", 60)).Do("wait 34").Show();
		Assert.Contains("ED2(Clone)", ending);
		Assert.Contains("END2 playing", ending);
		Assert.Contains("Text text=\"封印がぜんぶ解けた…！\"", ending);
		// Eight taps, each followed by half a second, step through the ending's lines to the last
		// one.
		for (int i = 0; i < 8; i++)
		{
			run.Do("tap EDBtn", "wait 0.5");
		}
		Assert.Contains("Text text=\"さあ、出発しよう！\"", run.Show());

		// The next tap ends the lines and shows the clear screen, and the first clear is recorded.
		string clear = run.Do("tap EDBtn", "wait 1.5").Show();
		Assert.Contains("ClearLogo(Clone)", clear);
		Assert.Contains("ED/clear", clear);
		Assert.Contains("ClearMsg(Clone)", clear);
		Assert.Equal(1, PlayerPrefs.GetInt("iFirstEDFlg"));

		// The reset button starts a second round. One tap now adds 2, so Item1's counter reads 58,
		// which means the seals start at 60.
		string second = run.Do("tap BtnClearResetWigdet", "wait 3", "tap Item1", "wait 2").Show();
		Assert.Equal(0, PlayerPrefs.GetInt("iLastBossFlg"));
		Assert.Equal(0, PlayerPrefs.GetInt("iItem5Break"));
		Assert.Equal(2, PlayerPrefs.GetInt("iItem 1TapValue"));
		Assert.Contains("CharaStand(Clone)", second);
		Assert.Contains("Number text=\"58\"", second);
		Assert.Contains("Number text=\"60\"", second);
	}

	[Fact]
	public void TrueEndingLinesCharacterEyesThenBack()
	{
		GameRun run = GameRun.Playing(() => { for (int i = 1; i <= 5; i++) PlayerPrefs.SetInt("ED" + i, 1); PlayerPrefs.SetInt("clearFlg", 1); PlayerPrefs.SetInt("iFirstEDFlg", 1); });
		// With ED1 to ED5 saved, opening the gallery from the settings panel is enough to unlock
		// ED6.
		run.Do("tap BtnSettingWigdet", "wait 0.1", "tap Gallery", "wait 0.5");
		Assert.Equal(1, PlayerPrefs.GetInt("ED6"));
		string first = run.Do("tap GalleryBg/ED6", "wait 5").Show();
		Assert.Contains("TRUE playing", first);
		Assert.Contains("Text text=\"すべてのエンディングを\\n見てくれたんだね\"", first);
		Assert.DoesNotContain("Img sprite", first);

		// Three more lines pass before the character image and her eyes appear.
		string appear = run.Do("tap EDBtn", "wait 1.5", "tap EDBtn", "wait 1.5", "tap EDBtn", "wait 2.5").Show();
		Assert.Contains("Img sprite=ED6_chara", appear);
		Assert.Contains("Eyes sprite=ED6_face1", appear);
		Assert.Contains("Text text=\"…これが\\n本当のわたし\"", appear);
		Assert.Contains("Eyes2 sprite=ED6_face2", run.Do("tap EDBtn", "wait 1.5").Show());

		string logo = run.Do("tap EDBtn", "wait 1.5", "tap EDBtn", "wait 1.5", "tap EDBtn", "wait 0.1").Show();
		Assert.Contains("Hearts(Clone)", logo);
		Assert.Contains("ED6Logo(Clone)", logo);
		// Tapping the true ending closes it and its logo, and the normal BGM plays again.
		string back = run.Do("tap TrueED", "wait 1.5").Show();
		Assert.DoesNotContain("TrueED(Clone)", back);
		Assert.DoesNotContain("ED6Logo(Clone)", back);
		Assert.Matches("BGM[123] playing", back);
	}

	// The ending rule: her endurance not tapped away → the bad ending (5), never the last seal's; the 5th ending
	// completes 1–5 and so opens the true ending, announced by the gallery message instead of the first-clear one.
	[Fact]
	public void LastBossNotTappedAwayGivesTheBadEndingAndItCanOpenTheTrueEnding()
	{
		// iLastTarget 3 would pick ED3, but she is never tapped away here.
		GameRun run = LastBossPending(3, () => { for (int i = 1; i <= 4; i++) PlayerPrefs.SetInt("ED" + i, 1); PlayerPrefs.SetInt("clearFlg", 1); PlayerPrefs.SetInt("iFirstEDFlg", 1); });
		string ending = run.Do(Taps("LastBoss", 29)).Do("wait 34").Show();
		// 29 taps make 58, two per tap under the clear flag, which falls short of the 60 needed.
		Assert.Equal(58, PlayerPrefs.GetInt("iLastBossTapValue"));
		Assert.Equal(1, PlayerPrefs.GetInt("ED5"));
		Assert.Equal(1, PlayerPrefs.GetInt("ED6"));
		Assert.Contains("ED5(Clone)", ending);
		Assert.Contains("END5 playing", ending);
		for (int i = 0; i < 8; i++)
		{
			run.Do("tap EDBtn", "wait 0.5");
		}
		// The message shown after the lines is the gallery one, because ED5 completed ED1 to ED5.
		string clear = run.Do("wait 1.5").Show();
		Assert.Contains("GalleryMsg(Clone)", clear);
		Assert.DoesNotContain("ClearMsg(Clone)", clear);
	}

	// After a clear, the end of a fever puts the tap coefficient back to the clear one, not to 1.
	[Fact]
	public void FeverEndsBackOnTheClearCoefficientOnceAnEndingIsUnlocked()
	{
		GameRun run = GameRun.Playing(() => { PlayerPrefs.SetInt("clearFlg", 1); PlayerPrefs.SetInt("ED5", 1); PlayerPrefs.SetInt("iFeverNum", 1); });
		run.Do("tap FeverBtn", "tap Item1");
		// One fever tap adds 6, twice the 3 seen without a clear. After the fever a tap adds 2.
		Assert.Equal(6, PlayerPrefs.GetInt("iItem 1TapValue"));
		run.Do("wait 15.5");
		int taps = PlayerPrefs.GetInt("iItem 1TapValue");
		run.Do("tap Item1");
		Assert.Equal(taps + 2, PlayerPrefs.GetInt("iItem 1TapValue"));
	}
}

/*
 * Runs the game end to end through GameRun and its Shell, covering the settings rewards, the
 * gallery, a restart from a saved prefs file, ads, screen fitting and the debug reset. A further
 * test builds single components in code and drives them directly. The helpers read labels and
 * sprites by scene path, count text in the log or scene, and record a sprite's changes frame by
 * frame. set and faces fill private serialized fields by reflection, so a component built in code
 * gets what the scene would give it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SystemTests
{
	/// <summary>
	/// Instance fields of any visibility, so set and faces can reach private [SerializeField]
	/// members.
	/// </summary>
	const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	// The date as the game saves it (GameDataMng.setTweetTime)
	static string day(DateTime d)
	{
		// Two strings for the same day are equal, which the date test uses to tell today from an
		// older day.
		return d.ToString("yyyyMMdd");
	}

	static int count(string text, string part)
	{
		// Escaping makes text with parentheses, such as "Lock(Clone)", count literally rather than
		// as a pattern.
		return Regex.Matches(text, Regex.Escape(part)).Count;
	}

	static string label(string path)
	{
		GameObject go = GameRun.Find(path);
		// Returns null when nothing sits at the path, so a missing label can be asserted rather
		// than throwing.
		return go ? go.GetComponent<UILabel>().text : null;
	}

	static string sprite(string path)
	{
		return GameRun.Find(path).GetComponent<UISprite>().spriteName;
	}

	// The sprite names a sprite shows, frame by frame, for that many seconds
	static List<string> frames(GameRun run, UISprite uis, float fSeconds)
	{
		List<string> seen = new List<string>();
		// Seconds divided by the frame time and rounded, so float error doesn't add or drop a
		// frame.
		for (int i = 0; i < Math.Round(fSeconds / Shell.fFrameTime); i++)
		{
			run.Shell.Wait(Shell.fFrameTime);
			// Only changes are recorded, so a sprite that holds still for the whole span yields a
			// one-item list.
			if (seen.Count == 0 || seen[seen.Count - 1] != uis.spriteName)
			{
				seen.Add(uis.spriteName);
			}
		}
		return seen;
	}

	// What the scene file would hold in a [SerializeField] field
	static void set(object target, string field, object value)
	{
		// GetField returns null for a name the runtime type lacks, so a wrong name fails here with
		// an exception.
		target.GetType().GetField(field, Fields).SetValue(target, value);
	}

	// CharaFaceChange(_2).C_Face: one sprite-name list a face (a face with several blinks)
	static void faces(MonoBehaviour face, params string[][] sprites)
	{
		// The element type is read from the component's own C_Face field, so one helper fills both
		// CharaFaceChange and CharaFaceChange_2.
		Type type = face.GetType().GetField("C_Face", Fields).FieldType.GetElementType();
		Array array = Array.CreateInstance(type, sprites.Length);
		for (int i = 0; i < sprites.Length; i++)
		{
			// The true argument lets a non-public parameterless constructor be used.
			object one = Activator.CreateInstance(type, true);
			type.GetField("stSpriteName").SetValue(one, sprites[i]);
			array.SetValue(one, i);
		}
		set(face, "C_Face", array);
	}

	[Fact]
	public void ReviewTwitterAndLineRewardOnceAndOpenTheirPages()
	{
		// Starting from one fever, the three rewards together raise the fever count to 3 and the
		// super fever count to 1.
		GameRun run = GameRun.Playing(() => PlayerPrefs.SetInt("iFeverNum", 1))
			.Do("tap BtnSettingWigdet", "wait 0.5", "tap Review", "tap Twitter", "tap Line", "wait 0.5");
		string log = run.Log.ToString();
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=fuuin.girl", log);
		Assert.Contains("OpenURL https://twitter.com/intent/tweet?text=fuuin_girl", log);
		Assert.Contains("OpenURL https://line.me/R/ti/p/@fuuin_girl", log);
		Assert.Equal(1, PlayerPrefs.GetInt("iSuperFeverNum"));
		Assert.Equal(3, PlayerPrefs.GetInt("iFeverNum"));

		run.Do("tap Close", "wait 1");
		Assert.Equal("1", label("SuperFeverBtn/Text1"));
		Assert.Equal("3", label("FeverBtn/Text1"));
		run.Do("tap BtnSettingWigdet", "wait 0.5");
		// Once rewarded, each button is tinted to red 0.2 and refuses the tap, so no fourth URL
		// opens and the fever count stays 3.
		foreach (string button in new[] { "Review", "Twitter", "Line" })
		{
			Assert.Equal(0.2f, GameRun.Find(button).GetComponent<UISprite>().color.r);
			Assert.False(run.Shell.Tap(button));
		}
		Assert.Equal(3, count(run.Log.ToString(), "OpenURL"));
		Assert.Equal(3, PlayerPrefs.GetInt("iFeverNum"));
	}

	[Fact]
	public void GalleryLocksEndingsReplaysAnUnlockedOneAndOpensTheTrueEnding()
	{
		GameRun run = GameRun.Playing(() => PlayerPrefs.SetInt("ED2", 1)).Do("tap BtnSettingWigdet", "wait 0.5", "tap Gallery", "wait 0.5");
		// Only ED2 is unlocked, so the five other rows each carry a Lock.
		Assert.Equal(5, count(run.Show(), "Lock(Clone)"));
		// a locked row is covered by its Lock, which refuses the tap
		Assert.False(run.Shell.Tap("ED3"));
		Assert.Contains("ED3 is covered by Lock", run.Log.ToString());
		Assert.DoesNotContain("ED3(Clone)", run.Do("wait 1").Show());
		Assert.DoesNotContain("END3", run.Show());
		string ending = run.Do("tap ED2", "wait 3").Show();
		Assert.Contains("ED2(Clone) sprite=ed2", ending);
		Assert.Contains("END2 playing", ending);
		// Taps through the ending until EDBtn stops taking taps; the cap of 20 keeps a stuck
		// ending from looping forever.
		for (int i = 0; i < 20 && run.Shell.Tap("EDBtn"); i++)
		{
			run.Do("wait 2");
		}
		string back = run.Do("wait 1").Show();
		Assert.DoesNotContain("ED2(Clone)", back);
		Assert.DoesNotContain("ClearLogo", back);
		Assert.Contains("GalleryBg(Clone)", back);
		Assert.Matches("BGM[123] playing", back);
		string play = run.Do("tap BackBtn", "wait 1").Show();
		Assert.DoesNotContain("GalleryBg", play);
		Assert.Contains("BtnSettingWigdet(Clone)", play);
		Assert.Contains("Item1(Clone)", play);

		GameRun all = GameRun.Playing(() =>
		{
			for (int i = 1; i <= 5; i++)
			{
				PlayerPrefs.SetInt("ED" + i, 1);
			}
		}).Do("tap BtnSettingWigdet", "wait 0.5", "tap Gallery", "wait 0.5");
		// With ED1 to ED5 unlocked, opening the gallery sets ED6 as well and leaves no row locked.
		Assert.Equal(1, PlayerPrefs.GetInt("ED6"));
		Assert.DoesNotContain("Lock(Clone)", all.Show());
	}

	[Fact]
	public void ARestartWithTheSamePrefsFileContinuesThePlay()
	{
		// The temp file is the prefs store shared by both runs; the finally block deletes it even
		// when an assert fails.
		string file = Path.GetTempFileName();
		try
		{
			new GameRun(() =>
			{
				PlayerPrefs.SetInt("iTutorialEndFlg", 1);
				PlayerPrefs.SetInt("iItem0Break", 1);
				PlayerPrefs.SetInt("iItem1Break", 1);
				PlayerPrefs.SetInt("iItem2Break", 1);
				PlayerPrefs.SetInt("iItem 3TapValue", 29);
				PlayerPrefs.SetInt("iFeverNum", 2);
			}, prefsFile: file).Do("wait 6", "tap FeverBtn", "wait 1", "tap Item4", "tap Item3", "wait 14",
				"tap MiddleBossMsg", "tap MiddleBoss", "tap MiddleBoss", "wait 1", "quit");
			string bg = PlayerPrefs.GetString("sBgName");
			Assert.Matches("^Bg[123]$", bg);

			// Given only the file, the second run must rebuild the boss, its counter, the fever
			// count and the same background that the first run had when it quit.
			GameRun run = new GameRun(prefsFile: file).Do("wait 6");
			string boss = run.Show();
			Assert.Contains("MiddleBoss(Clone)", boss);
			Assert.Equal("34", label("CounterMiddleBoss/Number"));
			Assert.Equal("1", label("FeverBtn/Text1"));
			Assert.Equal(1, count(boss, "(Clone) sprite=bg"));
			Assert.Contains(bg + "(Clone)", boss);
			// Tapping as many times as the counter reads, 34, defeats the boss within the
			// following 8-second wait.
			for (int i = 0; i < 34; i++)
			{
				run.Shell.Tap("MiddleBoss");
			}
			string play = run.Do("wait 8").Show();
			Assert.DoesNotContain("MiddleBoss(Clone)", play);
			Assert.Equal("27", label("Counter4/Number"));
			Assert.Equal("30", label("Counter5/Number"));
			Assert.DoesNotContain("Item3(Clone)", play);
			Assert.DoesNotContain("Counter3", play);
		}
		finally
		{
			File.Delete(file);
		}
	}

	[Fact]
	public void AdsBannerAtStartIconWithSettingsAndAnInterstitialEveryThirdOpening()
	{
		GameRun run = GameRun.Playing();
		string log = run.Log.ToString();
		Assert.Contains("Ads: i-mobile register spot placeholder-spot", log);
		Assert.Contains("Ads: i-mobile start placeholder-spot", log);
		Assert.Contains("Ads: banner shown (ZucksAdStartShowBanner)", log);
		Assert.Equal(-1, GameRun.Find("AdsManager").GetComponent<ZucksAdStartShowInterstitial>().InterstitialCallback());
		for (int i = 1; i <= 3; i++)
		{
			run.Do("tap BtnSettingWigdet", "wait 0.5", "tap Close", "wait 1");
			// The interstitial count stays 0 after the first two openings and is 1 after the
			// third.
			Assert.Equal(i == 3 ? 1 : 0, count(run.Log.ToString(), "Ads: i-mobile interstitial shown (placeholder-spot)"));
		}
		log = run.Log.ToString();
		Assert.Equal(3, count(log, "Ads: banner shown (ZucksAdStartShowRelativeBanner)"));
		Assert.Equal(3, count(log, "Ads: banner hidden (ZucksAdStartShowRelativeBanner)"));
	}

	[Fact]
	public void ScreenFitBoxesTheCameraTo9By16AndRaisesThePanelsOnAShortScreen()
	{
		GameRun run = new GameRun(() => { Screen.width = 640; Screen.height = 960; PlayerPrefs.SetInt("iTutorialEndFlg", 1); PlayerPrefs.SetInt("iItem0Break", 1); PlayerPrefs.SetInt("iFeverNum", 1); }).Do("wait 0.1");
		Rect rect = Camera.main.rect;
		// 640 by 960 is wider than 9:16. The box is 960 * 9 / 16 = 540 wide, and 540 / 640 =
		// 0.84375, leaving 0.078125 on each side.
		Assert.Equal(new[] { 0.078125f, 0f, 0.84375f, 1f }, new[] { rect.x, rect.y, rect.width, rect.height });
		Assert.Equal(88f, GameRun.Find("FitPanel").transform.localPosition.y);
		Assert.Equal(352f, GameRun.Find("HeaderBar").transform.localPosition.y);
		// the fever tap shakes the game's panel and puts it back to 0,0 inside the fitted place
		run.Do("wait 6", "tap FeverBtn", "tap Item1", "wait 0.5");
		Assert.Contains("fever playing", run.Show());
		Assert.Equal(88f, GameRun.Find("FitPanel").transform.localPosition.y);
		Assert.Equal(Vector3.zero, GameRun.Find("MainPanel").transform.localPosition);

		// 1080 by 2400 is taller than 9:16. The box is 1080 * 16 / 9 = 1920 high, and 1920 / 2400
		// = 0.8, leaving 0.1 above and below.
		new GameRun(() => { Screen.width = 1080; Screen.height = 2400; }).Do("wait 0.1");
		rect = Camera.main.rect;
		Assert.Equal(0f, rect.x);
		Assert.Equal(0.1f, rect.y, 4);
		Assert.Equal(1f, rect.width);
		Assert.Equal(0.8f, rect.height, 4);
		Assert.Equal(0f, GameRun.Find("FitPanel").transform.localPosition.y);
	}

	[Fact]
	public void DebugResetButtonClearsTheSaveAndReloadsTheScene()
	{
		GameRun run = new GameRun(() =>
		{
			PlayerPrefs.SetInt("iTutorialEndFlg", 1);
			PlayerPrefs.SetInt("iItem0Break", 1);
			PlayerPrefs.SetInt("iItem3Break", 1);
			PlayerPrefs.SetInt("iFeverNum", 2);
			PlayerPrefs.SetInt("ED1", 1);
			PlayerPrefs.SetString("sTweetTime", day(DateTime.Now));
		}, debug: true).Do("wait 6", "tap BtnResetWigdet", "wait 0.5");
		Assert.Contains("allResetPrefs", run.Log.ToString());
		foreach (string key in new[] { "iTutorialEndFlg", "iItem0Break", "iItem3Break", "iFeverNum", "ED1" })
		{
			Assert.Equal(0, PlayerPrefs.GetInt(key));
		}
		// Every key set above is cleared, the tweet date included; since iTutorialEndFlg is back
		// to 0, the reloaded scene starts the tutorial.
		Assert.Equal("", PlayerPrefs.GetString("sTweetTime"));
		Assert.Contains("Title(Clone)", run.Show());
		string tutorial = run.Do("wait 6").Show();
		Assert.Contains("Item0(Clone)", tutorial);
		Assert.Contains("TutorialPanel(Clone)", tutorial);
		Assert.Contains("BtnResetWigdet(Clone)", tutorial);
	}

	// the components as their callers hold them
	[Fact]
	public void ComponentsForPrefabsAndCallers()
	{
		GameRun run = new GameRun(debug: true).Do("wait 0.5");

		GameObject goAnim = new GameObject("Anim");
		AnimationManager animation = goAnim.AddComponent<AnimationManager>();
		animation.Am = goAnim.AddComponent<Animation>();
		GameObject goBtn = new GameObject("AnimBtn");
		goBtn.transform.parent = goAnim.transform;
		goBtn.transform.localPosition = new Vector3(5f, 5f, 0f); // off the game's screen: the title's cover doesn't hold it
		goBtn.AddComponent<BoxCollider>();
		GameButtonManager button = goBtn.AddComponent<GameButtonManager>();
		button.functionName = "playAnimation";
		button.intArgument = 1;
		button.strArgument = "CharaStand@Hair";
		button.selfFlg = false;
		// The animation has not started 0.8 seconds after the tap, but it has by 1.2.
		Assert.DoesNotContain("Anim animation=", run.Do("tap AnimBtn", "wait 0.8").Show());
		Assert.Contains("Anim animation=CharaStand@Hair", run.Do("wait 0.4").Show());

		UnityEngine.Object.Instantiate(Resources.Load("Prefabs/ED/TrueED"));
		Assert.Contains("Mabuta animation=MabutaAnimation", run.Do("wait 0.1").Show());

		UIAtlas chara = ((GameObject)Resources.Load("Atlas/Chara")).GetComponent<UIAtlas>();
		string[][] blink = { new[] { "face_mabuta1" }, new[] { "face_mabuta1", "face_mabuta1_2", "face_mabuta1_3" }, new[] { "face_mabuta3" } };
		GameObject goFace = new GameObject("Face");
		// Unity defers Awake and OnEnable on an inactive object until activation, so the component
		// starts with C_Face already filled.
		goFace.SetActive(false);
		CharaFaceChange face = goFace.AddComponent<CharaFaceChange>();
		UISprite uisFace = goFace.GetComponent<UISprite>();
		uisFace.atlas = chara;
		faces(face, blink);
		goFace.SetActive(true);
		face.SwitchFace("Ft_02");
		// Ft_02 selects the second list, the three-sprite blink, which runs twice in 1.6 seconds
		// and returns to its first sprite.
		Assert.Equal(new[] { "face_mabuta1", "face_mabuta1_2", "face_mabuta1_3", "face_mabuta1", "face_mabuta1_2", "face_mabuta1_3", "face_mabuta1" }, frames(run, uisFace, 1.6f));
		face.SwitchFace("Ft_03");
		// Ft_03 selects the one-sprite list, so four seconds pass with no change.
		Assert.Equal(new[] { "face_mabuta3" }, frames(run, uisFace, 4f));

		GameObject goFace2 = new GameObject("Face2");
		goFace2.SetActive(false);
		UISprite front = goFace2.AddComponent<UISprite>();
		GameObject goBack = new GameObject("Back");
		goBack.transform.parent = goFace2.transform;
		UISprite back = goBack.AddComponent<UISprite>();
		back.depth = 1;
		TweenAlpha fade = goBack.AddComponent<TweenAlpha>();
		fade.to = 0f;
		fade.duration = 0.5f;
		fade.enabled = false;
		CharaFaceChange_2 face2 = goFace2.AddComponent<CharaFaceChange_2>();
		faces(face2, blink);
		set(face2, "uisCharaFace", front);
		set(face2, "uisCharaBackFace", back);
		set(face2, "TwACharaBackFace", fade);
		goFace2.SetActive(true);
		face2.SwitchFace("Ft_03");
		// the new face in front, the old one behind it fades out
		Assert.Equal(new[] { "face_mabuta3", "face_mabuta1", "1.00" }, new[] { front.spriteName, back.spriteName, back.alpha.ToString("0.00") });
		run.Do("wait 0.6");
		// The back face's TweenAlpha lasts 0.5 seconds, so by 0.6 it has faded fully.
		Assert.Equal(0f, back.alpha);

		GameObject goEffect = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Common/Effect/TapEffect"));
		NGUISpriteAnimation effect = goEffect.GetComponent<NGUISpriteAnimation>();
		UISprite uisEffect = goEffect.GetComponent<UISprite>();
		effect.loop = true;
		Assert.Contains("tap_effect3", frames(run, uisEffect, 0.3f));
		effect._AnimationPause();
		// While paused, the sprite doesn't change for half a second.
		Assert.Single(frames(run, uisEffect, 0.5f));
		effect._AnimationStart();
		Assert.Equal("tap_effect1", uisEffect.spriteName);
		effect._AnimationEnd();
		// After _AnimationEnd the five frames run and wrap to the first again, since loop is still
		// on.
		Assert.Equal(new[] { "tap_effect1", "tap_effect2", "tap_effect3", "tap_effect4", "tap_effect5", "tap_effect1" }, frames(run, uisEffect, 1.5f));
		effect._AnimationStart("tap_effect3");
		Assert.Equal("tap_effect3", uisEffect.spriteName);

		AudioManagerBk bk = new GameObject("AudioBk").AddComponent<AudioManagerBk>();
		AudioManagerBk.instance.playBGM("BGM1");
		AudioManagerBk.instance.playSE("kati", true);
		AudioSource[] sources = bk.gameObject.GetComponents<AudioSource>();
		run.Do("wait 0.5");
		// The first source carries the BGM and the second the SE, both looping here.
		Assert.True(sources[0].isPlaying && sources[0].loop && sources[1].isPlaying && sources[1].loop);
		Assert.Contains("AudioBk playing", run.Show());
		AudioManagerBk.instance.playSE("ok");
		// A playSE without the loop flag turns looping off on the second source.
		Assert.False(sources[1].loop);

		GameStatusMng status = run.Game.gSTM;
		status.setPPTutorial(7);
		Assert.True(status.GSMNGPause());
		status.setPPTutorial(8);
		status.setPPTutorial(9);
		// 7 pauses the game; 8 is saved and lifts the pause, and the 9 that follows leaves the
		// saved value at 8.
		Assert.Equal(8, PlayerPrefs.GetInt("Tutorial"));
		Assert.False(status.GSMNGPause());
		status.setFirstEnemy();
		Assert.True(status.getFirstEnemy());

		GameDataMng data = run.Game.gDM;
		data.goResetBtn = GameRun.Find("BtnResetWigdet");
		// Each call swaps the reset button's sprite, so the second call brings back Button_Plus.
		data.changeResetFlg();
		Assert.Equal("Button_ZoomCancel", sprite("BtnResetWigdet"));
		data.changeResetFlg();
		Assert.Equal("Button_Plus", sprite("BtnResetWigdet"));
	}

	// TalkingFrameManager.SplitCsvGrid / SplitCsvLine, through the component's CSV field
	[Fact]
	public void VoiceCsvKeepsQuotedCommasDoubledQuotesAndEmptyFieldsAndDropsTheEmptyLastLineAndColumn()
	{
		new GameRun();
		GameObject go = new GameObject("Talk");
		go.SetActive(false);
		TalkingFrameManager talking = go.AddComponent<TalkingFrameManager>();
		// Two CRLF rows, with an empty third field and a quoted last field holding a comma and
		// doubled quotes; the text ends with a line break.
		string text = "1,2,,3,0,\"Hi, \"\"you\"\"!\"\r\n4,1,1,1,1,a@b\r\n";
		set(talking, "csvFileAutoVoice", Activator.CreateInstance(typeof(TextAsset), Fields, null, new object[] { "Auto", text }, null));
		go.SetActive(true);
		string[,] grid = talking.stLoadTextAutoVoice;
		// Two rows of six: the trailing line break adds no third row.
		Assert.Equal(new[] { 2, 6 }, new[] { grid.GetLength(0), grid.GetLength(1) });
		string[] rows = new string[2];
		for (int i = 0; i < 2; i++)
		{
			for (int j = 0; j < 6; j++)
			{
				rows[i] += "|" + grid[i, j];
			}
		}
		Assert.Equal("|1|2||3|0|Hi, \"you\"!", rows[0]);
		Assert.Equal("|4|1|1|1|1|a@b", rows[1]);
	}

	// GameManager.chkTweetDate / chkLineDate: a date saved today refuses, an older one allows
	[Fact]
	public void TwitterAndLineRefuseTheDaySavedAndAllowAnOlderDay()
	{
		string today = day(DateTime.Now);
		// Case 0 saves the tweet date today and the LINE date yesterday; case 1 saves the tweet on
		// the last day of last year and LINE today. Each case has one button refused and one
		// allowed.
		string[,] cases = { { today, day(DateTime.Now.AddDays(-1)) }, { (DateTime.Now.Year - 1) + "1231", today } };
		for (int i = 0; i < 2; i++)
		{
			string tweet = cases[i, 0];
			string line = cases[i, 1];
			GameRun run = GameRun.Playing(() => { PlayerPrefs.SetString("sTweetTime", tweet); PlayerPrefs.SetString("sLineTime", line); })
				.Do("tap BtnSettingWigdet", "wait 0.5");
			Assert.Equal(tweet != today, run.Shell.Tap("Twitter"));
			Assert.Equal(line != today, run.Shell.Tap("Line"));
			Assert.Equal(1, PlayerPrefs.GetInt("iFeverNum"));
			// The allowed button saves today's date under its own key.
			Assert.Equal(today, PlayerPrefs.GetString(i == 0 ? "sLineTime" : "sTweetTime"));
		}
	}
}

/*
 * Drives the built game through Play for in-level behaviour: each test seeds PlayerPrefs, mostly a
 * continue save on level 10 through level(), runs a command script, then checks the output of its
 * show commands in order (Play.shows) and the prefs the run saved. Solutions come from the shipped
 * level XML, so paint scripts and nearly solved saves match the real level. A Play keeps its data
 * folder, so a second run on it starts from what the first one saved.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Jobs played in GameScene: painting, eraser, errors, hypothesis, magic brush, pause, continue, sharing, pencils.</summary>
public class GameTests
{
	// Colour index of each cell of a level's solution (-1 empty), and its column count.
	static int[] solution(int pLevel, out int pColumns)
	{
		// Flat row-major cells: with 5 columns, cell 7 is row 1, column 2.
		return Play.solution(Play.level(pLevel), out pColumns);
	}

	static string[] paint(int pLevel)
	{
		return Play.paint(Play.level(pLevel));
	}

	// A player past the tutorial with a continue save on pLevel (slots string, seconds).
	static Play level(int pLevel, string pSlots = "", int pTime = 0, string pExtra = "")
	{
		Play lPlay = new Play();
		// tutoState 6 skips the tutorial; pExtra is spliced raw before the closing brace, so it
		// must begin with a comma and hold whole JSON members, as in the magic brush test.
		lPlay.prefs("{\"tutoState\":6,\"continueLevelId\":" + pLevel + ",\"continueLevelSlots\":\"" + pSlots + "\",\"continueLevelTime\":" + pTime + pExtra + "}");
		return lPlay;
	}

	// Level 10's solution as a slots string with its last cell (slot_4_4, colour 0) left empty.
	static string almostSolved()
	{
		int[] lCells = solution(10, out _);
		// Level 10 is 5×5, so index 24 is the last cell; one tap with the default colour 0 then
		// wins.
		lCells[lCells.Length - 1] = -1;
		return string.Join(",", lCells);
	}

	static int pref(Play pPlay, string pKey)
	{
		// A key the run never saved gives a null node, the nullable cast keeps it null and ??
		// turns it into 0.
		return (int?)pPlay.prefs()[pKey] ?? 0;
	}

	static void noError(string pOut)
	{
		// Host lines starting with ERROR: or HOST: fail the test; tests expecting a HOST: line
		// check ERROR: alone.
		Assert.DoesNotContain("ERROR:", pOut);
		Assert.DoesNotContain("HOST:", pOut);
	}

	[Fact]
	public void TutorialLevelsPaintedToVictoryScoreAndAdvance()
	{
		Play lPlay = new Play();
		string[] lPaint = paint(1);
		// lPaint[0] selects colour 0 and lPaint[1] is its first drag, so number_0_0 is shown
		// before and after that drag; the rest of the paint finishes the level.
		string lOut = lPlay.run(new[] { "tap btPlay", "show bubble", "tap bubble", "tap bubble", "show Board/number_0_0", lPaint[0], lPaint[1], "show Board/number_0_0" }
			.Concat(lPaint.Skip(2)).Concat(new[] { "wait 4", "show starRecap", "show cat" }).ToArray());
		noError(lOut);
		string[] lShows = Play.shows(lOut);
		Assert.Contains("\"Hi! A picture hides", lShows[0]);
		Assert.Contains("number_0_0 \"2\"", lShows[1]);
		Assert.DoesNotContain("number_0_0", lShows[2]);
		// \b keeps starEmpty out of the count, so three full stars are required.
		Assert.Equal(3, Regex.Matches(lShows[3], "star sprite=star\\b").Count);
		Assert.Contains("label \"Cleared\"", lShows[3]);
		Assert.Matches("label \"00:0\\d/02:00\"[^$]*label \"00:0\\d/01:00\"", lShows[3]);
		Assert.Contains("catMouth sprite=catMouth_happy", lShows[4]);
		// Score keys are the level number minus one; level 1 pays no sardines yet.
		Assert.Equal(2, pref(lPlay, "tutoState"));
		Assert.Equal(3, pref(lPlay, "scoreLevels_0"));
		Assert.Equal(0, pref(lPlay, "sardines"));
		// Tutorial state 2: btPlay starts tutorial level 2; after its victory btQuit reaches the menu and counts the sardines.
		lOut = lPlay.run(new[] { "tap btPlay", "show bubble", "tap bubble" }
			.Concat(paint(2)).Concat(new[] { "wait 4", "tap btQuit", "wait 3", "show HUDMenu/TopHeader/sardines" }).ToArray());
		noError(lOut);
		lShows = Play.shows(lOut);
		Assert.Contains("\"A number on a group mark", lShows[0]);
		int lSardines = pref(lPlay, "sardines");
		Assert.True(lSardines > 0);
		Assert.Contains("sardines \"" + lSardines + "\"", lShows[1]);
		Assert.Equal(3, pref(lPlay, "scoreLevels_1"));
		Assert.True(pref(lPlay, "tutoState") >= 3);
	}

	[Fact]
	public void TutorialVictoryContinueOpensLevelTwo()
	{
		Play lPlay = new Play();
		string lOut = lPlay.run(new[] { "tap btPlay", "tap bubble", "tap bubble" }.Concat(paint(1))
			.Concat(new[] { "wait 4", "tap btQuit", "wait 1", "show bubble" }).ToArray());
		noError(lOut);
		Assert.Contains("\"A number on a group mark", Play.shows(lOut)[0]);
		Assert.Equal(2, pref(lPlay, "continueLevelId"));
	}

	[Fact]
	public void EraserButtonAndEraserPencilClearSlots()
	{
		Play lPlay = level(10);
		// The drag paints two cells with colour 0; the eraser button clears slot_4_0, then colour
		// 0 with pencilEraser toggled clears slot_4_1.
		string lOut = lPlay.run("tap btPlay", "drag Board/slot_4_0 Board/slot_4_1", "show Board/slot_4_0",
			"tap btColorEraser", "tap Board/slot_4_0", "show Board/slot_4_0",
			"tap btColor0", "toggle pencilEraser", "tap Board/slot_4_1", "show Board/slot_4_1");
		noError(lOut);
		string[] lShows = Play.shows(lOut);
		Assert.Contains("slot_4_0/color sprite=squareColor color=(0.85,0.15,0.2,1)", lShows[0]);
		Assert.DoesNotContain("slot_4_0/color", lShows[1]);
		Assert.DoesNotContain("slot_4_1/color", lShows[2]);
		Assert.Equal("-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1", (string)lPlay.prefs()["continueLevelSlots"]);
	}

	[Fact]
	public void WrongCellsShowLineErrorAndAngryCat()
	{
		// Row 0 holds only green; row 3 holds 4 red cells apart (15,16,18,19), so 4 in a block is wrong too.
		Play lPlay = level(10);
		// Shows in order: blank board, row 0's mark and the cat after one wrong tap, row 3 after
		// three red cells, row 3's mark after the fourth, and the board after erasing slot_0_0.
		string lOut = lPlay.run("tap btPlay", "show Board", "tap Board/slot_0_0", "show Board/error_0", "show cat",
			"drag Board/slot_3_0 Board/slot_3_1 Board/slot_3_2", "show Board", "tap Board/slot_3_3", "show Board/error_3",
			"tap btColorEraser", "tap Board/slot_0_0", "wait 1", "show Board");
		Assert.DoesNotContain("ERROR:", lOut);
		string[] lShows = Play.shows(lOut);
		Assert.DoesNotContain("error_", lShows[0]);
		Assert.Contains("error_0 sprite=error", lShows[1]);
		Assert.Contains("catMouth sprite=catMouth_angry", lShows[2]);
		Assert.DoesNotContain("error_3", lShows[3]);
		Assert.Contains("error_3 sprite=error", lShows[4]);
		Assert.DoesNotContain("error_0", lShows[5]);
		Assert.Contains("error_3", lShows[5]);
	}

	[Fact]
	public void HypothesisCancelRestoresAndAcceptKeeps()
	{
		Play lPlay = level(10);
		string lOut = lPlay.run("tap btPlay", "tap Board/slot_4_0", "tap btHypothese", "tap btResumeHypo",
			"tap Board/slot_4_1", "tap Board/slot_4_3", "show Board", "tap btHypothese", "show PopupHypothese", "tap btHypoCancel", "show Board",
			"tap btHypothese", "tap Board/slot_4_1", "tap Board/slot_4_3", "tap btHypothese", "tap btHypoOk", "show Board");
		noError(lOut);
		string[] lShows = Play.shows(lOut);
		// The first guessed cell carries suppositionTag; the later guess looks like a normal cell.
		Assert.Contains("slot_4_1/color sprite=suppositionTag", lShows[0]);
		Assert.Contains("slot_4_3/color sprite=squareColor", lShows[0]);
		Assert.Contains("btHypoCancel", lShows[1]);
		Assert.Contains("slot_4_0/color sprite=squareColor", lShows[2]);
		Assert.DoesNotContain("slot_4_1/color", lShows[2]);
		Assert.DoesNotContain("slot_4_3/color", lShows[2]);
		Assert.Contains("slot_4_1/color sprite=squareColor", lShows[3]);
		Assert.Contains("slot_4_3/color sprite=squareColor", lShows[3]);
		// Row 4 is cells 20 to 24: slot_4_0, slot_4_1 and slot_4_3 hold colour 0, slot_4_2 and
		// slot_4_4 stay -1.
		Assert.EndsWith(",0,0,-1,0,-1", (string)lPlay.prefs()["continueLevelSlots"]);
	}

	[Fact]
	public void MagicBrushPaintsTheSolutionThenShopRefusesPurchase()
	{
		// slot_0_3 is green (colour 1) in level 10's solution while red is selected.
		Play lPlay = level(10, pExtra: ",\"magicPaintBrushNumber\":1");
		// One brush is given; after using it on slot_0_3, tapping btMagic again opens
		// PopupMagicBuy, whose purchase fails in this host.
		string lOut = lPlay.run("tap btPlay", "show buttonsBg/btMagic", "tap btMagic", "tap btResume", "wait 1", "tap Board/slot_0_3",
			"show Board/slot_0_3", "show buttonsBg/btMagic", "tap btMagic", "show PopupMagicBuy", "tap btBuyMagic", "wait 1", "show buttonsBg/btMagic");
		noError(lOut);
		string[] lShows = Play.shows(lOut);
		Assert.Contains("btMagic/label \"1\"", lShows[0]);
		Assert.Contains("slot_0_3/color sprite=squareColor color=(0.3,0.7,0.25,1)", lShows[1]);
		Assert.DoesNotContain("label", lShows[2]);
		Assert.Contains("btMagic/plus", lShows[2]);
		Assert.Contains("btBuyMagic", lShows[3]);
		Assert.Contains("LOG: Purchase failed: com.calralor.logicart.stars_3", lOut);
		Assert.DoesNotContain("label", lShows[4]);
		Assert.Equal(0, pref(lPlay, "magicPaintBrushNumber"));
	}

	[Fact]
	public void PauseResumeRestartBackgroundAndQuit()
	{
		Play lPlay = level(10);
		// Shows: pause popup, timer twice 3 s apart while paused, timer after resuming, whole
		// scene after each background button, timer and board after restart, header and level list
		// after quitting.
		string lOut = lPlay.run("tap btPlay", "tap Board/slot_4_0", "wait 5", "tap btPause", "show PopupPause", "show ui/timer", "wait 3", "show ui/timer",
			"tap btResume", "wait 2", "show ui/timer", "tap btPause", "tap btBgDark", "show", "tap btBgLight", "show", "tap btRestart", "show ui/timer", "show Board",
			"tap btPause", "tap btQuit", "wait 2", "show HUDMenu/TopHeader/title", "show LevelSelection");
		noError(lOut);
		string[] lShows = Play.shows(lOut);
		Assert.Contains("btResume", lShows[0]);
		Assert.Contains("btBgDark", lShows[0]);
		// The timer stops while paused and runs again after btResume.
		Assert.Equal(lShows[1], lShows[2]);
		Assert.NotEqual(lShows[2], lShows[3]);
		Assert.Contains("PopupPause(Clone)/btRestart", lShows[4]);
		Assert.Contains("Main Camera background=(0.2,0.2,0.2,1)", lShows[4]);
		Assert.Contains("Main Camera background=(0.9,0.9,0.85,1)", lShows[5]);
		Assert.Contains("timer \"00:00\"", lShows[6]);
		Assert.DoesNotContain("/color", lShows[7]);
		Assert.Contains("title \"Easy\"", lShows[8]);
		Assert.Contains("LevelSelection(Clone)/Level", lShows[9]);
	}

	[Fact]
	public void UnfinishedBoardContinuesThenRemovedFromTitle()
	{
		Play lPlay = level(10);
		string lOut = lPlay.run("tap btPlay", "drag Board/slot_4_0 Board/slot_4_1", "wait 3");
		noError(lOut);
		Assert.Equal(10, pref(lPlay, "continueLevelId"));
		// The second run resumes the save, then backs out to the title and removes the progress
		// with continueNormalRemoveBt.
		lOut = lPlay.run("show btPlay", "tap btPlay", "show Board/slot_4_0", "show Board/slot_4_2", "show ui/timer", "tap btPause", "tap btQuit", "wait 1",
			"tap btBack", "tap btBack", "tap btBack", "tap continueNormalRemoveBt", "tap btRemoveProgressOk", "wait 1", "show btPlay", "tap btPlay", "show btEasy");
		noError(lOut);
		string[] lShows = Play.shows(lOut);
		Assert.Contains("btPlay/label \"Continue\"", lShows[0]);
		Assert.Contains("slot_4_0/color sprite=squareColor", lShows[1]);
		Assert.DoesNotContain("/color", lShows[2]);
		// 00:03 is the first run's wait 3, saved with the slots.
		Assert.Contains("timer \"00:03\"", lShows[3]);
		Assert.Contains("btPlay/label \"Play\"", lShows[4]);
		Assert.DoesNotContain("continueNormalRemoveBt", lShows[4]);
		Assert.Contains("paintMessage \"Easy\"", lShows[5]);
		Assert.Equal(-1, pref(lPlay, "continueLevelId"));
	}

	[Fact]
	public void AContinueOfALevelThatCannotLoadIsClearedForGood()
	{
		Play lPlay = level(150, "0,1", 5);
		// The save names level 150; as it cannot load, the title returns to Play and the save id
		// becomes -1.
		string lOut = lPlay.run("tap btPlay", "wait 2", "show btPlay");
		noError(lOut);
		Assert.Contains("btPlay/label \"Play\"", Play.shows(lOut)[0]);
		Assert.Equal(-1, pref(lPlay, "continueLevelId"));
	}

	[Fact]
	public void FacebookShareAfterVictorySendsPhoto()
	{
		Play lPlay = level(10, almostSolved());
		// The missing cell wins; only the first btFacebook tap may post the photo, the second must
		// not post again.
		string lOut = lPlay.run("tap btPlay", "tap Board/slot_4_4", "wait 4", "tap btFacebook", "wait 2", "show MessageView", "tap btFacebook", "wait 1");
		noError(lOut);
		Assert.Single(Regex.Matches(lOut, "LOG: FB POST me/photos"));
		Assert.Contains("msgText \"Picture sent!\"", Play.shows(lOut)[0]);
	}

	[Fact]
	public void PencilToggleChangesPaintColourAndHat()
	{
		Play lPlay = level(10);
		// Toggling pencil2, which is not active, prints a HOST: line, so only ERROR: is checked;
		// painting keeps pencil1's green.
		string lOut = lPlay.run("tap btPlay", "show cat/catAvatar/catHat", "toggle pencil1", "show cat/catAvatar/catHat", "toggle pencil2", "tap Board/slot_0_3", "show Board/slot_0_3");
		Assert.DoesNotContain("ERROR:", lOut);
		Assert.Contains("HOST: no active object pencil2", lOut);
		string[] lShows = Play.shows(lOut);
		Assert.Contains("catHat sprite=catHat color=(0.85,0.15,0.2,1)", lShows[0]);
		Assert.Contains("catHat sprite=catHat color=(0.3,0.7,0.25,1)", lShows[1]);
		Assert.Contains("slot_0_3/color sprite=squareColor color=(0.3,0.7,0.25,1)", lShows[2]);
	}

	[Fact]
	public void StarsFollowTimeLimitsAndBestScoreStays()
	{
		// 5x5 limits: 01:00 for three stars, 02:00 for two.
		Play lPlay = level(10, almostSolved(), 90);
		// 90 s already played is past the 01:00 limit but under 02:00, giving two full stars, one
		// empty and a time of 01:3x.
		string lOut = lPlay.run("tap btPlay", "tap Board/slot_4_4", "wait 4", "show starRecap");
		noError(lOut);
		Assert.Equal(2, Regex.Matches(lOut, "star sprite=star\\b").Count);
		Assert.Single(Regex.Matches(lOut, "star sprite=starEmpty"));
		Assert.Contains("label \"01:3", lOut);
		Assert.Equal(2, pref(lPlay, "scoreLevels_9"));
		// 200 s is past both limits, so one star shows, yet the saved best of 2 stays.
		lPlay = level(10, almostSolved(), 200, ",\"scoreLevels_9\":2");
		lOut = lPlay.run("tap btPlay", "tap Board/slot_4_4", "wait 4", "show starRecap");
		noError(lOut);
		Assert.Single(Regex.Matches(lOut, "star sprite=star\\b"));
		Assert.Equal(2, pref(lPlay, "scoreLevels_9"));
	}

	[Fact]
	public void RecolorOffKeepsPaintedSlot()
	{
		Play lPlay = level(10);
		// Picking colour 1 and tapping again leaves slot_0_3 red; recolor_on is set only by the
		// options' btRecolor, as MenuTests shows.
		string lOut = lPlay.run("tap btPlay", "tap Board/slot_0_3", "tap btColor1", "tap Board/slot_0_3", "show Board/slot_0_3");
		noError(lOut);
		Assert.Contains("slot_0_3/color sprite=squareColor color=(0.85,0.15,0.2,1)", Play.shows(lOut)[0]);
	}
}

// One test a job of ../shared/JOBS.md, then the rules they rest on: each loads the example's
// scene, taps as the example does and runs game time, with its own save in a temporary folder.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new instance for each test, so each test gets its own empty temporary folder,
	/// and the game's files start fresh every time.
	/// </summary>
	readonly string folder = Directory.CreateTempSubdirectory("guess").FullName;
	readonly StringWriter log = new StringWriter();

	public GameTests()
	{
		// Scenes are registered before any test calls Load, because every Engine.LoadScene call in
		// these tests names one of them.
		Scenes.Register();
		// The game's data goes into this test's folder, so checks such as the saved help
		// screenshot look here.
		Engine.DataFolder = folder;
		// Console output is captured so tests can assert on logged text such as "Sound set to 0",
		// "(sound letter_placed)" or "end of game".
		Console.SetOut(log);
		// Starting from 0 means that reading 8 on the start screen shows the Start scene set the
		// value itself.
		QualitySettings.antiAliasing = 0;
		// Cleared so the rating tests see only a prompt raised by their own scene.
		RateMe.prompt = null;
	}

	/// <summary>
	/// Deletes the test folder with everything the game wrote into it.
	/// </summary>
	public void Dispose() { Directory.Delete(folder, true); }

	/// <summary>
	/// Loads the scene, then advances game time so its start-up animations and delayed setup have
	/// run; one second is the default.
	/// </summary>
	static void Load(string scene, float seconds = 1)
	{
		Engine.LoadScene(scene);
		Engine.Run(seconds);
	}

	static GameObject Find(string name) { return GameObject.Find(name); }
	static void Click(string name) { Find(name).SendMessage("OnClick"); }
	static float X(string name) { return Find(name).transform.localPosition.x; }
	static string Text(string name) { return Find(name).GetComponentInChildren<UILabel>().text; }
	static LetterButton[] Letters() { return Find("LettersPanel").GetComponentsInChildren<LetterButton>(); }

	/// <summary>
	/// Picks the first button with this letter that is still NotPlaced, so a letter that appears
	/// twice uses a fresh copy; First throws if no such button is left.
	/// </summary>
	static LetterButton Tap(char letter)
	{
		var button = Letters().First(l => l.Letter == letter.ToString() && l.LetterSelectedState == LetterButton.LetterButtonState.NotPlaced);
		button.gameObject.SendMessage("OnClick");
		return button;
	}

	/// <summary>
	/// Taps the letters in word order, which fills the answer slots left to right.
	/// </summary>
	static void Spell(string word) { foreach (var c in word) Tap(c); }

	[Fact]
	public void StartScreenSlidesTheButtonsInAndPulsesTheLoadingLabel()
	{
		// At 1.02 s the buttons have slid to x 0 and the loading label is at scale 1.2; one second
		// later it is back at 1, which shows the pulse.
		Load("Start", 1.02f);
		Assert.Equal(0, X("StartButton"));
		Assert.Equal(0, X("DemoButton"));
		Assert.Equal("Start Level 1", Text("StartButton"));
		Assert.Equal("sound_on", Find("SoundButton").GetComponentInChildren<UISprite>().spriteName);
		Assert.Equal(8, QualitySettings.antiAliasing);
		Assert.Equal(1.2f, Find("LoadingLabel").transform.localScale.x, 3);
		Engine.Run(1);
		Assert.Equal(1f, Find("LoadingLabel").transform.localScale.x, 3);
	}

	[Fact]
	public void SoundButtonTurnsTheSoundOffForTheLevelUntilItIsOnAgainOnResume()
	{
		Load("Start");
		Click("SoundButton");
		Assert.Contains("Sound set to 0", log.ToString());
		Assert.Equal("sound_off", Find("SoundButton").GetComponentInChildren<UISprite>().spriteName);
		Load("FlatUI");
		Assert.Contains("Sound is off", log.ToString());
		Assert.True(AudioListener.pause);
		// Tapping a letter while sound is off must log no "(sound ...)" line.
		Tap(Game.CurrentGame.Word()[0]);
		Assert.DoesNotContain("(sound", log.ToString());
		PlayerPrefs.SetInt("Sound", 1);
		// Sends the resume message with the Sound preference set back to 1, which unpauses the
		// listener.
		Find("UIRoot").SendMessage("OnApplicationPause", false);
		Assert.False(AudioListener.pause);
	}

	[Fact]
	public void StartButtonSlidesTheButtonsOutAndLoadsTheLevel()
	{
		Load("Start");
		Click("StartButton");
		Engine.Run(0.5f);
		// Half a second after the tap, all three buttons have left the screen at x 1000.
		Assert.All(new[] { "StartButton", "DemoButton", "SoundButton" }, b => Assert.Equal(1000, X(b)));
		Engine.Run(0.5f);
		Assert.Equal(0, X("LoadingLabel"));
		// At 1 s the loading label is in place but the scene is unchanged; by 2.5 s FlatUI has
		// loaded.
		Assert.Equal("Start", Engine.SceneName);
		Engine.Run(1.5f);
		Assert.Equal("FlatUI", Engine.SceneName);
	}

	[Fact]
	public void DemoPopsTheBlocksSpellsTheWordAndReturnsToTheStart()
	{
		Load("Start");
		Click("DemoButton");
		Engine.Run(0.1f);
		// The demo scales UIRoot to 0.5 within 0.1 s.
		Assert.Equal(0.5f, Find("UIRoot").transform.localScale.x);
		Assert.Equal(489, Find("TitlePanel").transform.localPosition.y);
		Engine.Run(11);
		// By 11.1 s all blocks are popped and the reveals are used up; by 20.1 s the word is
		// spelled and 55 diamonds show; by 26.1 s the demo is back at Start.
		Assert.Null(Find("Block"));
		Assert.Equal("0", Text("RevealsLabel"));
		Engine.Run(9);
		Assert.Equal("55", Text("DiamondsLabel"));
		Assert.Equal(280, X("HelperDemoLabel"));
		Assert.Equal(-40, X("LetterF"));
		Engine.Run(6);
		Assert.Equal("Start", Engine.SceneName);
	}

	[Fact]
	public void LevelIsSetUpFromItsWordsAndBlocks()
	{
		Load("FlatUI", 0.4f);
		// The hidden image texture is absent at 0.4 s and set by 0.6 s, so the check runs in two
		// steps.
		Assert.Null(Find("HiddenImage").GetComponentInChildren<UITexture>());
		Engine.Run(0.2f);
		Assert.Equal("cat", Find("HiddenImage").GetComponentInChildren<UITexture>().material.mainTexture.name);
		// "cat" gives 3 answer slots; the 12 letter buttons contain C, A, T, D, O and G, with 9
		// blocks, 2 reveals and 100 diamonds.
		Assert.Equal(3, Find("AnswerPanel").transform.childCount);
		var letters = Letters().Select(l => l.Letter).ToList();
		Assert.Equal(12, letters.Count);
		Assert.All("CATDOG", c => Assert.Contains(c.ToString(), letters));
		Assert.Equal(9, Find("BlocksPanel").transform.childCount);
		Assert.Equal("2", Text("RevealsLabel"));
		Assert.Equal("100", Text("DiamondsLabel"));
		Assert.Equal(489, Find("TitlePanel").transform.localPosition.y);
	}

	[Fact]
	public void BlockTapTakesARevealAndFliesOff()
	{
		Load("FlatUI");
		var block = Find("BlocksPanel").transform.GetChild(0).gameObject;
		block.SendMessage("OnClick");
		Engine.Run(0.5f);
		Assert.Equal("1", Text("RevealsLabel"));
		// The block has left its starting x of -166.7, compared to one decimal place.
		Assert.NotEqual(-166.7f, block.transform.localPosition.x, 1);
		Engine.Run(0.6f);
		// By 1.1 s the block is destroyed and 8 of the 9 remain.
		Assert.True(block == null);
		Assert.Equal(8, Find("BlocksPanel").transform.childCount);
	}

	[Fact]
	public void TapAtZeroRevealsKeepsTheBlockAndPointsToHelp()
	{
		Load("FlatUI");
		var blocks = Find("BlocksPanel").GetComponentsInChildren<UIButtonMessage>().Select(b => b.gameObject).ToArray();
		blocks[0].SendMessage("OnClick");
		blocks[1].SendMessage("OnClick");
		// Two taps use both reveals; after 3 s the alert still sits off screen at 1200.
		Engine.Run(3);
		Assert.Equal(1200, X("NoRevelsAlertLabel"));
		blocks[2].SendMessage("OnClick");
		Engine.Run(1.1f);
		Assert.Equal("0", Text("RevealsLabel"));
		// A tap at zero reveals leaves the block in place, slides the alert in to 280 and dims the
		// help button label.
		Assert.True(blocks[2] != null);
		Assert.Equal(280, X("NoRevelsAlertLabel"));
		Assert.True(Find("HelpButton").GetComponentInChildren<UILabel>().alpha < 1);
	}

	[Fact]
	public void RightWordIsCreditedAndTheNextLevelBuiltAndSaved()
	{
		Load("FlatUI");
		// This offset between the panels lets answer slot positions be expressed in letters-panel
		// coordinates.
		var panels = Find("LettersPanel").transform.localPosition - Find("AnswerPanel").transform.localPosition;
		var first = Tap('C');
		// Tapping a placed letter sends it back to its starting position.
		first.gameObject.SendMessage("OnClick");
		Engine.Run(0.5f);
		// Positions are compared as strings, which round to two decimals (the 0.## format), so
		// tiny float errors still match.
		Assert.Equal(first.InitialPosition.ToString(), first.transform.localPosition.ToString());
		Tap('C');
		var second = Tap('A');
		Engine.Run(0.5f);
		// The second placed letter sits at slot 1 of the answer panel, moved by the panel offset.
		Assert.Equal((Find("AnswerPanel").transform.GetChild(1).localPosition - panels).ToString(), second.transform.localPosition.ToString());
		Tap('T');
		Assert.Contains("(sound letter_placed)", log.ToString());
		Engine.Run(0.5f);
		Assert.Equal(280, X("CorrectAlertPanel"));
		Engine.Run(2);
		Assert.Equal(280, X("DiamondsWonLabel"));
		Assert.Equal(" Won 5", Text("DiamondsWonLabel"));
		Engine.Run(3);
		Assert.Equal("Level 2", Text("LevelLabel"));
		// 100 + 5 won = 105 diamonds; "tree" needs 4 slots, and the level, diamonds and 5 reveals
		// are saved.
		Assert.Equal("105", Text("DiamondsLabel"));
		Assert.Equal(4, Find("AnswerPanel").transform.childCount);
		Assert.Equal("tree.psd", PlayerPrefs.GetString("LevelFileName"));
		Assert.Equal(105, PlayerPrefs.GetInt("Diamonds"));
		Assert.Equal(5, PlayerPrefs.GetInt("Revels"));
	}

	[Fact]
	public void WrongWordIsNotCreditedAndAFullRowTakesNoMoreLetters()
	{
		Load("FlatUI");
		Spell("TAC");
		var extra = Tap('D');
		// The row of 3 is full, so the extra D stays NotPlaced.
		Assert.Equal(LetterButton.LetterButtonState.NotPlaced, extra.LetterSelectedState);
		Engine.Run(6);
		// A wrong word leaves diamonds, level and save untouched; the answer panel ends at x -120.
		Assert.Equal(-120, X("AnswerPanel"));
		Assert.Equal(100, Game.CurrentGame.NumDiamonds);
		Assert.Equal("Level 1", Text("LevelLabel"));
		Assert.False(PlayerPrefs.HasKey("LevelFileName"));
	}

	[Fact]
	public void HelpItemsAreChargedAndDoWhatTheySay()
	{
		// 400 diamonds are enough to buy every help item in turn.
		PlayerPrefs.SetInt("Diamonds", 400);
		Load("FlatUI", 2.5f);
		Click("HelpButton");
		Engine.Run(0.5f);
		Assert.True(File.Exists(Path.Combine(folder, "guess_photo_help.png")));
		Assert.Equal(-290, X("HelpMenu"));
		Click("MoveRevealsButton");
		Engine.Run(0.5f);
		Assert.Equal(1200, X("HelpMenu"));
		// Moving reveals raises them from 2 to 4.
		Assert.Equal("4", Text("RevealsLabel"));
		Click("ShowALetterButton");
		var shown = Letters().Single(l => l.LetterSelectedState == LetterButton.LetterButtonState.Suggested);
		Assert.Equal("C", shown.Letter);
		Assert.Equal("suggest_letter_block", shown.GetComponentInChildren<UISprite>().spriteName);
		shown.gameObject.SendMessage("OnClick");
		// A suggested letter ignores taps and keeps its Suggested state.
		Assert.Equal(LetterButton.LetterButtonState.Suggested, shown.LetterSelectedState);
		Click("RemoveLettersButton");
		Engine.Run(0.1f);
		var left = Letters().Select(l => l.Letter).ToList();
		// Removing letters leaves 9 to 11 buttons but always keeps C, A and T; the three items so
		// far cost 400 - 225 = 175 diamonds.
		Assert.InRange(left.Count, 9, 11);
		Assert.All("CAT", c => Assert.Contains(c.ToString(), left));
		Assert.Equal(225, Game.CurrentGame.NumDiamonds);
		Tap('T');
		Click("SkipLevelButton");
		Engine.Run(1.1f);
		// Skipping clears every block within 1.1 s, and the won-diamonds label stays off screen at
		// 1200.
		Assert.Equal(0, Find("BlocksPanel").transform.childCount);
		Engine.Run(1.5f);
		Assert.Equal(1200, X("DiamondsWonLabel"));
		Engine.Run(1);
		Assert.Equal("Level 2", Text("LevelLabel"));
		// The saved count is 145 below the 225 held before the skip.
		Assert.Equal(80, PlayerPrefs.GetInt("Diamonds"));
	}

	[Theory]
	[InlineData("MoveRevealsButton")]
	[InlineData("ShowALetterButton")]
	[InlineData("RemoveLettersButton")]
	[InlineData("SkipLevelButton")]
	[InlineData("DiamondsButton")]
	public void HelpShortOfDiamondsChargesNothingAndOffersMore(string item)
	{
		// 40 diamonds is too few for every listed item; each one opens the more-diamonds menu and
		// changes nothing.
		PlayerPrefs.SetInt("Diamonds", 40);
		Load("FlatUI");
		Click(item);
		Engine.Run(0.5f);
		Assert.Equal(-290, X("MoreDiamondsMenu"));
		Assert.Equal(40, Game.CurrentGame.NumDiamonds);
		Assert.Equal("2", Text("RevealsLabel"));
		Assert.Equal(12, Letters().Count(l => l.LetterSelectedState == LetterButton.LetterButtonState.NotPlaced));
	}

	[Fact]
	public void PassedLevelIsContinuedOnTheNextStart()
	{
		Load("FlatUI");
		Spell("CAT");
		// Five seconds covers the credit and the build of level 2, so the save is written before
		// Start reloads.
		Engine.Run(5);
		Load("Start");
		Assert.Equal("Start Level 2", Text("StartButton"));
		Load("FlatUI");
		Assert.Equal("105", Text("DiamondsLabel"));
		Assert.Equal("TREE", Game.CurrentGame.Word());
	}

	[Fact]
	public void PassingTheLastLevelEndsTheGameAndStartsOver()
	{
		// Starting at moon.psd makes this solve the last level; the game then returns to level 0
		// and saves cat.psd.
		PlayerPrefs.SetString("LevelFileName", "moon.psd");
		Load("FlatUI");
		Spell("MOON");
		Engine.Run(5.5f);
		Assert.Contains("end of game", log.ToString());
		Assert.Equal(280, X("GameCompleteLabel"));
		Assert.Equal(0, Game.CurrentGame.CurrentLevel);
		Assert.Equal("cat.psd", PlayerPrefs.GetString("LevelFileName"));
	}

	[Fact]
	public void RatingIsAskedFromTheSixthLevelOn()
	{
		// A save at apple.psd raises no prompt; one at butterfly.psd raises it and logs "Level 5".
		PlayerPrefs.SetString("LevelFileName", "apple.psd");
		Load("FlatUI");
		Assert.Null(RateMe.prompt);
		PlayerPrefs.SetString("LevelFileName", "butterfly.psd");
		Load("FlatUI");
		Assert.NotNull(RateMe.prompt);
		Assert.Contains("Show Rating. Level 5", log.ToString());
	}

	[Fact]
	public void TestSceneAsksForARatingAndHearsTheAnswer()
	{
		Load("Test", 0.1f);
		// The Test scene logs exactly two lines that parse as numbers.
		Assert.Equal(2, log.ToString().Split('\n').Count(l => float.TryParse(l, out _)));
		Assert.Contains("Ask the user to rate", GUI.buttons);
		GUI.pressed = "Ask the user to rate";
		// One frame is enough for the scene to read the pressed button and raise the prompt.
		Engine.Frame();
		Assert.NotNull(RateMe.prompt);
		// Answering "rate" logs the click and clears the prompt.
		RateMeListener.Answer("rate");
		Assert.Contains("RateMePluginExample - Rate button clicked", log.ToString());
		Assert.Null(RateMe.prompt);
	}
}

// Builds each of the game's scenes in code, as Unity would load them from scene files: the
// objects, their scripts and the inspector values, set before Awake runs.
using System.Linq;
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		// Set before any scene is built, so every scene's scripts read the same height.
		Screen.height = 1136;
		// The keys are the names LoadScene takes; "FlatUI" is the level scene.
		Engine.SceneBuilders["Start"] = BuildStart;
		Engine.SceneBuilders["FlatUI"] = BuildLevel;
		Engine.SceneBuilders["Demo"] = BuildDemo;
		Engine.SceneBuilders["Test"] = BuildTest;
	}

	static void BuildStart()
	{
		var root = Add("UIRoot", null);
		root.AddComponent<Game>();
		var startScene = root.AddComponent<StartScene>();
		root.AddComponent<Quality>();
		// The buttons start off screen at x -1000; the tests expect them at x 0 after a second.
		startScene.StartButton = Add("StartButton", root, -1000, 0);
		startScene.StartButton.AddComponent<StartGame>();
		Label("Label", startScene.StartButton, "Start");
		startScene.DemoButton = Add("DemoButton", root, -1000, -120);
		startScene.DemoButton.AddComponent<StartDemo>();
		Label("Label", startScene.DemoButton, "Demo");
		startScene.SoundButton = Add("SoundButton", root, 250, -400);
		startScene.SoundButton.AddComponent<SetSound>();
		Sprite("Background", startScene.SoundButton, "sound_on");
		startScene.LoadingLabel = Label("LoadingLabel", root, "Loading...", -1000, 0);
		startScene.LoadingLabel.AddComponent<LoadPulse>();
	}

	static void BuildLevel()
	{
		var root = Add("UIRoot", null);
		var game = root.AddComponent<Game>();
		// The levels must be loaded first, because the textures are named after them: "cat.psd"
		// gives "cat", the name the tests read from the hidden image.
		Game.LoadLevels();
		game.HiddenImageTextures = Game.Levels.Select(l => new Texture { name = l.Filename.Replace(".psd", "") }).ToList();
		var level = root.AddComponent<Level>();
		// This is the reward for a solved word; the tests expect 100 diamonds to become 105.
		level.NumDiamondsForLevel = 5;
		level.LevelUpAudio = new AudioClip { name = "level_up" };

		level.TitlePanel = Sprite("TitlePanel", root, "title_bar", 0, 400);
		level.LevelLabel = Label("LevelLabel", level.TitlePanel, "Level 1", -250).GetComponent<UILabel>();
		level.RevealsLabel = Label("RevealsLabel", level.TitlePanel, "", -50).GetComponent<UILabel>();
		level.DiamondsLabel = Label("DiamondsLabel", level.TitlePanel, "", 100).GetComponent<UILabel>();
		Sprite("DiamondsButton", level.TitlePanel, "diamond", 160).AddComponent<DiamondsButton>();
		level.HelpButton = Add("HelpButton", level.TitlePanel, 250);
		level.HelpButton.AddComponent<HelpButton>();
		Label("Label", level.HelpButton, "Help");

		level.HiddenImageGameObject = Add("HiddenImage", root, 0, 60);
		level.BlocksPanel = Add("BlocksPanel", root, 0, 60);
		level.AnswerPanel = Add("AnswerPanel", root, -320, -250);
		level.LettersPanel = Add("LettersPanel", root, -280, -350);
		level.BlockExitPoints = ExitPoints(root);

		// Alerts and menus wait off screen at x 1200, or 2000 for the diamonds menu; the tests
		// expect 280 or -290 while one is shown.
		level.CorrectAlertPanel = Sprite("CorrectAlertPanel", root, "alert_panel", 1200);
		Label("CorrectAlertLabel", level.CorrectAlertPanel, "Correct!");
		level.NoRevelsAlertLabel = Label("NoRevelsAlertLabel", root, "No reveals left! Tap Help", 1200, -100);
		level.DiamondsWonLabel = Sprite("DiamondsWonLabel", root, "diamond", 1200);
		Label("Label", level.DiamondsWonLabel, "");
		level.GameCompleteLabel = Label("GameCompleteLabel", root, "You guessed every picture!", 1200, 100);
		level.HelpMenu = Sprite("HelpMenu", root, "menu", 1200);
		Label("MoveRevealsButton", level.HelpMenu, "More reveals: 50", 0, 150).AddComponent<MoveRevealsButton>();
		Label("ShowALetterButton", level.HelpMenu, "Show a letter: 50", 0, 50).AddComponent<ShowALetterButton>();
		Label("RemoveLettersButton", level.HelpMenu, "Remove letters: 75", 0, -50).AddComponent<RemoveLettersButton>();
		Label("SkipLevelButton", level.HelpMenu, "Skip level: 150", 0, -150).AddComponent<SkipLevelButton>();
		level.MoreDiamondsMenu = Sprite("MoreDiamondsMenu", root, "menu", 2000);
		Label("Label", level.MoreDiamondsMenu, "Get more diamonds");

		// These are built without a parent and handed to Level as prefabs. The answer panel ends
		// up with one answer box per letter, 3 for "cat".
		level.AnswerBoxPrefab = Engine.MakePrefab(Sprite("AnswerBox", null, "answer_box"));
		var letterButton = Add("LetterButton", null);
		var letter = letterButton.AddComponent<LetterButton>();
		letter.PlacedAudioClip = new AudioClip { name = "letter_placed" };
		letter.UnPlacedAudioClip = new AudioClip { name = "letter_unplaced" };
		Sprite("Background", letterButton, "letter_block");
		Label("Label", letterButton, "");
		level.LetterButtonPrefab = Engine.MakePrefab(letterButton);
		var block = Add("BlockButton", null);
		// Blocks start with their Spin turned off.
		block.AddComponent<Spin>().enabled = false;
		// A tap on a block sends "RemoveLetter" to the root, where the Level script sits.
		var message = block.AddComponent<UIButtonMessage>();
		message.target = root;
		message.functionName = "RemoveLetter";
		Sprite("Background", block, "red_block");
		level.BlockButtonPrefab = Engine.MakePrefab(block);
	}

	static void BuildDemo()
	{
		var root = Add("UIRoot", null);
		var demo = root.AddComponent<DemoStart>();
		demo.UIRoot = root;
		demo.TitlePanel = Sprite("TitlePanel", root, "title_bar", 0, 400);
		demo.RevealsLabel = Label("RevealsLabel", demo.TitlePanel, "7", -50).GetComponent<UILabel>();
		demo.DiamondsLabel = Label("DiamondsLabel", demo.TitlePanel, "50", 100).GetComponent<UILabel>();
		demo.DemoLabel = Label("DemoLabel", root, "", 1000, 100);
		demo.HelperDemoLabel = Label("HelperDemoLabel", root, "Stuck? Spend diamonds on help", 1000, -100);
		demo.LettersPanel = Add("LettersPanel", root, -280, -350);
		demo.AnswerPanel = Add("AnswerPanel", root, -320, -250);
		demo.LettersToMove = "FISH".Select((c, i) => Label("Letter" + c, demo.LettersPanel, c.ToString(), i * 80)).ToArray();
		demo.MoveLettersTo = "FISH".Select((c, i) => Sprite("AnswerBox", demo.AnswerPanel, "answer_box", i * 80)).ToArray();
		demo.BlockExitPoints = ExitPoints(root);
		demo.BlocksToPop = Enumerable.Range(0, 7).Select(i =>
		{
			// This lays the seven blocks out in three columns: x = -200 + (i % 3) * 200 and y =
			// 260 - (i / 3) * 200. For example, i = 4 gives (0, 60) and i = 6 gives (-200, -140).
			var block = Add("Block", root, -200 + i % 3 * 200, 260 - i / 3 * 200);
			block.AddComponent<Spin>().enabled = false;
			Sprite("Background", block, "red_block");
			return block;
		}).ToArray();
	}

	static void BuildTest()
	{
		var root = Add("UIRoot", null);
		root.AddComponent<RateMePluginExample>();
		root.AddComponent<TestTransformSpeed>();
		root.AddComponent<SomeOtherValues>();
	}

	static GameObject[] ExitPoints(GameObject root)
	{
		var exits = Add("BlockExitPoints", root);
		// There is one exit point near each corner, at (±800, ±800).
		return new[] { Add("ExitPoint", exits, -800, 800), Add("ExitPoint", exits, 800, 800), Add("ExitPoint", exits, -800, -800), Add("ExitPoint", exits, 800, -800) };
	}

	static GameObject Add(string name, GameObject parent, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		// A null parent leaves the object at the root of the scene.
		go.transform.parent = parent?.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static GameObject Label(string name, GameObject parent, string text, float x = 0, float y = 0)
	{
		var go = Add(name, parent, x, y);
		go.AddComponent<UILabel>().text = text;
		return go;
	}

	static GameObject Sprite(string name, GameObject parent, string spriteName, float x = 0, float y = 0)
	{
		var go = Add(name, parent, x, y);
		go.AddComponent<UISprite>().spriteName = spriteName;
		return go;
	}
}

/*
 * Holds the level list, the current level index and the diamond count, and stores progress in
 * PlayerPrefs. Awake loads the level list once from the "levels" JSON resource into a static list,
 * then restores saved reveals, diamonds and level. CurrentGame looks up the component on the
 * object named UIRoot on every call. NextLevel moves on, hands control to the Level component and
 * saves.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class Game : MonoBehaviour {

	public List<Texture> HiddenImageTextures;
	public int CurrentLevel;
	public static List<GameLevel> Levels;
	public int TimesOpenedBeforeRate = 3;

	public int RevealsPerLevel = 7;
	public int NumDiamonds = 100;
	public float BlocksToRevealsDivisor = 3.2f;	

	private static string prefsKey = "GUESS_SAVE_GAME";

	static void Initialize()
	{
		// The null check in LoadLevels makes later calls reuse the static list, so LoadSaveGame
		// always sees the levels filled.
		LoadLevels();
		CurrentGame.LoadSaveGame();
	}

	void Awake() {
		Initialize();
	}

	public static Game CurrentGame
	{
		get
		{
			return GameObject.Find("UIRoot").GetComponent<Game>();
		}
	}

	public void NextLevel()
	{
		CurrentLevel++;
		// Past the last level the end screen is shown. It sets CurrentLevel back to 0, so the
		// save below stores the first level.
		if (CurrentLevel >= Levels.Count)
		{
			Level.CurrentLevel.ShowEndOfGame();
		}
		else
		{
			Level.CurrentLevel.LoadNextLevel();
		}
		SaveGame();
	}

	public Texture HiddenObjectTexture()
	{
		// Matches a texture name against the level filename with ".psd" removed, so "cat.psd"
		// finds the texture "cat". Returns null if no texture matches.
		return HiddenImageTextures.FirstOrDefault(h => h.name == Levels[CurrentLevel].Filename.Replace(".psd", string.Empty));
	}

	public string Word()
	{
		return Levels[CurrentLevel].Word.ToUpper();
	}
	
	public string Word2()
	{
		return Levels[CurrentLevel].Word2.ToUpper();
	}

	public int NumReveals()
	{
		if (CurrentLevel == -1)
		{
			return 0;
		}
		// Ignores the stored NumReveals and uses blocks squared over the divisor, truncated. For
		// example, 5 blocks give 25 / 3.2 = 7.8, which becomes 7.
		return (int)((float)Levels[CurrentLevel].NumBlocks * (float)Levels[CurrentLevel].NumBlocks/ BlocksToRevealsDivisor);
	}
	
	public int numBlocks() {
		return Levels[CurrentLevel].NumBlocks;
	}

	public static void LoadLevels()
	{
		if (Levels == null)
		{
			Levels = new List<GameLevel>();
			TextAsset jsonFile = (TextAsset)Resources.Load("levels", typeof(TextAsset));

			var dict = Json.Deserialize(jsonFile.text) as IDictionary;

			var list = dict["levels"] as IList;

			// Each entry needs all five keys, and int.Parse throws if either count is not a
			// number.
			foreach (IDictionary level in list)
			{
				var filename = level["filename"].ToString();
				var word = level["word"].ToString();
				var word2 = level["word2"].ToString();
				var numReveals = int.Parse(level["numReveals"].ToString());
				var numBlocks = int.Parse(level["numBlocks"].ToString());

				Levels.Add(new GameLevel
				           {
					Filename = filename,
					Word = word,
					Word2 = word2,
					NumBlocks = numBlocks,
					NumReveals = numReveals,
				});
			}
		}
	}

	public void SaveGame() {
		PlayerPrefs.SetInt("Revels", NumReveals());
		PlayerPrefs.SetInt("Diamonds", NumDiamonds);
		// Saves the filename rather than the index, so LoadSaveGame finds the level again by name
		// even after the list is reordered.
		PlayerPrefs.SetString("LevelFileName", Levels[CurrentLevel].Filename);
	}

	void LoadSaveGame()
	{
		if (Level.CurrentLevel != null)
		{
			if (PlayerPrefs.HasKey("Revels")) {
				Level.CurrentLevel.NumRevels = PlayerPrefs.GetInt("Revels");
			}
			
			Debug.Log(string.Format("Reveals {0}", Level.CurrentLevel.NumRevels));
		}
		
		if (PlayerPrefs.HasKey("Diamonds")) {
			CurrentGame.NumDiamonds = PlayerPrefs.GetInt("Diamonds");
			Debug.Log(string.Format("Diamonds {0}", CurrentGame.NumDiamonds));	
		}
		
		if (PlayerPrefs.HasKey("LevelFileName")) {
			var levelFileName = PlayerPrefs.GetString("LevelFileName");
			
			Debug.Log(string.Format("Level File Name {0}", levelFileName));	
			
			// If no level has the saved filename, CurrentLevel keeps its current value.
			for(int i=0; i< Levels.Count; i++) {
				if (Levels[i].Filename == levelFileName) {
					CurrentLevel = i;
					break;
				}
			}
		}

		Debug.Log(string.Format("Level {0}", CurrentLevel));
	}

	public class GameLevel
	{
		public string Filename
		{
			get; set;
		}
		public string Word
		{
			get; set;
		}
		public string Word2
		{
			get; set;
		}
		public int NumReveals
		{
			get; set;
		}
		public int NumBlocks
		{
			get; set;
		}
	}
}

/*
 * Runs one round of a word puzzle. A hidden image sits under a grid of block buttons, and the
 * player builds the answer by moving letter buttons into a row of answer boxes, spending diamonds
 * on hints. Start applies sound and layout settings, then InitLevel builds everything from
 * Game.CurrentGame. LoadNextLevel destroys the letter buttons, answer boxes and image, then calls
 * InitLevel again. PlacedLetterButtons is the shared state: MoveLetter fills its first empty slot
 * and runs CheckWin, MoveLetterBack clears a slot, and the hint buttons read it to choose letters.
 * Almost every visual change is a coroutine that starts NGUI tweens and waits their length, so
 * animations can overlap.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms.GameCenter;
using Color = UnityEngine.Color;

public class Level : MonoBehaviour {

    /// <summary>
    /// Reveals left this round. RemoveLetter spends one per block; InitLevel resets it from the
    /// game, and AddMoreReveals adds to it.
    /// </summary>
    public int NumRevels { get; set; }
    /// <summary>
    /// The answer. CheckWin compares it, letter by letter, with the labels of the placed buttons.
    /// </summary>
    private string Word;
    /// <summary>
    /// Second word whose letters, minus those of Word, fill free letter slots in InitLevel. Null or
    /// empty skips that step.
    /// </summary>
    private string Word2;
    public GameObject AnswerPanel;
    public GameObject LettersPanel;
    public GameObject BlocksPanel;
    public GameObject TitlePanel;
    public GameObject AnswerBoxPrefab;
    public GameObject LetterButtonPrefab;
    public GameObject BlockButtonPrefab;
    /// <summary>
    /// Targets a removed block flies to; AnimateRemoveBlock picks one at random each time.
    /// </summary>
    public GameObject[] BlockExitPoints;
    public GameObject CorrectAlertPanel;
    public GameObject NoRevelsAlertLabel;
    public GameObject DiamondsWonLabel;
    public GameObject ErrorAlertLabel;
    public GameObject GameCompleteLabel;
    public GameObject PurchaseSuccessAlertLabel;
    public GameObject PurchaseFailedAlertLabel;
    public GameObject HelpMenu;
    public GameObject MoreDiamondsMenu;
    public GameObject HiddenImageGameObject;
    public GameObject HelpButton;

    public string ScreenshotFile = "guess_photo_help.png";

    /// <summary>
    /// InitLevel overwrites this each round: -1 for nine-letter words, 5 otherwise.
    /// </summary>
    public int AnswerBoxWidthSpacing = 5;
    public int LetterBoxWidthSpacing = 5;
    public int AnswerBoxWidthHeight = 75;
    /// <summary>
    /// Size of the letter grid, laid out in two rows of half this count. InitLevel needs
    /// Word.Length to be no greater than this, or its first placement loop never ends.
    /// </summary>
    public int NumLetterBoxes = 12;
    public float LetterMoveSpeed = 0.4f;

    private List<GameObject> BlockButtons;
    private List<GameObject> LetterButtons;
    private List<GameObject> LetterBoxes;
    /// <summary>
    /// Slot i holds the letter button sitting in answer box i, or null. Its length is Word.Length,
    /// and LetterBoxes holds the box for each slot at the same index.
    /// </summary>
    private GameObject[] PlacedLetterButtons;
    public int NumDiamondsForLevel;

    /// <summary>
    /// Set while BounceLabel runs, so a second bounce started meanwhile does nothing.
    /// </summary>
    private bool alertLabelsBusy;
    private bool helpMenuVisible;

    public int AddMoreRevealsCost = 50;
    public int ShowALetterCost = 50;
    public int RemoveALetterCost = 75;
    public int SkipLevelCost = 150;

    public UILabel LevelLabel;
    public UILabel RevealsLabel;
    public UILabel DiamondsLabel;

    public AudioClip LevelUpAudio;

    public GuessStoreKitManager StoreManager;

    private string APP_ID = "YOUR_APP_ID";

    /// <summary>
    /// Made once in InitLevel and reused for letter placement and block exit points.
    /// </summary>
    private System.Random random;

    // Initialization
    private Vector3 diamondsLabelInitialPosition;
    /// <summary>
    /// Captured in Start and used as the return point by SlideUpDown. A label caught mid-slide
    /// therefore never becomes the new rest position.
    /// </summary>
    private Vector3 revealsLabelInitialPosition;
    private Vector3 levelsLabelInitialPosition;
    /// <summary>
    /// Null until the first InitLevel stores the panel's resting position.
    /// </summary>
    private Vector3? AnswerPanelInitialLocation = null;

    // Use this for initialization
    public void Start() {
        // Label positions must be captured before InitLevel, because InitLevel starts the slide
        // coroutines that move those labels.
        HandleSound();
        HandleScreenResolution();
        diamondsLabelInitialPosition = DiamondsLabel.transform.localPosition;
        revealsLabelInitialPosition = RevealsLabel.transform.localPosition;
        levelsLabelInitialPosition = LevelLabel.transform.localPosition;
        InitLevel();
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // Reapplies the stored sound setting whenever the app resumes (pauseStatus false).
        if(!pauseStatus) HandleSound();
    }

    private void HandleSound()
    {
        // A stored 0 under "Sound" mutes all audio. A missing key or any other value leaves it on.
        if (PlayerPrefs.HasKey("Sound") && PlayerPrefs.GetInt("Sound") == 0)
        {
            Debug.Log("Sound is off");
            AudioListener.pause = true;
        }
        else
        {
            AudioListener.pause = false;
            Debug.Log("Sound is on");
        }
    }

    public void HandleScreenResolution() {
        // Moves the title panel by half the screen's height difference from 960, plus one. A
        // 1136-pixel screen gives heightDiff 176, so the panel rises 89 units.
        var heightDiff = Screen.height - 960f;
        Debug.Log(String.Format("screen height {0}. heightDiff {1}", Screen.height, heightDiff));
        TitlePanel.transform.localPosition = new Vector3(TitlePanel.transform.localPosition.x, TitlePanel.transform.localPosition.y + heightDiff / 2 + 1, TitlePanel.transform.localPosition.z);
    }

    public void InitLevel() {
        NumRevels = Game.CurrentGame.NumReveals();
        UpdateLevelLabel();
        LetterButtons = new List<GameObject>();
        LetterBoxes = new List<GameObject>();
        BlockButtons = new List<GameObject>();

        Word = Game.CurrentGame.Word();
        Word2 = Game.CurrentGame.Word2();
        // Nine-letter words get overlapping boxes (spacing -1), which narrows the row to 9*75-9 =
        // 666 units instead of 720.
        if (Word.Length == 9)
        {
            AnswerBoxWidthSpacing = -1;
        }
        else
        {
            AnswerBoxWidthSpacing = 5;
        }

        SetupBlockButtons(Game.CurrentGame.numBlocks());

        // The panel is shifted by leftOffset below on every call, so later rounds first restore
        // the first round's position. Without this the offsets would add up across levels.
        if (AnswerPanelInitialLocation == null)
        {
            AnswerPanelInitialLocation = AnswerPanel.transform.localPosition;
        }
        else
        {
            AnswerPanel.transform.localPosition = (Vector3) AnswerPanelInitialLocation;
        }

        #region Answer Boxes

        PlacedLetterButtons = new GameObject[Word.Length];

        if (random == null) {
            random = new System.Random();
        }

        for (int i = 0; i < Word.Length; i++) {
            var answerBox = NGUITools.AddChild(AnswerPanel, AnswerBoxPrefab);
            
            // Only x and y take the box size; z is copied from this component's own transform.
            answerBox.transform.localScale = new Vector3(AnswerBoxWidthHeight, AnswerBoxWidthHeight, transform.localScale.z);
            answerBox.transform.localPosition = new Vector3(i * AnswerBoxWidthHeight + i * (AnswerBoxWidthSpacing), 0, 0);
            LetterBoxes.Add(answerBox);
        }

        var maxBoxWidth = 640;
        // Centres the row in 640 units using integer division. For 5 letters: (640-(375+25))/2 =
        // 120. For 9 letters with spacing -1: (640-666)/2 = -13, so the row starts left of the
        // panel's origin.
        float leftOffset = (maxBoxWidth - (Word.Length * AnswerBoxWidthHeight + Word.Length * AnswerBoxWidthSpacing)) / 2;
        AnswerPanel.transform.localPosition = new Vector3(AnswerPanel.transform.localPosition.x + leftOffset, AnswerPanel.transform.localPosition.y, AnswerPanel.transform.localPosition.z);

        #endregion

        #region Letter Buttons

        List<char> letters = new List<char>(Word.ToCharArray());
        var lettersToPlace = new string[NumLetterBoxes];

        // Each letter of Word, in order, goes to a random empty slot. Occupied picks are retried,
        // so the loop ends only when every letter has a slot.
        while (letters.Count > 0) {
            var randomSpot = random.Next(lettersToPlace.Length);
            if (lettersToPlace[randomSpot] == null) {
                lettersToPlace[randomSpot] = new string(letters[0], 1);
                letters.RemoveAt(0);
            }
        }

        if (!String.IsNullOrEmpty(Word2)) {
            letters = new List<char>(Word2.ToCharArray());

            // Removes one occurrence of each Word letter from Word2's letters. For Word "CAT" and
            // Word2 "CART", only R remains to be placed.
            foreach (var l in Word) {
                if (letters.Contains(l)) {
                    letters.Remove(l);
                }
            }

            while (letters.Count > 0) {
                // Stops once no slot is empty. Any Word2 letters left over are then dropped.
                if (lettersToPlace.ToList().Count(l => l == null) == 0) {
                    break;
                }

                var randomSpot = random.Next(lettersToPlace.Length);
                if (lettersToPlace[randomSpot] == null) {
                    lettersToPlace[randomSpot] = new string(letters[0], 1);
                    letters.RemoveAt(0);
                }
            }
        }

        for (int i = 0; i < lettersToPlace.Length; i++) {
            if (lettersToPlace[i] == null) {
                // Fills each remaining slot with a random uppercase letter from A to Z (codes 65
                // to 90).
                char randomLetter = Convert.ToChar(Convert.ToInt32(Math.Floor(26 * random.NextDouble() + 65)));
                lettersToPlace[i] = new string(randomLetter, 1);
            }
        }

        for (int i = 0; i < lettersToPlace.Length; i++) {
            var letterButton = NGUITools.AddChild(LettersPanel, LetterButtonPrefab);
            // Buttons start fully transparent; RevealLetterButtonsAlpha fades them in one at a
            // time.
            letterButton.GetComponentsInChildren<UIWidget>().ToList().ForEach(w => { w.alpha = 0; });
            
            var buttonBackground = letterButton.transform.Find("Background");
            var buttonLabel = letterButton.transform.Find("Label");

            buttonBackground.localScale = new Vector3(AnswerBoxWidthHeight, AnswerBoxWidthHeight, transform.localScale.z);

            // first row
            if (i < lettersToPlace.Length / 2) {
                letterButton.transform.localPosition = new Vector3(i * AnswerBoxWidthHeight + i * LetterBoxWidthSpacing, 0, -5);
            }
            // second row
            else {
                // The subtraction pulls the second row back to x 0, and i/(Length/2) is 1 for
                // every second-row index. With 12 slots, 75-unit boxes and spacing 5, slot 6 lands
                // at (0, -80) and slot 11 at (400, -80).
                letterButton.transform.localPosition = new Vector3(i * AnswerBoxWidthHeight + i * LetterBoxWidthSpacing - (lettersToPlace.Length * AnswerBoxWidthHeight + lettersToPlace.Length * LetterBoxWidthSpacing)/2, 0 - i / (lettersToPlace.Length / 2) * AnswerBoxWidthHeight - LetterBoxWidthSpacing, -5);    
            }
            
            buttonLabel.GetComponent<UILabel>().text = lettersToPlace[i];
            
            var lb = letterButton.GetComponent<LetterButton>();
            // MoveLetterBack tweens the button back to this position.
            lb.InitialPosition = letterButton.transform.localPosition;
            lb.Letter = lettersToPlace[i];
            LetterButtons.Add(letterButton);
        }

        #endregion

        UpdateReveals();
        UpdateDiamonds();

        StartCoroutine(RevealLetterButtonsAlpha());
        StartCoroutine(LoadHiddenImage());

        // Runs on every InitLevel from level 5 onward, not once.
        if (Game.CurrentGame.CurrentLevel >= 5) {
            Debug.Log(String.Format("Show Rating. Level {0}", Game.CurrentGame.CurrentLevel));
            RateMe.askToRate(APP_ID, "Rate this app!", "If you enjoy it, rate it!", "Rate", "Remind Me Later", "Don't ask again");            
        }
    }

    public void ShowEndOfGame() {
        Debug.Log("end of game");
        StartCoroutine(SlideInOutLabel(GameCompleteLabel));
        // Resets progress to the first level and saves it.
        Game.CurrentGame.CurrentLevel = 0;
        Game.CurrentGame.SaveGame();
    }

    IEnumerator LoadHiddenImage() {
        // Waits half a second before adding the texture widget. LoadNextLevel later destroys this
        // widget as child 0, along with the material created here.
        yield return new WaitForSeconds(0.5f);
        
        var ut = NGUITools.AddWidget<UITexture>(HiddenImageGameObject);
        ut.transform.localScale = new Vector3(1, 1, 1);
        ut.material = new Material(Shader.Find("Unlit/Transparent Colored"));
        ut.material.mainTexture = Game.CurrentGame.HiddenObjectTexture();
    }

    /// <summary>
    /// Lays numBlocks x numBlocks blocks over a 500-unit square centred on BlocksPanel, filled row
    /// by row from the top left. With 5 blocks per side each cell is 100 units, the first centre is
    /// (-200, 200) and index 7 sits at (0, 100). Scale is multiplied by 5 and then divided by
    /// numBlocks, so 4 per side gives 1.25 times the prefab scale.
    /// </summary>
    public void SetupBlockButtons(int numBlocks)
    {
        int depth = 0;

        var blockWidth = 500f / numBlocks;
        var initialXPosition = -250f + blockWidth / 2;
        var initialYPosition = 250f - blockWidth / 2;
        for(int i = 0; i < numBlocks * numBlocks; i++)
        {
            var block = NGUITools.AddChild(BlocksPanel, BlockButtonPrefab);
            block.transform.localPosition = new Vector3(initialXPosition + blockWidth * (i % numBlocks), initialYPosition - blockWidth * (i / numBlocks), depth);
            block.transform.localScale = block.transform.localScale * 5/numBlocks;
            BlockButtons.Add(block);
        }
    }

    /// <summary>
    /// Each button fades in and pops to 1.2x and back, taking 0.15 s, so 12 buttons finish after
    /// 1.8 s.
    /// </summary>
    IEnumerator RevealLetterButtonsAlpha() {
        float speed = 0.1f;
        float popSpeed = 0.05f;
        foreach (var letterButton in LetterButtons) {
            letterButton.GetComponentsInChildren<UIWidget>().ToList().ForEach(w => TweenAlpha.Begin(w.gameObject, speed, 1));
            yield return new WaitForSeconds(speed / 2);
            letterButton.GetComponentsInChildren<UIWidget>().ToList().ForEach(w => TweenScale.Begin(w.gameObject, popSpeed, w.gameObject.transform.localScale * 1.2f));
            yield return new WaitForSeconds(popSpeed);
            letterButton.GetComponentsInChildren<UIWidget>().ToList().ForEach(w => TweenScale.Begin(w.gameObject, popSpeed, w.gameObject.transform.localScale / 1.2f));
            yield return new WaitForSeconds(popSpeed);
        }
    }

    public static Level CurrentLevel {
        // Searches the scene for the object named "UIRoot" on every access and returns its Level
        // component.
        get { return GameObject.Find("UIRoot").GetComponent<Level>(); }
    }

    /// <summary>
    /// Puts the button in the first empty answer slot, then checks for a win. If every slot is
    /// full, nothing happens.
    /// </summary>
    public void MoveLetter(GameObject letterToMove, bool skipLevel = false) {
        // Box positions are local to AnswerPanel and the button is local to LettersPanel.
        // Subtracting the panels' offset converts the target into the button's space.
        var localOffset = LettersPanel.transform.localPosition - AnswerPanel.transform.localPosition;

        int answerBoxSpotToPlace = -1;

        for (int i = 0; i < PlacedLetterButtons.Length; i++) {
            if (PlacedLetterButtons[i] == null) {
                answerBoxSpotToPlace = i;
                break;
            }
        }

        if (answerBoxSpotToPlace != -1) {
            var answerBoxLocation = LetterBoxes[answerBoxSpotToPlace].transform.localPosition;
            answerBoxLocation = answerBoxLocation - localOffset;

            PlacedLetterButtons[answerBoxSpotToPlace] = letterToMove;
            // The slot is claimed before the tween starts, so CheckWin sees the letter at once
            // while it is still moving.
            StartCoroutine(MoveLetter(letterToMove, answerBoxLocation));
            CheckWin(skipLevel);
        }
    }

    IEnumerator MoveLetter(GameObject letterToMove, Vector3 toPlaceAt) {
        TweenPosition.Begin(letterToMove, LetterMoveSpeed, toPlaceAt);
        yield return new WaitForSeconds(LetterMoveSpeed);
    }

    public void MoveLetterBack(GameObject letterToMove) {
        // The button must occupy a slot; otherwise IndexOf returns -1 and the assignment throws.
        var indexToRemove = PlacedLetterButtons.ToList().IndexOf(letterToMove);
        PlacedLetterButtons[indexToRemove] = null;
        StartCoroutine(MoveLetter(letterToMove, letterToMove.GetComponent<LetterButton>().InitialPosition));
    }

    IEnumerator PopCorrectAlertPanel() {
        CorrectAlertPanel.SetActive(true);
        var correctLabel = CorrectAlertPanel.transform.Find("CorrectAlertLabel").gameObject;
        CorrectAlertPanel.animation.Play("explosion");
        TweenScale.Begin(correctLabel, 1.5f, correctLabel.transform.localScale * 1.3f);
        yield return new WaitForSeconds(1.5f);
        CorrectAlertPanel.SetActive(false);
    }

    IEnumerator BounceLabel(GameObject label) {
        // Only one bounce runs at a time; a call made while busy ends without moving anything.
        if (alertLabelsBusy == false) {
            alertLabelsBusy = true;
            TweenPosition.Begin(label, 0.4f, new Vector3(0, 0, 0)).method = UITweener.Method.EaseInOut;
            yield return new WaitForSeconds(0.4f);
            TweenScale.Begin(label, 0.4f, label.transform.localScale * 2);
            yield return new WaitForSeconds(0.4f);
            TweenScale.Begin(label, 0.4f, label.transform.localScale / 2);
            yield return new WaitForSeconds(0.4f);
            TweenPosition.Begin(label, 0.4f, new Vector3(0, -800, 0)).method = UITweener.Method.EaseInOut;
            yield return new WaitForSeconds(0.4f);
            alertLabelsBusy = false;
        }
    }

    void DiscardAllBlocks()
    {
        foreach (var blockButton in BlockButtons)
        {
            // Blocks already removed by RemoveLetter stay in the list after Destroy. Unity then
            // reports them as equal to null, so they are skipped here.
            if (blockButton != null) StartCoroutine(AnimateRemoveBlock(blockButton));
        }
    }

    /// <summary>
    /// Joins the labels of the placed buttons in slot order and skips empty slots, so the joined
    /// length reaches Word.Length only when every box is filled. A full but wrong row shakes; a
    /// correct one clears the blocks, awards diamonds and advances the level once the alert
    /// sequence ends.
    /// </summary>
    public void CheckWin(bool skipLevel = false) {
        string placed = String.Empty;
        foreach (var g in PlacedLetterButtons) {
            if (g != null) {
                placed += g.transform.Find("Label").GetComponent<UILabel>().text;
            }
        }
        if (placed.Length == Word.Length) {
            if (placed == Word) {
                DiscardAllBlocks();
                // Awarded even when skipLevel is true; the flag only hides the "Won" label.
                Game.CurrentGame.NumDiamonds += NumDiamondsForLevel;
                StartCoroutine(SlideInOutCompleteLabel(skipLevel, () => { Game.CurrentGame.NextLevel(); }));
                NGUITools.PlaySound(LevelUpAudio, 0.2f);
            }
            else {
                StartCoroutine(ShakeObject(AnswerPanel));                
            }
        }
    }

    /// <summary>
    /// Spends one reveal to fly the given block away. At zero reveals, the help button pulses and
    /// the no-reveals alert slides in; this happens both on the last reveal and on any later
    /// attempt, which removes nothing.
    /// </summary>
    public void RemoveLetter(GameObject blockButton) {                
        if (NumRevels > 0) {
            NumRevels--;
            StartCoroutine(AnimateRemoveBlock(blockButton));

            if (NumRevels == 0) {
                StartCoroutine(PulseLabel(HelpButton, 2));
                StartCoroutine(SlideInOutLabel(NoRevelsAlertLabel));
            }
        }
        else {
            StartCoroutine(PulseLabel(HelpButton, 2));
            StartCoroutine(SlideInOutLabel(NoRevelsAlertLabel));
        }
        UpdateReveals();
    }

    IEnumerator AnimateRemoveBlock(GameObject blockButton)
    {
        // Raising the background depth draws the spinning block above its neighbours as it leaves.
        blockButton.transform.Find("Background").gameObject.GetComponent<UISprite>().depth++;
        blockButton.GetComponent<Spin>().enabled = true;
        Vector3 randomExitPosition = BlockExitPoints[random.Next(0, BlockExitPoints.Length)].transform.localPosition;
        TweenPosition.Begin(blockButton, 1, randomExitPosition);

        yield return new WaitForSeconds(1f);
        Destroy(blockButton);
    }

    public void UpdateReveals() {
        // The label is refreshed only while NumRevels is not negative.
        if (NumRevels >= 0) {
            StartCoroutine(SlideUpDown(RevealsLabel.gameObject, () => RevealsLabel.text = String.Format("{0}", NumRevels), revealsLabelInitialPosition));
        }
    }

    public void UpdateDiamonds() {
        StartCoroutine(SlideUpDown(DiamondsLabel.gameObject, () => DiamondsLabel.text = String.Format("{0}", Game.CurrentGame.NumDiamonds), diamondsLabelInitialPosition));
    }

    private void UpdateLevelLabel() {
        // CurrentLevel is counted from zero, so the label shows CurrentLevel + 1. At level 0 the
        // label is left unchanged.
        if (Game.CurrentGame.CurrentLevel > 0) {
            StartCoroutine(SlideUpDown(LevelLabel.gameObject, () => LevelLabel.text = String.Format("Level {0}", Game.CurrentGame.CurrentLevel + 1), levelsLabelInitialPosition));
        }
    }

    /// <summary>
    /// The argument is the menu's current state: false slides it in and true slides it out. Each
    /// hint button passes true to close the menu before acting.
    /// </summary>
    public void ShowHideHelpMenu(bool helpMenuVisible) {
        StartCoroutine(BounceHelpMenu(helpMenuVisible));
    }

    public void CheckShowHelpMenu()
    {
        ShowHideHelpMenu(false);
    }

    public void ShowHideMoreDiamondsMenu(bool diamondsMenuVisible) {
        StartCoroutine(BounceDiamondsMenu(diamondsMenuVisible));
    }

    private IEnumerator ShakeObject(GameObject gameObject) {
        // The 0.4 s wait matches the default LetterMoveSpeed, so the last letter has arrived
        // before the shake starts.
        yield return new WaitForSeconds(0.4f);
        // Moves +10, -10, -10, +10 twice, a net offset of zero. Placed letters belong to
        // LettersPanel, not AnswerPanel, so each one is moved with the panel.
        for (var i = 0; i < 2; i++) {
            TweenPosition.Begin(gameObject, 0.03f, new Vector3(gameObject.transform.localPosition.x + 10, gameObject.transform.localPosition.y,
                              gameObject.transform.localPosition.z));
            for (var j = 0; j < PlacedLetterButtons.Length; j++) {
                if (PlacedLetterButtons[j] != null) {
                    TweenPosition.Begin(PlacedLetterButtons[j], 0.03f,
                          new Vector3(PlacedLetterButtons[j].transform.localPosition.x + 10, PlacedLetterButtons[j].transform.localPosition.y,
                                      PlacedLetterButtons[j].transform.localPosition.z));
                }
            }
            yield return new WaitForSeconds(0.03f);
            TweenPosition.Begin(gameObject, 0.03f, new Vector3(gameObject.transform.localPosition.x - 10, gameObject.transform.localPosition.y,
                              gameObject.transform.localPosition.z));
            for (var j = 0; j < PlacedLetterButtons.Length; j++) {
                if (PlacedLetterButtons[j] != null) {
                    TweenPosition.Begin(PlacedLetterButtons[j], 0.03f,
                          new Vector3(PlacedLetterButtons[j].transform.localPosition.x - 10, PlacedLetterButtons[j].transform.localPosition.y,
                                      PlacedLetterButtons[j].transform.localPosition.z));
                }
            }
            yield return new WaitForSeconds(0.03f);
            TweenPosition.Begin(gameObject, 0.03f, new Vector3(gameObject.transform.localPosition.x - 10, gameObject.transform.localPosition.y,
                              gameObject.transform.localPosition.z));
            for (var j = 0; j < PlacedLetterButtons.Length; j++) {
                if (PlacedLetterButtons[j] != null) {
                    TweenPosition.Begin(PlacedLetterButtons[j], 0.03f,
                          new Vector3(PlacedLetterButtons[j].transform.localPosition.x - 10, PlacedLetterButtons[j].transform.localPosition.y,
                                      PlacedLetterButtons[j].transform.localPosition.z));
                }
            }
            yield return new WaitForSeconds(0.03f);
            TweenPosition.Begin(gameObject, 0.03f, new Vector3(gameObject.transform.localPosition.x + 10, gameObject.transform.localPosition.y,
                              gameObject.transform.localPosition.z));
            for (var j = 0; j < PlacedLetterButtons.Length; j++) {
                if (PlacedLetterButtons[j] != null) {
                    TweenPosition.Begin(PlacedLetterButtons[j], 0.03f,
                          new Vector3(PlacedLetterButtons[j].transform.localPosition.x + 10, PlacedLetterButtons[j].transform.localPosition.y,
                                      PlacedLetterButtons[j].transform.localPosition.z));
                }
            }
            yield return new WaitForSeconds(0.03f);
        }
    }

    /// <summary>
    /// Fades the object's first child label to transparent and back, taking 2 s per cycle.
    /// </summary>
    private IEnumerator PulseLabel(GameObject label, int numberTimes) {
        float speed = 1f;
        for (var i = 0; i < numberTimes; i++) {
            TweenAlpha.Begin(label.GetComponentInChildren<UILabel>().gameObject, speed, 0);
            yield return new WaitForSeconds(speed);
            TweenAlpha.Begin(label.GetComponentInChildren<UILabel>().gameObject, speed, 1);
            yield return new WaitForSeconds(speed);
        }
    }

    private IEnumerator SlideUpDown(GameObject label, Action onTransition, Vector3 labelInitialPosition, float preDelay = 0) {
        float speed = 0.2f;
        var initialPosition = label.transform.localPosition;

        yield return new WaitForSeconds(preDelay);
        // A zero-length tween jumps the label 100 units up. The text is then changed, and the
        // label eases back to its stored rest position.
        TweenPosition.Begin(label, 0, new Vector3(label.transform.localPosition.x, label.transform.localPosition.y + 100, label.transform.localPosition.z)).method = UITweener.Method.EaseIn;
        onTransition();
        TweenPosition.Begin(label, speed, labelInitialPosition).method = UITweener.Method.EaseIn;
        yield return new WaitForSeconds(speed);
    }

    IEnumerator SlideInOutLabel(GameObject label) {
        // Slides in to x 280, holds for 2 s, then leaves to x 1200, taking 2.4 s in all.
        TweenPosition.Begin(label, 0.4f, new Vector3(280, label.transform.localPosition.y, label.transform.localPosition.z)).method = UITweener.Method.EaseIn;
        yield return new WaitForSeconds(2f);
        TweenPosition.Begin(label, 0.4f, new Vector3(1200, label.transform.localPosition.y, label.transform.localPosition.z)).method = UITweener.Method.EaseIn;
        yield return new WaitForSeconds(0.4f);
    }

    /// <summary>
    /// Slides the correct panel in and out. Unless skipLevel is set, the diamonds-won label follows
    /// and the diamond count refreshes while it is shown. onTransition runs at the end: 4.8 s after
    /// the start normally, or 3 s when skipping.
    /// </summary>
    IEnumerator SlideInOutCompleteLabel(bool skipLevel = false, Action onTransition = null) {
        DiamondsWonLabel.GetComponentInChildren<UILabel>().text = String.Format(" Won {0}", NumDiamondsForLevel);
        TweenPosition.Begin(CorrectAlertPanel, 0.3f, new Vector3(280, CorrectAlertPanel.transform.localPosition.y, CorrectAlertPanel.transform.localPosition.z)).method = UITweener.Method.EaseIn;
        yield return new WaitForSeconds(1.5f);
        TweenPosition.Begin(CorrectAlertPanel, 0.3f, new Vector3(1200, CorrectAlertPanel.transform.localPosition.y, CorrectAlertPanel.transform.localPosition.z)).method = UITweener.Method.EaseIn;
        yield return new WaitForSeconds(0.5f);
        if (!skipLevel) {
            TweenPosition.Begin(DiamondsWonLabel, 0.3f, new Vector3(280, DiamondsWonLabel.transform.localPosition.y, DiamondsWonLabel.transform.localPosition.z)).method = UITweener.Method.EaseIn;
            yield return new WaitForSeconds(1.5f);        
            UpdateDiamonds();            
            TweenPosition.Begin(DiamondsWonLabel, 0.3f, new Vector3(1200, DiamondsWonLabel.transform.localPosition.y, DiamondsWonLabel.transform.localPosition.z)).method = UITweener.Method.EaseIn;
            yield return new WaitForSeconds(0.3f);
        }        
        yield return new WaitForSeconds(1f);

        if (onTransition != null) {
            onTransition();
        }
    }

    /// <summary>
    /// The assignments below change only the parameter; the field of the same name is never set.
    /// </summary>
    IEnumerator BounceHelpMenu(bool helpMenuVisible) {
        if (helpMenuVisible == false) {
            TweenPosition.Begin(HelpMenu, 0.4f, new Vector3(-290, HelpMenu.transform.localPosition.y, HelpMenu.transform.localPosition.z)).method = UITweener.Method.EaseInOut;
            helpMenuVisible = true;
            yield return new WaitForSeconds(0.4f);
        }
        else {
            TweenPosition.Begin(HelpMenu, 0.4f, new Vector3(1200, HelpMenu.transform.localPosition.y, HelpMenu.transform.localPosition.z)).method = UITweener.Method.EaseInOut;
            helpMenuVisible = false;
            yield return new WaitForSeconds(0.4f);
        }
    }

    /// <summary>
    /// false slides the diamonds menu in to x -290; true sends it out to x 2000.
    /// </summary>
    IEnumerator BounceDiamondsMenu(bool diamondsMenuVisible) {
        if (diamondsMenuVisible == false) {
            TweenPosition.Begin(MoreDiamondsMenu, 0.4f, new Vector3(-290, MoreDiamondsMenu.transform.localPosition.y, MoreDiamondsMenu.transform.localPosition.z)).method = UITweener.Method.EaseInOut;
            yield return new WaitForSeconds(0.4f);
            diamondsMenuVisible = true;
        }
        else {
            TweenPosition.Begin(MoreDiamondsMenu, 0.4f, new Vector3(2000, MoreDiamondsMenu.transform.localPosition.y, MoreDiamondsMenu.transform.localPosition.z)).method = UITweener.Method.EaseInOut;
            yield return new WaitForSeconds(0.4f);
            diamondsMenuVisible = false;
        }
    }

    #region Help Menu Buttons
    public void AddMoreReveals() {
        ShowHideHelpMenu(true);
        if (Game.CurrentGame.NumDiamonds >= AddMoreRevealsCost) {
            Game.CurrentGame.NumDiamonds -= AddMoreRevealsCost;
            UpdateDiamonds();

            // Adds half the level's starting reveals, rounded down, plus one. A level starting
            // with 5 reveals gives 3 more.
            NumRevels += (Game.CurrentGame.NumReveals() / 2 + 1);
            UpdateReveals();
        }
        else {
            ShowHideMoreDiamondsMenu(false);
        }
    }

    /// <summary>
    /// Boxes fill from the left, so the first empty box is the next letter of Word. MoveLetter also
    /// fills that same box, so the shown letter lands in its correct place. Diamonds are charged
    /// only if an unplaced button with that letter exists.
    /// </summary>
    public void ShowALetter() {
        ShowHideHelpMenu(true);
        if (Game.CurrentGame.NumDiamonds >= ShowALetterCost) {
            int answerBoxSpotToPlace = -1;

            for (int i = 0; i < PlacedLetterButtons.Length; i++) {
                if (PlacedLetterButtons[i] == null) {
                    answerBoxSpotToPlace = i;
                    break;
                }
            }

            // With every box filled there is no letter to show, and nothing is charged.
            if (answerBoxSpotToPlace == -1) return;

            var letter = new string(Word[answerBoxSpotToPlace], 1);

            LetterButtons.ForEach(l => Debug.Log(l.GetComponent<LetterButton>().ToString()));

            var letterButton = LetterButtons.FirstOrDefault(lb => lb.GetComponent<LetterButton>().LetterSelectedState == LetterButton.LetterButtonState.NotPlaced && lb.GetComponent<LetterButton>().Letter == letter);


            if (letterButton != null) {
                letterButton.GetComponent<LetterButton>().LetterSelectedState = LetterButton.LetterButtonState.Placed;
                MoveLetter(letterButton);
                letterButton.GetComponentInChildren<UISprite>().spriteName = "suggest_letter_block";
                // Placed is set first and then Suggested; the sprite change marks the button as a
                // bought hint.
                letterButton.GetComponent<LetterButton>().LetterSelectedState = LetterButton.LetterButtonState.Suggested;
                Game.CurrentGame.NumDiamonds -= ShowALetterCost;
                UpdateDiamonds();
            }
        }
        else {
            ShowHideMoreDiamondsMenu(false);
        }
    }

    /// <summary>
    /// Destroys up to three unplaced buttons whose letter is not in Word. The charge is taken even
    /// if no such button exists.
    /// </summary>
    public void RemoveLetters() {
        ShowHideHelpMenu(true);
        if (Game.CurrentGame.NumDiamonds >= RemoveALetterCost) {
            Game.CurrentGame.NumDiamonds -= RemoveALetterCost;
            UpdateDiamonds();

            var lettersNotInWord = LetterButtons.Where(lb => lb.GetComponent<LetterButton>().LetterSelectedState == LetterButton.LetterButtonState.NotPlaced && !Word.Contains(lb.GetComponent<LetterButton>().Letter)).ToList();
            for (int i = 0; i < 3 && i < lettersNotInWord.Count; i++) {
                if (lettersNotInWord[i] != null) {
                    Destroy(lettersNotInWord[i]);
                    // Dropping the buttons from LetterButtons keeps later hint searches and
                    // LoadNextLevel from reaching destroyed objects.
                    LetterButtons.Remove(lettersNotInWord[i]);
                }
            }
        }
        else {
            ShowHideMoreDiamondsMenu(false);
        }
    }

    public void SkipLevel() {
        ShowHideHelpMenu(true);
        if (Game.CurrentGame.NumDiamonds >= SkipLevelCost) {
            DiscardAllBlocks();

            // Letters in a box they don't belong to go back first, so that each letter of Word
            // can be placed below.
            for (int i = 0; i < PlacedLetterButtons.Length; i++) {
                if (PlacedLetterButtons[i] != null && PlacedLetterButtons[i].GetComponent<LetterButton>().Letter != new string(Word[i], 1)) {
                    PlacedLetterButtons[i].GetComponent<LetterButton>().LetterSelectedState = LetterButton.LetterButtonState.NotPlaced;
                    MoveLetterBack(PlacedLetterButtons[i]);
                }
            }

            // The loop runs from the left because MoveLetter uses the first empty slot, so filling
            // in ascending order lands Word[i] in box i. CheckWin runs after each move, and only
            // the move that fills the row completes the level, with skipLevel set.
            for (int i = 0; i < PlacedLetterButtons.Length; i++) {
                if (PlacedLetterButtons[i] == null) {
                    var letter = new string(Word[i], 1);

                    var letterButton = LetterButtons.FirstOrDefault(lb => lb.GetComponent<LetterButton>().LetterSelectedState == LetterButton.LetterButtonState.NotPlaced && lb.GetComponent<LetterButton>().Letter == letter);

                    if (letterButton != null) {
                        letterButton.GetComponent<LetterButton>().LetterSelectedState = LetterButton.LetterButtonState.Placed;
                        MoveLetter(letterButton, true);
                    }
                }
            }

            // Charged after the letters are moved, whether or not a button was found for every
            // box.
            Game.CurrentGame.NumDiamonds -= SkipLevelCost;
            UpdateDiamonds();
        }
        else {
            ShowHideMoreDiamondsMenu(false);
        }
    }

    #endregion

    #region Help Utilities

    /// <summary>
    /// True while at least one answer box is empty.
    /// </summary>
    public bool CanTakeMoreLetters() {
        for (int i = 0; i < PlacedLetterButtons.Length; i++) {
            if (PlacedLetterButtons[i] == null) {
                return true;
            }
        }
        return false;
    }

    #endregion

    #region Clean Up

    /// <summary>
    /// Block buttons are not destroyed here; a win already sends them off with AnimateRemoveBlock.
    /// InitLevel then replaces every list with new ones.
    /// </summary>
    public void LoadNextLevel() {
        foreach (var g in LetterButtons) {
            Destroy(g);
        }

        foreach (var g in LetterBoxes) {
            Destroy(g);
        }

        // Child 0 is the texture widget added by LoadHiddenImage. It is destroyed so the next
        // level's image does not stack on top, and the material made for it goes too.
        Destroy(HiddenImageGameObject.transform.GetChild(0).GetComponent<UITexture>().material);
        Destroy(HiddenImageGameObject.transform.GetChild(0).gameObject);

        InitLevel();
    }


    #endregion
}

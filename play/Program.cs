// The start: does Unity's part for the game's one level. It builds the level as its scene would,
// then reads typed commands and prints the game as text after each frame.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    const string Commands = "Commands: X Y clicks the field in column X, row Y; new; sound; help; ok";

    /// <summary>
    /// Launch must run first, since Command and Print look up the board it builds. Each line read
    /// is one turn: the command, a frame, then a printout. A rejected line also reprints the
    /// command list but still gets its frame.
    /// </summary>
    static void Main()
    {
        Launch();
        Console.WriteLine(Commands);
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Command(line))
            {
                Console.WriteLine(Commands);
            }
            PlayerLoop.Frame();
            Print();
        }
    }

    /// <summary>
    /// Registers the level, loads it and runs its first frame.
    /// </summary>
    public static void Launch()
    {
        // The field prefab is an asset: made before the level loads, it is no object of the level.
        GameObject field = new GameObject("Field");
        field.AddComponent<SpriteRenderer>();
        FieldManager fieldManager = field.AddComponent<FieldManager>();
        // Print and the tests tell a closed field by its renderer colour being equal to
        // takenField, so these two colours must differ.
        fieldManager.emptyField = new Color(1, 1, 1);
        fieldManager.takenField = new Color(0.3f, 0.3f, 0.3f);
        // Level 0 is the first action added here. The load destroys every object not kept, this
        // prefab included, yet the lambda still holds it, so every build of level 0 gets the same
        // prefab.
        PlayerLoop.levels.Add(() => BuildLevel(field));
        Application.LoadLevel(0);
        // The load has already run Awake; this frame runs each script's Start and first Update
        // before anything is printed.
        PlayerLoop.Frame();
    }

    /// <summary>
    /// Links the level's objects to one another as a scene's saved references would. All these
    /// fields are set before any Awake, since LoadLevel wakes the objects only after this builder
    /// returns.
    /// </summary>
    static void BuildLevel(GameObject field)
    {
        BoardGenerator bg = new GameObject("Board").AddComponent<BoardGenerator>();
        PathFinder pf = new GameObject("PathFinder").AddComponent<PathFinder>();
        GameObject catObject = new GameObject("Cat");
        catObject.AddComponent<SpriteRenderer>();
        CatManager cat = catObject.AddComponent<CatManager>();
        bg.numberFieldsWidth = 11;
        bg.numberFieldsHeight = 11;
        bg.deltaX = 1;
        bg.deltaY = 0.9f;
        // Half a field step to the right of startX; with deltaX at 1 that is 0.5 further.
        bg.startX2 = bg.startX + bg.deltaX / 2;
        bg.fieldsToClose = 10;
        bg.pf = pf;
        bg.field = field;
        // 60 is field (5, 5) when ids count x * 11 + y, which agrees with currentX and currentY
        // below.
        pf.currentId = 60;
        pf.bg = bg;
        pf.cat = cat;
        cat.currentX = 5;
        cat.currentY = 5;
        cat.bg = bg;
        cat.pf = pf;

        GameState gameState = new GameObject("GameState").AddComponent<GameState>();
        // Windows start hidden; Print lists each active one by its name, so the name is the
        // message shown.
        gameState.lostWindow = Window("Game lost: the cat got away");
        gameState.wonWindow = Window("Game won: the cat is trapped");
        gameState.howToPlayWindow = Window("How to play: close fields so that the cat can't reach the edge (ok hides this)");
        Stats("WonGames", "wonGames", "Won:");
        Stats("LostGames", "lostGames", "Lost:");

        GameObject soundButton = new GameObject("Sound");
        Image image = soundButton.AddComponent<Image>();
        SoundSettings sound = soundButton.AddComponent<SoundSettings>();
        sound.music = new GameObject("Music").AddComponent<AudioSource>();
        sound.soundOnSprite = new Sprite { name = "on" };
        sound.soundOffSprite = new Sprite { name = "off" };
        image.sprite = sound.soundOnSprite;

        new GameObject("NewGame").AddComponent<NewGame>();
        new GameObject("Interstitial").AddComponent<AdsScript>().adUnitId = "interstitial-ad-unit";
        new GameObject("Banner").AddComponent<Ads>().adUnitId = "banner-ad-unit";
        new GameObject("GoogleAnalytics").AddComponent<GoogleAnalytics>();
        GameObject runningCat = new GameObject("RunningCat");
        runningCat.AddComponent<RectTransform>();
        runningCat.AddComponent<CatRun>().positionX = -300;
    }

    static GameObject Window(string name)
    {
        GameObject window = new GameObject(name);
        window.SetActive(false);
        return window;
    }

    static void Stats(string name, string key, string prefix)
    {
        GameObject stats = new GameObject(name);
        stats.AddComponent<Text>();
        GamesStatsDisplay display = stats.AddComponent<GamesStatsDisplay>();
        // The test of saved counts stores wonGames and lostGames and expects Won: 3 and Lost: 2,
        // so tag carries the preference key and prefixText the label.
        display.tag = key;
        display.prefixText = prefix;
    }

    /// <summary>
    /// Clicks a field or presses a button; false for a field off the board or an unknown command.
    /// </summary>
    public static bool Command(string line)
    {
        // Looked up on each call, so after a new level loads the command reaches the new board
        // rather than a destroyed one.
        BoardGenerator bg = GameObject.Find("Board").GetComponent<BoardGenerator>();
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int x;
        int y;
        // Two integers are a click: 3 4 clicks column 3, row 4, while 11 0 fails the bounds check
        // on the 11 by 11 board and returns false.
        if (words.Length == 2 && int.TryParse(words[0], out x) && int.TryParse(words[1], out y))
        {
            if (x < 0 || y < 0 || x >= bg.numberFieldsWidth || y >= bg.numberFieldsHeight)
            {
                return false;
            }
            // The click goes to every component of the field as OnMouseDown, the message Unity
            // sends on a mouse press.
            bg.boardFieldManager[x, y].gameObject.SendMessage("OnMouseDown");
            return true;
        }
        switch (line.Trim())
        {
            case "new":
                GameObject.Find("NewGame").SendMessage("click");
                return true;
            case "sound":
                GameObject.Find("Sound").SendMessage("changeSound");
                return true;
            case "help":
                GameObject.Find("GameState").SendMessage("showHowToPlay");
                return true;
            case "ok":
                GameObject.Find("GameState").SendMessage("hideHowToPlay");
                return true;
        }
        return false;
    }

    /// <summary>
    /// The board with the top row first: . open, # closed, C the cat; then the open windows,
    /// the statistics and the sound button.
    /// </summary>
    static void Print()
    {
        BoardGenerator bg = GameObject.Find("Board").GetComponent<BoardGenerator>();
        GameObject cat = GameObject.Find("Cat");
        Console.Write("   ");
        for (int x = 0; x < bg.numberFieldsWidth; x++)
        {
            Console.Write("{0,4}", x);
        }
        Console.WriteLine();
        for (int y = bg.numberFieldsHeight - 1; y >= 0; y--)
        {
            // Odd rows are indented two characters, half of a four-wide cell, so they sit offset
            // from the rows above and below.
            Console.Write("{0,3}{1}", y, y % 2 != 0 ? "  " : "");
            for (int x = 0; x < bg.numberFieldsWidth; x++)
            {
                FieldManager fieldManager = bg.boardFieldManager[x, y];
                // A field prints as closed only when its colour equals takenField in all four
                // channels; any other colour prints as open.
                char shown = fieldManager.GetComponent<SpriteRenderer>().color.Equals(fieldManager.takenField) ? '#' : '.';
                Vector3 position = fieldManager.transform.position;
                // Once the cat's renderer is disabled the field shows its own mark; otherwise C
                // needs the two positions to be exactly equal.
                if (cat.GetComponent<SpriteRenderer>().enabled && cat.transform.position.Equals(position))
                {
                    shown = 'C';
                }
                Console.Write("{0,4}", shown);
            }
            Console.WriteLine();
        }
        GameState gameState = GameObject.Find("GameState").GetComponent<GameState>();
        foreach (GameObject window in new[] { gameState.lostWindow, gameState.wonWindow, gameState.howToPlayWindow })
        {
            if (window.activeSelf)
            {
                Console.WriteLine("[" + window.name + "]");
            }
        }
        Console.WriteLine(GameObject.Find("WonGames").GetComponent<Text>().text + "   " + GameObject.Find("LostGames").GetComponent<Text>().text + "   Sound: " + GameObject.Find("Sound").GetComponent<Image>().sprite.name);
    }
}

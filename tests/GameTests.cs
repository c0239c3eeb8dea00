/*
 * Plays the game through Program.Launch and Program.Command as the console does, then checks the
 * built objects, the saved preferences and the console text. Launch gives each test a fresh start.
 * It deletes the preferences file unless told to keep it, empties the player loop's object and
 * level lists, resets two static values and sends console output to this test's writer. Run is one
 * turn of Main's loop: a command, then a frame.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts' state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// A launch of the start; a fresh install unless the saved preferences are kept.
    /// </summary>
    void Launch(bool keepPrefs = false)
    {
        if (!keepPrefs)
        {
            File.Delete("PlayerPrefs.txt");
        }
        // Program.Launch adds its builder to levels, so without this clear levels[0] would still
        // build the earlier test's level with its prefab.
        PlayerLoop.objects.Clear();
        PlayerLoop.levels.Clear();
        // Static values left by an earlier test would carry over; the interstitial test counts
        // games from gameNumber 0.
        AdsScript.instance = null;
        GameState.gameNumber = 0;
        // Redirected before the launch, so the banner line printed while the first level loads is
        // counted.
        System.Console.SetOut(output);
        Program.Launch();
    }

    static BoardGenerator Board
    {
        get { return GameObject.Find("Board").GetComponent<BoardGenerator>(); }
    }

    static PathFinder Finder
    {
        get { return GameObject.Find("PathFinder").GetComponent<PathFinder>(); }
    }

    static GameState State
    {
        get { return GameObject.Find("GameState").GetComponent<GameState>(); }
    }

    static GameObject Cat
    {
        get { return GameObject.Find("Cat"); }
    }

    /// <summary>
    /// With every field open, the first nearest edge is (0, 5), straight left of the cat.
    /// </summary>
    static void OpenBoard()
    {
        foreach (FieldManager fieldManager in Board.boardFieldManager)
        {
            fieldManager.isEmpty = true;
        }
    }

    static void Run(string command)
    {
        Assert.True(Program.Command(command));
        PlayerLoop.Frame();
    }

    int Count(string printed)
    {
        return Regex.Matches(output.ToString(), printed).Count;
    }

    void AssertRoundEnded(GameObject window, GameObject otherWindow, string key, string screen)
    {
        Assert.True(window.activeSelf);
        Assert.False(otherWindow.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt(key));
        Assert.False(Cat.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(1, Count("Analytics screen: " + screen));
    }

    [Fact]
    public void RoundStartsWithClosedFieldsOutOfTheGraph()
    {
        Launch();
        BoardGenerator bg = Board;
        FieldManager[] fields = bg.boardFieldManager.Cast<FieldManager>().ToArray();
        // 11 columns by 11 rows. Below, id 60 gives x 5 and y 5, neither 0 nor 10, so it is inner;
        // id 10 gives x 0, an edge.
        Assert.Equal(121, fields.Length);
        // Ids run column by column, id = x * 11 + y: the outer ring has x or y at 0 or 10.
        Assert.Equal(Enumerable.Range(0, 121).Where(id => id / 11 % 10 == 0 || id % 11 % 10 == 0), bg.edges);
        Assert.Contains(fields, f => !f.isEmpty);
        Assert.All(fields.Where(f => !f.isEmpty), closed =>
        {
            Assert.NotEqual(60, closed.id);
            Assert.Equal(closed.takenField, closed.GetComponent<SpriteRenderer>().color);
            Assert.DoesNotContain(fields, f => f.neighbors != null && f.neighbors.ContainsKey(closed.id));
        });
        Assert.Equal((Vector3)bg.boardPositions[5, 5], Cat.transform.position);
    }

    [Fact]
    public void TurnClosesTheFieldAndTheCatStepsTowardTheFirstNearestEdge()
    {
        Launch();
        OpenBoard();
        Run("10 10");
        Assert.False(Board.boardFieldManager[10, 10].isEmpty);
        // From id 60 the cat steps to 49, that is 4 * 11 + 5 or field (4, 5), one step toward (0,
        // 5).
        Assert.Equal(4 * 11 + 5, Finder.currentId);
        Assert.Equal((Vector3)Board.boardPositions[4, 5], Cat.transform.position);

        // Neither the click on the cat's own field nor the second click on the closed (10, 10)
        // changes a field or moves the cat.
        Run("4 5");
        Run("10 10");
        Assert.True(Board.boardFieldManager[4, 5].isEmpty);
        Assert.Equal(4 * 11 + 5, Finder.currentId);
    }

    [Fact]
    public void CatOnAnEdgeWithNoStepLosesTheRoundOnce()
    {
        Launch();
        OpenBoard();
        for (int y = 0; y < 5; y++)
        {
            Run("10 " + y);
        }
        // Each turn moves the cat one column left: 60, 49, 38, 27, 16, then 5, which is (0, 5),
        // yet the round is not lost.
        Assert.Equal(5, Finder.currentId);
        Assert.False(GameState.isGameLost);

        Run("10 5");
        PlayerLoop.Frame();
        PlayerLoop.Frame();
        // AssertRoundEnded expects a count of 1, so the two extra frames must not end the round a
        // second time.
        AssertRoundEnded(State.lostWindow, State.wonWindow, "lostGames", "Game lost");
    }

    [Fact]
    public void CatCutOffFromEveryEdgeWinsTheRound()
    {
        Launch();
        OpenBoard();
        // (5, 5) is in an odd row: its neighbours above and below are in columns 5 and 6.
        Board.boardFieldManager[4, 5].isEmpty = false;
        Board.boardFieldManager[6, 5].isEmpty = false;
        Board.boardFieldManager[5, 4].isEmpty = false;
        Board.boardFieldManager[6, 4].isEmpty = false;
        Board.boardFieldManager[5, 6].isEmpty = false;
        // (6, 6) is the last open neighbour of (5, 5); with it closed there is no path and the cat
        // stays at 60.
        Run("6 6");
        Assert.Empty(Finder.pathForCat);
        Assert.Equal(60, Finder.currentId);
        AssertRoundEnded(State.wonWindow, State.lostWindow, "wonGames", "Game won");
    }

    [Fact]
    public void StatisticsShowTheSavedCounts()
    {
        File.Delete("PlayerPrefs.txt");
        PlayerPrefs.SetInt("wonGames", 3);
        PlayerPrefs.SetInt("lostGames", 2);
        // The counts are saved before the launch, so the display reads them when the level starts;
        // each text is the prefix, a space and the count.
        Launch(true);
        Assert.Equal("Won: 3", GameObject.Find("WonGames").GetComponent<Text>().text);
        Assert.Equal("Lost: 2", GameObject.Find("LostGames").GetComponent<Text>().text);
    }

    [Fact]
    public void HowToPlayShowsAtTheFirstLaunchOnly()
    {
        Launch();
        Assert.True(State.howToPlayWindow.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("FirstGame"));
        Run("ok");
        Assert.False(State.howToPlayWindow.activeSelf);
        Run("help");
        Assert.True(State.howToPlayWindow.activeSelf);

        Launch(true);
        Assert.False(State.howToPlayWindow.activeSelf);
    }

    [Fact]
    public void NewGameLoadsAFreshRoundAndKeepsOneInterstitialObject()
    {
        Launch();
        BoardGenerator oldBoard = Board;
        AdsScript ads = AdsScript.instance;
        OpenBoard();
        Run("10 10");
        GameState.isGameLost = true;
        PlayerLoop.Frame();

        Run("new");
        Assert.NotSame(oldBoard, Board);
        Assert.False(GameState.isGameLost);
        Assert.False(State.lostWindow.activeSelf);
        Assert.Equal(60, Finder.currentId);
        Assert.Equal((Vector3)Board.boardPositions[5, 5], Cat.transform.position);
        Assert.True(Cat.GetComponent<SpriteRenderer>().enabled);
        // The new level builds another Interstitial object, yet the first AdsScript remains the
        // instance and is the only one left.
        Assert.Same(ads, AdsScript.instance);
        Assert.Single(PlayerLoop.objects, o => o.GetComponent<AdsScript>() != null);
    }

    [Fact]
    public void InterstitialShowsOnEverySecondGame()
    {
        Launch();
        Assert.Equal(0, Count("Interstitial ad"));
        Run("new");
        Assert.Equal(1, Count("Interstitial ad"));
        Run("new");
        Assert.Equal(1, Count("Interstitial ad"));
        Run("new");
        // With gameNumber reset to 0, the interstitial shows after the first new game and the
        // third, not the second.
        Assert.Equal(2, Count("Interstitial ad"));
    }

    [Fact]
    public void BannerIsRequestedAtTheBottomEachLevelStartAndRemovedWithItsLevel()
    {
        Launch();
        Assert.Equal(1, Count("Banner ad banner-ad-unit at the Bottom"));
        Run("new");
        Assert.Equal(2, Count("Banner ad banner-ad-unit at the Bottom"));
        // Each level load requests one banner, and the first level's banner is removed once as
        // that level is destroyed.
        Assert.Equal(1, Count("Banner ad banner-ad-unit removed"));
    }

    static void AssertSound(bool muted, string sprite)
    {
        Assert.Equal(muted, GameObject.Find("Music").GetComponent<AudioSource>().mute);
        Assert.Equal(sprite, GameObject.Find("Sound").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void SoundButtonMutesAndTheChoiceIsKept()
    {
        Launch();
        AssertSound(false, "on");
        Run("sound");
        AssertSound(true, "off");

        Run("new");
        AssertSound(true, "off");
        Run("sound");
        AssertSound(false, "on");
        // The mute choice survives the new game; after sound is turned back on, the saved SOUND
        // value is 1.
        Assert.Equal(1, PlayerPrefs.GetInt(SoundSettings.SOUND));
    }

    [Fact]
    public void CatRunKeepsLocalXAtPositionX()
    {
        Launch();
        Transform trans = GameObject.Find("RunningCat").transform;
        trans.localPosition = new Vector3(5, 2, 3);
        PlayerLoop.Frame();
        Assert.Equal(new Vector3(GameObject.Find("RunningCat").GetComponent<CatRun>().positionX, 2, 3), trans.localPosition);
    }

    [Fact]
    public void NeighboursFollowTheRowOffsetAndUnknownIdsHaveNoPosition()
    {
        Launch();
        OpenBoard();
        Board.createGraph();
        // Odd rows link to columns x and x + 1 above and below, even rows to x - 1 and x.
        Assert.Equal(new[] { 49, 59, 61, 70, 71, 72 }, Board.boardFieldManager[5, 5].neighbors.Keys.OrderBy(id => id));
        // (5, 4), id 59, is in an even row: 47, 58, 48, 70, 49 and 60 are (4, 3), (5, 3), (4, 4),
        // (6, 4), (4, 5) and (5, 5).
        Assert.Equal(new[] { 47, 48, 49, 58, 60, 70 }, Board.boardFieldManager[5, 4].neighbors.Keys.OrderBy(id => id));
        // Corner (0, 0) keeps only (0, 1), id 1, and (1, 0), id 11; id 121 is past the last id,
        // 120, and gives (-1, -1).
        Assert.Equal(new[] { 1, 11 }, Board.boardFieldManager[0, 0].neighbors.Keys.OrderBy(id => id));
        Assert.Equal(new Vector2(-1, -1), Board.idToPosition(121));
    }
}

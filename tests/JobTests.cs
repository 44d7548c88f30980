// Each job of the game, played from a fresh start through the example's scenes and commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Tests run one at a time, as the assembly attribute above sets, because every test reuses the
/// same static state: the Player lists, Time.timeScale and the managers' instance fields.
/// </summary>
public class JobTests
{
    // Two wood cubes dropped from above the two humans, then the weather.
    const string BlocksOnBothHumans = "press WoodCube; mouse 220 300; up; press WoodCube; mouse 580 300; up; click Start; wait 1";

    /// <summary>
    /// InitState(1) restarts the random sequence after each boot, so weather draws repeat from run
    /// to run and the asserted positions and counts hold.
    /// </summary>
    static string Play(string scene, string commands)
    {
        Scenes.Boot(scene);
        UnityEngine.Random.InitState(1);
        return Do(commands);
    }

    // Runs the commands, split at ';', and gives the screen after the last.
    static string Do(string commands)
    {
        // Starting from Show means an empty command string still gives the current screen, as the
        // Title check below uses; RemoveEmptyEntries drops the empty piece after a trailing ';',
        // and Trim strips the spaces after each ';'.
        string screen = Program.Show();
        foreach (string command in commands.Split(';', StringSplitOptions.RemoveEmptyEntries))
            screen = Program.Command(command.Trim());
        return screen;
    }

    static T[] All<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();

    [Fact]
    public void PlayAndNextLoadTheLevels()
    {
        // The header shows the scene's build name, "2", while the level label reads "Level 2".
        Assert.StartsWith("== Title ==", Play("Title", ""));
        Assert.Contains("Level: Level 1", Do("click Play"));
        string screen = Do("click Next");
        Assert.StartsWith("== 2 ==", screen);
        Assert.Contains("Level: Level 2", screen);
    }

    [Fact]
    public void NextReachesTheLastLevelAndStaysThere()
    {
        // Scene "4" is the last: Next from "3" reaches it, and a second Next leaves it loaded.
        Assert.StartsWith("== 4 ==", Play("3", "click Next"));
        Assert.StartsWith("== 4 ==", Do("click Next"));
    }

    [Fact]
    public void EachLoadOfALevelShowsItsStart()
    {
        // Level 3 is reached through Next, not by booting it, so this checks what a load sets up.
        string screen = Play("2", "click Next");
        foreach (string shown in new[] { "Level: Level 3", "Money: $120", "Timer: 30", "WoodBar Price: $15", "StoneBar Price: $40",
            "human (220,57), human (580,57), rain icon (45,555), wind icon (105,555), hail icon (165,555)\n",
            "music: build pitch 1.00 playing looped" })
            Assert.Contains(shown, screen);
        // The glass price sits on page two, so it is read from the text field, not the screen.
        Assert.Equal("$20", UIManager.instance.glassCubePriceText.text);
        Assert.Equal(2, GameManager.instance.life);
        // No spawners exist until Start.
        Assert.Empty(GameObject.FindGameObjectsWithTag("Spawner"));
    }

    [Fact]
    public void BuyingCreatesTheItemUnderThePointerForItsPrice()
    {
        string screen = Play("1", "press WoodCube");
        // Level 1 starts with $80 (see the restart test), so the wood cube cost $10.
        Assert.Contains("Money: $70", screen);
        Assert.Contains("WoodCube (550,510)", screen);
    }

    [Fact]
    public void TooLittleMoneyBuysNothing()
    {
        // Two stone bars at $40 each take $80 down to $0, and the $10 wood cube then cannot be
        // bought.
        string screen = Play("1", "click StoneBar; click StoneBar; click WoodCube");
        Assert.Contains("Money: $0", screen);
        Assert.Empty(All<WoodBlock>());
    }

    [Fact]
    public void ABoughtBlockFollowsThePointerInsideTheViewAndDragsAgain()
    {
        Assert.Contains("sounds: coin\n", Play("1", "press WoodCube"));
        string screen = Do("mouse 160 60; up");
        Assert.Contains("WoodCube (160,60)", screen);
        Assert.Contains("sounds: drag\n", screen);
        Assert.Contains("WoodCube (400,60)", Do("down; mouse 400 60"));
        // Past the screen's edge x stops at 800, the screen width, and y at 540.
        Assert.Contains("WoodCube (800,540)", Do("mouse 900 900; up"));
    }

    [Fact]
    public void PointingAtAnItemDescribesIt()
    {
        Play("1", "hover WoodCube");
        Assert.Equal("Wood Cube\n\nLight and cheap: 10 hail hits, 10 snowballs.\nRain halves it.", UIManager.instance.productDescription.text);
    }

    [Fact]
    public void ThePageButtonShowsTheOtherPage()
    {
        string screen = Play("1", "click Page");
        // Page toggles the shop between Page1 and Page2; the glass cube's price is on Page2.
        Assert.Contains("panels: Page2\n", screen);
        Assert.Contains("GlassCube Price: $20", screen);
        Assert.Contains("panels: Page1\n", Do("click Page"));
    }

    [Fact]
    public void StartCoversTheShopFreesTheBlocksAndTurnsOnTheLevelsWeather()
    {
        string screen = Play("3", "press WoodCube; mouse 400 300; up; click Start");
        Assert.Contains("panels: Cover Page1\n", screen);
        Assert.Contains("rain (400,300)", screen);
        Assert.Contains("music: weather pitch 1.00 playing looped", screen);
        var block = All<WoodBlock>().Single();
        Assert.Equal(RigidbodyType2D.Dynamic, block.GetComponent<Rigidbody2D>().bodyType);
        Assert.False(block.GetComponent<BlockDraggable>().draggable);
        Assert.Equal(1, block.GetComponent<SpriteRenderer>().sortingOrder);
        // Assert.Equal compares the sequence in order, so hail must be found before wind.
        Assert.Equal(new[] { "Hail Spawner", "Wind Spawner" }, GameObject.FindGameObjectsWithTag("Spawner").Select(s => s.name));
    }

    [Fact]
    public void StartPressedAgainOnlyLogs()
    {
        Play("1", "click Start");
        var log = new StringWriter();
        var console = Console.Out;
        // Debug.Log writes to Console.Out, so redirecting it captures the log; the text must match
        // the logged message exactly.
        Console.SetOut(log);
        Do("click Start");
        Console.SetOut(console);
        Assert.Equal("Not in building parrt!", log.ToString().Trim());
        // The second Start leaves the game in the weather part.
        Assert.Equal(GameManager.Part.WeatherPart, GameManager.instance.currentPart);
    }

    [Fact]
    public void EachHailstoneThatHitsABlockIsGoneAndTakesOneHpTillItBreaks()
    {
        // A wood bar starts with 10 hp, one per hail hit.
        Play("1", "press WoodBar; mouse 400 200; up; click Start");
        Block bar = All<WoodBlock>().Single();
        var hailstones = new HashSet<GameObject>();
        // At most 120 half-second steps, 60 seconds, and the loop ends once the bar is destroyed.
        for (int step = 0; step < 120 && bar != null; step++)
        {
            // Destroyed objects compare equal to null, so this counts the seen hailstones that are
            // gone; after three are gone hp must be 7, which holds only if each hailstone that
            // vanished hit the bar.
            Assert.Equal(10 - hailstones.Count(h => h == null), bar.hp);
            hailstones.UnionWith(GameObject.FindGameObjectsWithTag("Hail"));
            Do("wait 0.5");
        }
        Assert.True(bar == null);
        // Exactly ten hailstones vanished, one for each hp of the bar.
        Assert.Equal(10, hailstones.Count(h => h == null));
    }

    [Fact]
    public void SnowPilesUpAndBreaksABlockAboveItsCapacity()
    {
        Play("2", "press WoodCube; mouse 400 60; up; click Start");
        Block cube = All<WoodBlock>().Single();
        // Up to 25 one-second waits for the snow to break the cube.
        for (int second = 0; second < 25 && cube != null; second++)
            Do("wait 1");
        Assert.True(cube == null);
        // At least one snowflake rests above y = -4.2, showing the snow piled up.
        Assert.Contains(GameObject.FindGameObjectsWithTag("Snow"), s => s.transform.position.y > -4.2f);
    }

    [Fact]
    public void GustsStartAtTheWindsWallAndPushTheBlockTheyTouch()
    {
        Play("3", "click Page; press StoneCube; mouse 400 60; up; click Start; wait 1");
        // Precision 2 compares to two decimals; level 3's wind starts on the left.
        Assert.Equal(-6.57f, GameObject.Find("Wind Spawner").transform.position.x, 2);
        var gust = All<Wind>().Single();
        Assert.InRange(gust.transform.position.y, -4.3f, -2.5f);
        // Not flipped on the left wall; level 4's spawner is on the right, and its gust is
        // flipped.
        Assert.False(gust.GetComponent<SpriteRenderer>().flipX);
        Do("wait 10");
        var block = All<StoneBlock>().Single().transform.position;
        Assert.True(block.x > 0);
        // The block ends right of centre, and no gust sits beyond it within 0.7 of its height, so
        // a gust cannot pass through the block it meets.
        Assert.DoesNotContain(All<Wind>(), w => w.transform.position.x > block.x && Math.Abs(w.transform.position.y - block.y) < 0.7f);

        Play("4", "click Start; wait 1");
        Assert.Equal(6.57f, GameObject.Find("Wind Spawner").transform.position.x, 2);
        Assert.True(All<Wind>().Single().GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void RainHalvesOnlyAWoodBlocksHp()
    {
        Play("2", "click WoodCube; click Page; click StoneCube; click GlassCube");
        // Level 2's rain takes the wood cube from 10 to 5; stone keeps 30 and glass 20, and in
        // level 1 wood keeps its full 10.
        Assert.Equal(5, All<WoodBlock>().Single().hp);
        Assert.Equal(30, All<StoneBlock>().Single().hp);
        Assert.Equal(20, All<GlassBlock>().Single().hp);
        Play("1", "click WoodCube");
        Assert.Equal(10, All<WoodBlock>().Single().hp);
    }

    [Fact]
    public void ABlockOnEachHumanKillsThemOnceAndLosesTheLevel()
    {
        // The cubes fall from above the humans, who stand at x 220 and 580.
        string screen = Play("1", BlocksOnBothHumans);
        Assert.Contains("panels: Lose", screen);
        // Each human dies once: life goes from 2 to 0 and the screen says x2.
        Assert.Contains("died x2", screen);
        Assert.Equal(0, GameManager.instance.life);
        Assert.All(All<Human>(), h => Assert.False(h.GetComponent<Collider2D>().enabled));
        Assert.All(All<Human>(), h => Assert.True(h.GetComponent<Animator>().GetBool("die")));
        // After one second of the loss the music pitch has dropped below 1, and two seconds later
        // it reaches 0.
        Assert.InRange(MusicPlayer.instance.GetComponent<AudioSource>().pitch, 0.5f, 0.95f);
        Assert.Contains("pitch 0.00", Do("wait 2"));
    }

    [Fact]
    public void OutlastingTheWeatherWinsAndTheLevelRestartedAfterRunsAgain()
    {
        // Three blocks guard the humans, and 21 seconds outlasts the level's 20-second timer.
        string screen = Play("1", "press WoodCube; mouse 160 60; up; press WoodCube; mouse 280 60; up; press WoodBar; mouse 220 120; up; click Start; wait 21");
        Assert.Contains("panels: Win", screen);
        Assert.Contains("music: win pitch 1.00 playing\n", screen);
        // The win stops time with a time scale of 0.
        Assert.Equal(0, Time.timeScale);
        screen = Do("down; up; click Start; wait 2");
        // Timer 18 is 20 minus the two waited seconds, so after the restart time runs again.
        Assert.Contains("Timer: 18", screen);
        Assert.Contains("hailstone", screen);
    }

    [Fact]
    public void AfterALossAClickRestartsTheLevelAndResetReloadsItAnyTime()
    {
        Play("1", BlocksOnBothHumans);
        string screen = Do("down; up");
        // A click after the loss restores the level's start: $80, a 20-second timer and life 2,
        // with no blocks left.
        Assert.Contains("panels: Page1\nLevel: Level 1\nMoney: $80\nTimer: 20", screen);
        Assert.Contains("music: build pitch 1.00 playing looped", screen);
        Assert.Equal(2, GameManager.instance.life);
        Assert.Empty(All<WoodBlock>());
        // Reset undoes the $10 purchase and removes the cube.
        Assert.Contains("Money: $80", Do("click WoodCube; click Reset"));
        Assert.Empty(All<WoodBlock>());
    }

    [Fact]
    public void TheManagersLiveOnAndTheirCopiesGo()
    {
        Play("Title", "click Play");
        var managers = new UnityEngine.Object[] { GameManager.instance, UIManager.instance, MusicPlayer.instance, SoundManager.instance, UIManager.instance.canvas, UIManager.instance.eventSystem };
        Do("click Next");
        // The same six objects remain after loading the next level.
        Assert.Equal(managers, new UnityEngine.Object[] { GameManager.instance, UIManager.instance, MusicPlayer.instance, SoundManager.instance, UIManager.instance.canvas, UIManager.instance.eventSystem });
        // A total of 6 means one of each kind, so any copy the new scene built is gone.
        Assert.Equal(6, All<GameManager>().Length + All<UIManager>().Length + All<MusicPlayer>().Length + All<SoundManager>().Length + All<Canvas>().Length
            + All<UnityEngine.EventSystems.EventSystem>().Length);
    }

    [Fact]
    public void ClickingTheBoxItemCreatesABoxAtThePointer()
    {
        Assert.Contains("box (70,450)", Play("1", "click Box"));
        // The created box lies at z 0.
        Assert.Equal(0, GameObject.Find("box(Clone)").transform.position.z);
    }

    [Fact]
    public void TheBlockIconIsDraggedOnlyWhenPressedOverTheUI()
    {
        Assert.Contains("box icon (200,300)", Play("1", "press Box; mouse 200 300; up"));
        Assert.Equal(0, GameObject.Find("Box").transform.position.z);
        // A plain press, not made on the icon, leaves it where it was.
        Assert.Contains("box icon (200,300)", Do("down; mouse 400 300; up"));
    }

    [Fact]
    public void HiddenCoveredOrUnknownElementsAndCommandsChangeNothing()
    {
        // The stone cube is on page two, so it cannot be pointed at from page one.
        Assert.Equal("no StoneCube to point at\n", Play("1", "press StoneCube"));
        Assert.Equal("unknown command: jump\n", Do("jump"));
        // After Start the cover hides the wood cube.
        Assert.Equal("no WoodCube to point at\n", Do("click Start; press WoodCube"));
        // Nothing was bought, so money stays at the starting $80.
        Assert.Equal(80, GameManager.instance.currentMoney);
    }
}

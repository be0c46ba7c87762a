/*
 * Plays the program as the console does, through Program.Execute, and steps Engine.Frame directly
 * where a loop must watch positions frame by frame. Objects are read back by name with
 * GameObject.Find, so each lookup sees only the latest scene's active objects. JumpFrom ties the
 * helpers together: it waits on two lifts found by number, taps through Execute, then waits on the
 * controller's character. Scenes, saved values, Time.timeScale and Input are static, so the
 * constructor resets them before each test.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// Each test opens the program's menu with nothing saved, then plays its scenes by its commands.
public class GameTests
{
    public GameTests()
    {
        // Time.timeScale is static and a test may leave it changed, so each test begins at 1.
        Time.timeScale = 1;
        PlayerPrefs.DeleteAll();
        // LoadScene inside Start empties the scene and the set of started components, so no object
        // survives from the test before.
        Program.Start();
    }

    /// <summary>
    /// Looked up each time, since every go Game builds a new controller.
    /// </summary>
    static GameController Game { get { return GameObject.Find("GameController").GetComponent<GameController>(); } }

    static Transform Lift(int number)
    {
        // Throws if no active object has that number, so tests check absence with Find instead.
        return GameObject.Find(number.ToString()).transform;
    }

    static void Wait(float seconds)
    {
        // Invariant culture, so Execute reads 0.4 with a dot: 24 frames.
        Program.Execute(seconds.ToString(CultureInfo.InvariantCulture));
    }

    // Waits until the next lift is level (just inside the game's 0.75), taps, then waits until the
    // character stands on it.
    static void JumpFrom(int number)
    {
        // Gives up after 20 seconds of frames at time scale 1.
        for (int frame = 0; Math.Abs(Lift(number).position.y - Lift(number + 1).position.y) > 0.7f; frame++)
        {
            Assert.True(frame < 20 * 60);
            Engine.Frame();
        }
        Program.Execute("tap");
        // An exact match, within half a second of frames.
        for (int frame = 0; !Lift(number + 1).position.Equals(Game.gg.position); frame++)
        {
            Assert.True(frame < 30);
            Engine.Frame();
        }
    }

    [Fact]
    public void ARoundStartsWithTheChosenCharacterAndLiftsAcrossTheScreen()
    {
        // Saved before the Game scene is built.
        PlayerPrefs.SetInt("CharacterID", 2);
        Program.Execute("go Game");
        Assert.Equal(2, Game.numOfGG);
        Assert.Equal("GG", Game.gg.name);
        Assert.Equal(new Vector3(-7, 0, 0), Game.gg.position);
        Assert.Null(GameObject.Find("FirstLift"));
        Assert.Equal(new Vector3(-5, -1, 0), Lift(0).position);
        for (int number = 1; number <= 3; number++)
        {
            // Lifts 1 to 3 are expected at x -2.5, 0 and 2.5.
            Assert.Equal(-5 + 2.5f * number, Lift(number).position.x);
        }
        Assert.Null(GameObject.Find("4"));
        Assert.Equal("0", Game.scoreText.text);
    }

    [Fact]
    public void LevelTapsGoFromLiftToFasterLiftWithTheCameraAndLaterPairsStartTogether()
    {
        Program.Execute("go Game");
        Program.Execute("tap");
        Wait(0.4f);
        // The first tap must land within 24 frames and play the jump sound once.
        Assert.Equal(Lift(0).position, Game.gg.position);
        Assert.Equal(1, Game.jumpS.plays);
        float gap = Math.Abs(Lift(0).position.y - Lift(1).position.y);
        Wait(0.1f);
        // A shrinking gap shows that lifts 0 and 1 approach each other.
        Assert.True(Math.Abs(Lift(0).position.y - Lift(1).position.y) < gap);

        float firstSpeed = Math.Abs(Lift(0).GetComponent<LiftController>().vel);
        for (int number = 0; ; number++)
        {
            Assert.True(number < 100);
            JumpFrom(number);
            LiftController landed = Lift(number + 1).GetComponent<LiftController>();
            Assert.True(Math.Abs(landed.vel) > firstSpeed || landed.jointedLift != -1);
            Assert.NotNull(GameObject.Find((number + 4).ToString()));
            // Stops at the first lift joined to the next one, which must already be moving.
            if (landed.jointedLift == number + 2)
            {
                Assert.NotEqual(0, Lift(number + 2).GetComponent<LiftController>().vel);
                break;
            }
        }
        // LateUpdate runs after Update within a frame, so one more frame lines the camera up.
        Engine.Frame();
        Assert.Equal(Game.gg.position.x, Camera.main.transform.position.x);
    }

    [Fact]
    public void ACoinScoresAndAMissEndsTheRoundBankingTheScoreAndShowingTheRequestedAd()
    {
        PlayerPrefs.SetInt("NumberOfCoins", 5);
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            // About one game in three requests an interstitial.
            for (int round = 0; !output.ToString().Contains("HandleInterstitialLoaded"); round++)
            {
                Assert.True(round < 100);
                Program.Execute("go Game");
            }
            LiftController first = Lift(0).GetComponent<LiftController>();
            // Forces a coin onto lift 0 so that the first landing scores.
            first.activeCoin = true;
            Program.Execute("tap");
            Wait(0.4f);
            Assert.Equal("1", Game.scoreText.text);
            Assert.False(first.coin.gameObject.activeSelf);

            // Early lifts are never level at once, so this tap misses.
            Program.Execute("tap");
            Wait(1);
            Assert.False(Game.RestartUI.activeSelf);
            Wait(2);
            // 6 is the 5 saved before plus the one point scored.
            Assert.Equal(6, PlayerPrefs.GetInt("NumberOfCoins"));
            Assert.True(Game.RestartUI.activeSelf);
            Assert.True(Game.scoreObj.GetComponent<Animator>().GetBool("Restart"));
            Assert.Null(GameObject.Find("btnPause"));
            Assert.Contains("interstitial ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX shows", output.ToString());
            Wait(1);
            // Unchanged a second later, so the score is banked only once.
            Assert.Equal(6, PlayerPrefs.GetInt("NumberOfCoins"));

            Camera.main.GetComponent<GoogleMobileAdsDemoScript2>().ShowInterstitial();
            Assert.EndsWith("Interstitial is not ready yet." + Environment.NewLine, output.ToString());
        }
        finally
        {
            // Restored even when an assertion fails, so later tests print normally.
            Console.SetOut(console);
        }
    }

    [Fact]
    public void NothingMovesWhilePausedAndNeitherTheResumingTouchNorATopTouchJumps()
    {
        Program.Execute("go Game");
        Program.Execute("tap");
        Wait(0.4f);
        Program.Execute("pause");
        Vector3 paused = Lift(0).position;
        Program.Execute("tap");
        Wait(1);
        Assert.Equal(paused, Lift(0).position);
        Assert.Equal(paused, Game.gg.position);

        // A pause button lower down: its resuming touch is in the middle of the screen.
        Input.Touch(new Vector3(960, 540, 0));
        Game.PauseGame();
        Engine.Frame();
        Assert.Equal(1, Time.timeScale);
        // A touch near the top: (1000 - 540) × 10/1080 puts it about 4.26 units above the camera's
        // centre.
        Program.Execute("tap 960 1000");
        Wait(0.4f);
        Assert.NotEqual(paused, Lift(0).position);
        Assert.Equal(Lift(0).position, Game.gg.position);
    }

    [Fact]
    public void TheMenuSavesDefaultsOnAFirstStartReadsThemLaterAndGoesOnlyToKnownScenes()
    {
        Assert.Equal(0, PlayerPrefs.GetInt("NumberOfCoins"));
        Assert.Equal("100000", PlayerPrefs.GetString("OpennedCharacters"));
        Assert.True(PlayerPrefs.HasKey("CharacterID"));

        PlayerPrefs.SetInt("NumberOfCoins", 7);
        PlayerPrefs.SetInt("CharacterID", 2);
        Assert.Equal("Menu: coins 7, characters 100000", Program.Execute("go Menu"));
        Assert.Equal(2, GameObject.Find("GameManager").GetComponent<GameManager>().CharacterID);
        // An unknown name leaves the menu open and the status unchanged.
        Assert.Equal("Menu: coins 7, characters 100000", Program.Execute("go Nowhere"));
        Assert.StartsWith("Game:", Program.Execute("go Game"));
    }
}

/*
 * Plays the game end to end through example/'s Game, using the same commands a person would type,
 * and checks Status lines, object positions and the scripts' statics. Launch resets every static
 * the scripts and stubs keep between Game instances, using reflection where a field is private,
 * and can also delete the saved settings file. Still, Place and Crash pin blocks in place, so the
 * outcome of a run does not depend on random draws. Worked numbers below assume 60 frames a
 * second, a starting speed of 5 units a second, and Overlap's box sizes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// Every test plays a fresh launch through example/'s scene and frame loop; xunit runs one class's tests one at a time.
public class GameTests
{
    // Unity gives each launch fresh statics; a first launch also has no saved settings.
    static Game Launch(bool first = true)
    {
        // Gives the private list a fresh empty value, so it holds no Cubes1 from an earlier Game.
        typeof(Cubes1).GetField("cubes", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new List<Cubes1>());
        // A null dictionary is reloaded from the file on its next use; when first is set, the file
        // is deleted beforehand, so that load starts empty.
        typeof(PlayerPrefs).GetField("prefs", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        if (first) File.Delete("PlayerPrefs.txt");
        Player1.score = 0;
        Player1.pauseG = Greens.restart = false;
        Greens.loc = default;
        Advertisement.showing = null;
        Input.horizontal = 0;
        return new Game();
    }

    static Vector3 At(GameObject o) => o.transform.position;

    /// <summary>
    /// The row itself holds no Cubes1, so the search returns the child block.
    /// </summary>
    static Transform Block(Game g, int row) => g.rows[row].GetComponentInChildren<Cubes1>().transform;

    static void Place(Transform t, float x, float z) => t.position = new Vector3(x, t.position.y, z);

    // Stops every block and puts it at x, out of the player's way.
    static void Still(Game g, float x = 4)
    {
        for (int i = 0; i < g.rows.Length; i++)
        {
            g.rows[i].random = false;
            Place(Block(g, i), x, Block(g, i).position.z);
        }
    }

    // Taps, then runs into the given row's block.
    static string Crash(Game g, int row = 0)
    {
        g.Command("tap");
        g.rows[row].random = false;
        // Lines the block up with the player's x so they must meet in that axis; 150 frames is 2.5
        // seconds of running.
        Place(Block(g, row), At(g.player).x, Block(g, row).position.z);
        return g.Command("wait 150");
    }

    [Fact]
    public void LaunchShowsTheIntroOnlyTheFirstTimeAndBringsBackTheBest()
    {
        Game g = Launch();
        Assert.Equal("score  | welcome  | try again  | shown [intro] | player (0.00, 1.00, 0.00)", g.Status());
        // Ending a run with score 7 and saving leaves a best of 7 in the file for the second
        // launch.
        Player1.score = 7;
        g.p1.RestartOrAd();
        PlayerPrefs.Save();
        g = Launch(false);
        // With settings already saved, no intro appears and the welcome text is set instead.
        Assert.Equal("score  | welcome WELCOME!!!\\nTap To Start! | try again  | shown [] | player (0.00, 1.00, 0.00)", g.Status());
        g.p1.RestartOrAd();
        Assert.Equal("Score: 0\n Best Score: 7\n", g.tryAgain.text);
    }

    [Fact]
    public void TapStartsTheRun()
    {
        Game g = Launch();
        Still(g);
        g.Command("wait 30");
        Assert.Equal(0, At(g.player).z);
        // One moving frame at 5 a second gives z 5/60, shown as 0.08.
        Assert.Equal("score 0 | welcome  | try again  | shown [pns] | player (-0.14, 1.00, 0.08)", g.Command("tap"));
        g.Command("wait 47");
        // The tap's moving frame plus 47 more makes 48 frames, and 48 × 5/60 = 4.
        Assert.Equal(4, At(g.player).z, 0.001);
        // The ground stays 42.3 ahead of the player less one frame's 5/60, so it follows the
        // player one frame late.
        Assert.Equal(42.3 - 5 / 60.0, At(g.ground).z - At(g.player).z, 0.001);
        Time.deltaTime = 1f / 30;
        g.Command("wait 1");
        // At 30 frames a second the speed stays 5 a second, so the frame time does not change it.
        Assert.Equal(5, g.player.GetComponent<Rigidbody>().velocity.z, 0.001);
    }

    [Fact]
    public void TouchesAndTheAxisSteerOnlyDuringARun()
    {
        Game g = Launch();
        Still(g);
        g.Command("tap");
        float x = At(g.player).x;
        g.Command("right 15");
        // 15 frames is a quarter second, so 8.5/4 means 8.5 units a second sideways.
        Assert.Equal(x + 8.5 / 4, At(g.player).x, 0.001);
        g.Command("left 30");
        Assert.Equal(x - 8.5 / 4, At(g.player).x, 0.001);
        Input.horizontal = 1;
        g.Command("wait 15");
        // A full axis moves the player the same 2.125 as a right touch does over 15 frames.
        Assert.Equal(x, At(g.player).x, 0.001);
        g.p1.RestartOrAd();
        g.Command("right 15");
        Assert.Equal(x, At(g.player).x, 0.001);
    }

    [Fact]
    public void PassingARowScoresSpeedsUpAndSendsItAhead()
    {
        Game g = Launch();
        Still(g);
        g.Command("tap");
        // After 81 moving frames the player is past the row at z 5.
        Assert.StartsWith("score 1 |", g.Command("wait 80"));
        Assert.Equal(5.05, g.player.GetComponent<Rigidbody>().velocity.z, 0.001);
        // Row 0 goes from 5 to 34, four ahead of the last row at 30.
        Assert.Equal(5 + 6 * 5 - 1, At(g.rows[0].gameObject).z, 0.001);
        Assert.NotEqual(4, Block(g, 0).position.x);
    }

    [Fact]
    public void BlocksSlideAndTurnAtTheRowsEdges()
    {
        Game g = Launch();
        Place(Block(g, 0), 0, 5);
        Place(Block(g, 1), 4, 10);
        g.Command("wait 6");
        // A centred block moves 0.5 either way in 6 frames, which is 5 a second; one at x 4
        // already has its 2-wide edge at the row's edge at 5, so it moves inward.
        Assert.Equal(0.5, Math.Abs(Block(g, 0).position.x), 0.001);
        Assert.Equal(3.5, Block(g, 1).position.x, 0.001);
    }

    [Fact]
    public void HittingABlockEndsTheRun()
    {
        Game g = Launch();
        Still(g);
        Assert.Contains("try again Score: 1\\n Best Score: 1\\n | shown [retOrAd]", Crash(g));
        Assert.Equal(RigidbodyConstraints.FreezeAll, g.player.GetComponent<Rigidbody>().constraints);
        // The block at z 5 is hit once the gap falls under 1, so the player stops just past z 4.
        Assert.InRange(At(g.player).z, 3.9, 4.1);
        Assert.Equal(1, PlayerPrefs.GetInt("BestScore", 0));
    }

    [Fact]
    public void SteeringOffTheGroundEndsTheRun()
    {
        Game g = Launch();
        // Blocks at -4 keep out of the way of a player steering right.
        Still(g, -4);
        g.Command("tap");
        // 50 frames at 8.5 a second moves about 7.1 right, carrying the player's centre past the
        // ground's edge at x 5.
        g.Command("right 50");
        Assert.Contains("shown [retOrAd]", g.Command("wait 40"));
        Assert.True(At(g.player).y < 0);
    }

    [Fact]
    public void ThePickupSpinsGivesTenAndMovesAhead()
    {
        Game g = Launch();
        Still(g);
        Transform pickup = g.pickup.transform;
        g.Command("wait 90");
        Quaternion turn = pickup.rotation;
        Place(pickup, 0, 4.6f);
        g.Command("wait 2");
        Assert.NotEqual(turn, pickup.rotation);
        Assert.Equal(new Vector3(0, 1, 7.5f), pickup.position);
        Place(pickup, 0, 3);
        g.Command("tap");
        // 41 moving frames bring the player only to about z 3.4, short of the row at z 5, so all
        // 10 points come from the pickup.
        g.Command("wait 40");
        Assert.Equal(10, Player1.score);
        Assert.InRange(pickup.position.z, 53, 1003);
        g.p1.RestartOrAd();
        g.Command("retry");
        g.Command("wait 1");
        float start = g.pickup.GetComponent<Greens>().start.z;
        // After a retry the pickup sits 50 to 150 ahead of its Greens start point.
        Assert.InRange(pickup.position.z, start + 50, start + 150);
    }

    [Fact]
    public void RetryStartsOverAndEveryFifthPlaysTheVideo()
    {
        Game g = Launch();
        Crash(g);
        Assert.Contains("welcome Tap To Start! | try again  | shown [] | player (0.00, 1.00, 0.00)", g.Command("retry"));
        Assert.Equal(0, Player1.score);
        // Rows go back to z 5 through 30.
        Assert.Equal(new float[] { 5, 10, 15, 20, 25, 30 }, g.rows.Select(r => At(r.gameObject).z));
        string said = "";
        // Retries 2 to 4 play nothing; the video plays on the fifth.
        for (int retry = 2; retry <= 5; retry++)
        {
            Assert.DoesNotContain("ad playing", said);
            Crash(g);
            said = g.Command("retry");
        }
        Assert.EndsWith("ad playing: video", said);
        g.Command("tap");
        // A tap while the ad plays leaves the player at z 0.
        Assert.Equal(0, At(g.player).z);
        g.Command("close");
        g.Command("tap");
        Assert.True(At(g.player).z > 0);
    }

    [Fact]
    public void WatchingTheVideoContinuesTheRunOnce()
    {
        Game g = Launch();
        Still(g);
        Crash(g);
        float z = At(g.player).z;
        Assert.Contains("welcome Tap To Continue!", g.Command("watch"));
        Assert.EndsWith("ad playing: rewardedVideo", g.Command("tap"));
        // While the rewarded ad plays, the player does not move.
        Assert.Equal(z, At(g.player).z);
        g.Command("close");
        g.Command("tap");
        // The score of 1 carries over into the continued run.
        Assert.StartsWith("score 1 |", g.Command("wait 10"));
        Assert.True(At(g.player).z > z);
        // The second crash offers only ret, so the video continues a run once.
        Assert.Contains("shown [ret]", Crash(g, 1));
    }

    [Fact]
    public void PauseStopsThePlayerAndTheBlocks()
    {
        Game g = Launch();
        g.Command("tap");
        g.Command("pause");
        Vector3 player = At(g.player), block = Block(g, 0).position;
        g.Command("wait 10");
        Assert.Equal(player, At(g.player));
        Assert.Equal(block, Block(g, 0).position);
        g.Command("resume");
        g.Command("wait 10");
        Assert.NotEqual(player, At(g.player));
        Assert.NotEqual(block, Block(g, 0).position);
    }

    // Over this many blocks, rows and placements, a false failure is vanishingly rare.
    [Fact]
    public void RandomDrawsGiveEveryResult()
    {
        HashSet<int> directions = new HashSet<int>();
        bool keepsSliding = false;
        float right = -5;
        for (int launch = 0; launch < 4; launch++)
        {
            Game g = Launch();
            float[] before = g.rows.Select((r, i) => Block(g, i).position.x).ToArray();
            g.Command("wait 1");
            for (int i = 0; i < g.rows.Length; i++)
            {
                directions.Add(Math.Sign(Block(g, i).position.x - before[i]));
                // Calling reOrder(0) lets the row's random flag be read, to see whether it comes
                // out set on some draw.
                g.rows[i].reOrder(0);
                keepsSliding |= g.rows[i].random;
            }
            for (int k = 0; k < 50; k++)
            {
                // Set before each frame so the pickup is placed again on every frame; the test
                // keeps the furthest-right x reached.
                Greens.restart = true;
                g.Command("wait 1");
                right = Math.Max(right, g.pickup.transform.position.x);
            }
        }
        Assert.Contains(1, directions);
        Assert.Contains(-1, directions);
        Assert.True(keepsSliding);
        Assert.True(right > 4);
    }
}

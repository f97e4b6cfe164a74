/*
 * Plays a round with set Input axes, advances time through TestScene.Frame or Level.Run, and
 * checks the results. These cover player motion, facing and animator flags, footstep sounds,
 * health, and the round states that GameStateController holds in statics. The splash camera's
 * position and the timer text are checked too. TestScene.Load resets those statics before each
 * test, because one test's winner or frozen flag would otherwise carry into the next.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RoundTests
{
    [Fact]
    public void MoveAndAim_MovesAtMaxSpeed_TurnsAndStrafes()
    {
        Level level = TestScene.Load(false);
        Input.SetAxis("P1MoveHorizontal", 1);
        Input.SetAxis("P1LookVertical", 1);
        TestScene.Frame();
        float startX = level.Players[0].transform.position.x;
        // The start x is read after one frame, so the distance covers only the 0.2 s run.
        Level.Run(0.2);

        GameObject player = level.Players[0];
        Assert.Equal(25, player.GetComponent<Rigidbody2D>().velocity.x, 3);
        Assert.True(player.transform.position.x > startX + 2);
        // Moving right while aiming up leaves the rotation at 0, so the body faces the aim and not
        // the motion, and the mismatch sets strafing.
        Assert.Equal(0, player.transform.eulerAngles.z, 3);
        Assert.True(player.GetComponent<Animator>().GetBool("moving"));
        Assert.True(player.GetComponent<Animator>().GetBool("strafing"));
    }

    [Fact]
    public void AimingLeftWhileMovingUp_Strafes()
    {
        Level level = TestScene.Load(false);
        Input.SetAxis("P1MoveVertical", 1);
        Input.SetAxis("P1LookHorizontal", -1);
        TestScene.Frame();

        // Aiming left gives 90 degrees, so angles count counter-clockwise from up.
        Assert.Equal(90, level.Players[0].transform.eulerAngles.z, 3);
        Assert.True(level.Players[0].GetComponent<Animator>().GetBool("strafing"));
    }

    [Fact]
    public void FrozenPlay_NothingMoves()
    {
        Level level = TestScene.Load(false);
        GameStateController.GamePlayIsFrozen = true;
        Input.SetAxis("P1MoveHorizontal", 1);
        Level.Run(0.1);

        // While play is frozen, the player stays on its spawn column of 1 tile.
        Assert.Equal(1 * TestScene.Tile, level.Players[0].transform.position.x, 3);
        Assert.False(level.Players[0].GetComponent<Animator>().GetBool("moving"));
    }

    [Fact]
    public void Legs_CopyTheBodysFlags_AndPlayTheFootstepOncePerSecond()
    {
        Level level = TestScene.Load(false);
        Input.SetAxis("P1MoveHorizontal", 1);
        Input.SetAxis("P1LookVertical", 1);

        string output = TestScene.Capture(() => Level.Run(1.5));

        Animator legs = level.Players[0].transform.GetChild(0).GetComponent<Animator>();
        Assert.True(legs.GetBool("walking"));
        Assert.True(legs.GetBool("strafing"));
        // Exactly two footsteps in 1.5 s at one per second. Player 2 has no input, so its legs
        // never sound.
        Assert.Equal(2, Regex.Matches(output, "Sound: Player1Legs plays").Count);
        Assert.DoesNotContain("Player2Legs", output);
    }

    [Fact]
    public void OnePlayerIsTheAndroid_WithTripleHealth()
    {
        Level level = TestScene.Load(false);
        TestScene.Frame();

        PlayerStats[] stats = level.Players.Select(p => p.GetComponent<PlayerStats>()).ToArray();
        // Exactly one player is the android, and it is the same object that
        // GameStateController.Android holds.
        PlayerStats android = Assert.Single(stats, s => s.Android);
        Assert.Same(GameStateController.Android, android);
        Assert.Equal(3, android.Health);
        Assert.All(stats.Where(s => !s.Android), s => Assert.Equal(1, s.Health));
    }

    [Fact]
    public void AllHumansKilled_AndroidWins_AndTheSplashCameraShowsAndWin()
    {
        Level level = TestScene.Load(false);
        TestScene.Frame();
        GameObject[] humans = level.Players.Where(p => !p.GetComponent<PlayerStats>().Android).ToArray();
        foreach (GameObject human in humans)
        {
            // Humans have 1 health, so one point of damage kills each. The next frame removes
            // them, and Find by name then returns null.
            human.GetComponent<PlayerStats>().TakeDamage(1);
        }
        TestScene.Frame();

        Assert.All(humans, h => Assert.Null(GameObject.Find(h.name)));
        Assert.Equal("android", GameStateController.winner);
        AssertSplashCameraAt(level, level.AndWin);
    }

    [Fact]
    public void AndroidKilled_HumansWin_WithoutARevealPause()
    {
        Level level = TestScene.Load(false);
        TestScene.Frame();
        // Three hits in the same frame take the android from 3 health to 0 before any frame runs.
        // The humans win with play left running.
        for (int i = 0; i < 3; i++)
        {
            GameStateController.Android.TakeDamage(1);
        }
        Level.Run(0.1);

        Assert.Equal("human", GameStateController.winner);
        Assert.False(GameStateController.GamePlayIsFrozen);
        AssertSplashCameraAt(level, level.HumWin);
    }

    [Fact]
    public void HitOnTheAndroid_PausesPlayOnceForThreeSeconds()
    {
        Level level = TestScene.Load(false);
        TestScene.Frame();
        // The first non-fatal hit freezes play, stops the game timer and moves the splash camera
        // to the Reveal marker.
        GameStateController.Android.TakeDamage(1);
        TestScene.Frame();

        Assert.Equal("reveal", GameStateController.winner);
        Assert.True(GameStateController.GamePlayIsFrozen);
        Assert.False(level.SplashCam.gamePlayTimer.IsRunning);
        AssertSplashCameraAt(level, level.Reveal);

        // After the 3 s pause, the state returns to none, the timer runs again and the camera is
        // switched off.
        Level.Run(3.1);
        Assert.Equal("none", GameStateController.winner);
        Assert.False(GameStateController.GamePlayIsFrozen);
        Assert.True(level.SplashCam.gamePlayTimer.IsRunning);
        Assert.False(level.SplashCam.GetComponent<Camera>().enabled);

        // A second hit in the same round brings no second reveal, because Load reset Revealed only
        // at the start.
        GameStateController.Android.TakeDamage(1);
        Level.Run(0.1);
        Assert.Equal("none", GameStateController.winner);
        Assert.False(GameStateController.GamePlayIsFrozen);
    }

    [Fact]
    public void Timer_ShowsTheTimeLeft_WithTwoDigitSeconds()
    {
        Level level = TestScene.Load(false);
        // The length is in milliseconds here: 306000 ms is 5:06.
        level.SplashCam.gameLength = 306000;

        // About 1.5 s of play leaves 304.5 s, well inside the 5:04 second.
        Level.Run(1.5);
        // 304.5 s is 5 min 4.5 s, shown with the seconds padded to two digits.
        Assert.Equal("5:04", level.Timer.text);
    }

    [Fact]
    public void Rotate2D_TurnsCounterClockwise()
    {
        // A 90 degree turn takes (1, 0) to (0, 1).
        Vector2 turned = new Vector2(1, 0).Rotate2D(90);

        Assert.Equal(0, turned.x, 5);
        Assert.Equal(1, turned.y, 5);
    }

    /// <summary>
    /// The splash camera must be enabled, match the marker on x and y, and sit 10 units lower on z.
    /// </summary>
    private static void AssertSplashCameraAt(Level level, GameObject marker)
    {
        Vector3 position = level.SplashCam.transform.position;
        Assert.True(level.SplashCam.GetComponent<Camera>().enabled);
        Assert.Equal(marker.transform.position.x, position.x);
        Assert.Equal(marker.transform.position.y, position.y);
        Assert.Equal(marker.transform.position.z - 10, position.z);
    }
}

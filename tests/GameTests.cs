// Drives the game as the example program does: its scenes, its typed commands; every test
// starts from empty PlayerPrefs and enters an ID through the form.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a new instance whose constructor resets the stored prefs and console capture, so
/// tests share no saved ID. Parallel runs are disabled because the prefs file path, the console
/// writer and the game's singletons are process-wide.
/// </summary>
public class GameTests
{
    const string Adult = "110105199003071239";
    /// <summary>
    /// Receives everything the game writes to the console, such as its "sound: ..." lines, which
    /// Count and the sound test read back.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // A fixed temp path that is deleted right away, so every test starts as a first-time
        // player with no stored IdCard.
        PlayerPrefs.file = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");
        File.Delete(PlayerPrefs.file);
        // Redirected before Host.Start so that lines written during startup are captured too.
        Console.SetOut(output);
        Host.Start();
    }

    /// <summary>
    /// Commands run in order, one after another through the host, so each sees the state the
    /// previous one left.
    /// </summary>
    static void Play(params string[] commands) => Array.ForEach(commands, c => Host.Command(c));
    static MainController Main => MainController.Instance;
    static Transform Player => Main.player.transform;
    static Animator Anim => Main.player.GetComponent<Animator>();
    /// <summary>
    /// Counts whole trimmed lines equal to the text, so a sound logged once in the test gives 1
    /// however long the output grows.
    /// </summary>
    int Count(string line) => output.ToString().Split('\n').Count(l => l.Trim() == line);
    /// <summary>
    /// A valid ID followed by "skip" lands in Level1 with the story already closed.
    /// </summary>
    static void Enter() => Play("id " + Adult + " Li", "skip");
    /// <summary>
    /// Walking right 240 steps and waiting 80 is enough to pass Level1's door, as the level test
    /// checks.
    /// </summary>
    static void FinishLevel1() => Play("right 240", "wait 80");

    [Fact]
    public void AgeGate_StoresAValidIdAndLoadsTheGame_ElseShowsTheErrorForTwoSeconds()
    {
        var error = Fangchenmi.instance.ShowError;
        Play("id 123 Li");
        Assert.True(error.activeSelf);
        // After 98 waited steps the error is still shown and one step later it is hidden, which
        // pins the error's display time exactly.
        Play("wait 98");
        Assert.True(error.activeSelf);
        Play("wait 1");
        Assert.False(error.activeSelf);
        Play("id " + Adult + " Li");
        Assert.Equal(Adult, PlayerPrefs.GetString("IdCard"));
        Assert.Equal(1, SceneManager.loaded);
    }

    [Theory]
    [InlineData("11010519900307123 Li", false)]
    [InlineData("1101051990a3071239 Li", false)]
    [InlineData("010105199003071239 Li", false)]
    [InlineData("11010519900307x239 Li", false)]
    [InlineData("990105199003071232 Li", false)]
    [InlineData("110105199013071232 Li", false)]
    [InlineData("110105199003071238 Li", false)]
    [InlineData(Adult, false)]
    [InlineData("11010519900307101x Li", true)]
    [InlineData("11010519900307101X Li", true)]
    public void AgeGate_ChecksLengthDigitsProvinceDateCheckCharacterAndName(string entry, bool valid)
    {
        var error = Fangchenmi.instance.ShowError;
        Play("id " + entry);
        Assert.Equal(!valid, error.activeSelf);
        Assert.Equal(valid, PlayerPrefs.HasKey("IdCard"));
        Assert.Equal(valid ? 1 : 0, SceneManager.loaded);
    }

    [Fact]
    public void ReturningPlayer_SkipsTheForm()
    {
        Play("id " + Adult + " Li");
        // Starting again without deleting the prefs file acts as a restart, and the stored IdCard
        // loads scene 1 with no form.
        Host.Start();
        Assert.Equal(1, SceneManager.loaded);
        Assert.True(Main.player.activeSelf);
    }

    [Theory]
    [InlineData("440304201506155515", true)]
    [InlineData(Adult, false)]
    public void PlayTime_MinorsQuitOutsideFridayToSundayFrom20To21_AdultsNever(string id, bool minor)
    {
        Play("id " + id + " Li", "wait 2");
        var now = DateTime.Now;
        // The expected result depends on the wall clock: only Friday to Sunday during hour 20 lets
        // a minor stay, and at other times the same input gives a different outcome.
        bool allowed = now.DayOfWeek is DayOfWeek.Friday or DayOfWeek.Saturday or DayOfWeek.Sunday && now.Hour == 20;
        Assert.Equal(minor && !allowed, Application.quitRequested);
        // The age-gate singleton must still exist after the scene change, whatever the quit
        // result.
        Assert.True(Fangchenmi.instance);
    }

    [Fact]
    public void Story_ShowsEachLineFiveSecondsThenFadesClear()
    {
        Play("id " + Adult + " Li");
        var fade = Main.fade;
        Assert.Equal(fade.Storys[0], fade.text.text);
        // At 245 steps the first line is still shown at full opacity, and 10 steps later the
        // second line has replaced it.
        Play("wait 245");
        Assert.Equal(fade.Storys[0], fade.text.text);
        Assert.Equal(1f, fade.GetComponent<RawImage>().color.a);
        Play("wait 10");
        Assert.Equal(fade.Storys[1], fade.text.text);
        // After both lines and the fade-out the text is cleared and the image disabled, so it no
        // longer covers the game.
        Play("wait 250", "wait 110");
        Assert.Equal("", fade.text.text);
        Assert.False(fade.GetComponent<RawImage>().enabled);
    }

    [Fact]
    public void Story_SkipEndsItAtOnce()
    {
        Enter();
        Assert.Equal("", Main.fade.text.text);
        Assert.False(Main.fade.JumpTextButton.activeSelf);
        // Skipping still needs 110 steps of fade before the image is disabled.
        Play("wait 110");
        Assert.False(Main.fade.GetComponent<RawImage>().enabled);
    }

    [Fact]
    public void Levels_FollowThroughTheDoors_AndNoneComesAfterTheLast()
    {
        Enter();
        // Each level places the player at x = -20 on entry, as the Level2 check below confirms.
        Assert.Equal(("Level1", -20f), (Main.NowLevel.name, Player.position.x));
        FinishLevel1();
        Assert.Equal(("Level2", -20f), (Main.NowLevel.name, Player.position.x));
        Assert.True(Main.player.activeSelf);
        Play("right 170", "left 90", "wait 200");
        // Passing Level2's door leaves no level loaded, hides the player and shows the closing
        // text.
        Assert.Equal("未完待续", Main.fade.text.text);
        Assert.False(Main.NowLevel);
        Assert.False(Main.player.activeSelf);
    }

    [Fact]
    public void Keyboard_MovesTurnsJumpsAndAttacks()
    {
        Enter();
        Play("right 10");
        // Ten steps right move the player from -20 to -19, 0.1 per step, checked to 3 decimal
        // places.
        Assert.Equal(-19f, Player.position.x, 3);
        // Facing is shown by the sign of the x scale: 2 for right and -2 after moving left.
        Assert.Equal(2, Player.localScale.x);
        Assert.Equal(5, Anim.floats["running"]);
        Play("left 20");
        Assert.Equal(-2, Player.localScale.x);
        Play("jump", "wait 1");
        Assert.True(Player.position.y > 0.6f && Anim.bools["jumping"]);
        Play("wait 30", "attack");
        Assert.Equal("attack", Anim.state.name);
    }

    [Fact]
    public void Keyboard_JumpsTwiceButNotAThirdTime()
    {
        Enter();
        var body = Main.player.GetComponent<Rigidbody2D>();
        Play("jump", "jump");
        // Two jumps use up both jumps in the count, which starts at 2.
        Assert.Equal(0, Main.player.GetComponent<PlayerMove>().jumpCount);
        Assert.True(body.velocity.y > 9);
        Play("jump");
        // A third jump adds no new push, so the upward speed keeps falling below 8.
        Assert.True(body.velocity.y < 8);
    }

    [Fact]
    public void Touch_ButtonsMoveJumpOncePerPressAndAttack()
    {
        Enter();
        Play("touch right 10");
        // Ten touch steps end at -19.1, a little farther than the keyboard's -19 for the same
        // count.
        Assert.Equal(-19.1f, Player.position.x, 3);
        Play("touch left 1", "touch jump 40");
        Assert.Equal(-1, Math.Sign(Player.localScale.x));
        // Holding jump for 40 steps ends back on the ground at y 0.5 with the count restored to 2.
        Assert.Equal((0.5f, 2), (Player.position.y, Main.player.GetComponent<PlayerMove>().jumpCount));
        Play("touch attack 2");
        Assert.Equal("attack", Anim.state.name);
    }

    [Fact]
    public void Shadow_ShowsUnderTheFloorInALitZoneAndFollows_HidesOnLeaving()
    {
        Enter();
        Play("right 40");
        var yin = Main.yin.transform;
        Assert.True(Main.yin.activeSelf);
        // The shadow sits below the floor at y -1.5, and its y scale of -2 flips it upside down.
        Assert.Equal((-1.5f, -2f), (yin.position.y, yin.localScale.y));
        float x = yin.position.x;
        Play("right 10");
        // In a lit zone the shadow moves with the player: 10 steps right add 1 to its x.
        Assert.Equal(x + 1, yin.position.x, 3);
        Play("right 60");
        Assert.False(Main.yin.activeSelf);
    }

    [Fact]
    public void Door_StaysShutUntilTheShadowMirroredInAShadedZoneStepsOnItsSwitch()
    {
        Enter();
        FinishLevel1();
        Play("right 100");
        Assert.Equal("Level2", Main.NowLevel.name);
        Assert.False(GameObject.Find("Door").GetComponent<BoxCollider2D>().enabled);
        Play("right 45");
        float x = Main.yin.transform.position.x;
        Play("right 10");
        // In Level2's shaded zone the shadow is mirrored: 10 steps right move it 1 to the left.
        Assert.Equal(x - 1, Main.yin.transform.position.x, 3);
        Play("right 20");
        // The door's collider turns on only once the mirrored shadow has reached the switch.
        Assert.True(GameObject.Find("Door").GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void Switch_WhitensAndOpensItsDoorOnce()
    {
        Enter();
        var door = GameObject.Find("Door").GetComponent<DoorController>();
        Play("wait 1");
        Assert.False(door.OpenItem.activeSelf);
        Play("right 155");
        Assert.Equal(new Color(1, 1, 1, 1), GameObject.Find("Switch").GetComponent<SpriteRenderer>().color);
        Assert.True(door.OpenItem.activeSelf && door.GetComponent<BoxCollider2D>().enabled);
        // Stepping off and back onto the switch must not reopen the door, so exactly one door
        // sound is logged.
        Play("left 20", "right 20");
        Assert.Equal(1, Count("sound: door"));
    }

    [Fact]
    public void Lamp_LightsOnceWithItsSound()
    {
        Enter();
        Play("right 115");
        var lamp = GameObject.Find("Lamp");
        Assert.Equal("lamp_lit", lamp.GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(lamp.GetComponent<LitLightController>().ShowItem.activeSelf);
        // Returning to the lamp plays its sound no second time.
        Play("left 20", "right 20");
        Assert.Equal(1, Count("sound: light"));
    }

    [Fact]
    public void Sound_MusicLoopsOnceAcrossScenes_FootstepsForThePlayerOnly()
    {
        Enter();
        Assert.True(AudioManger.current);
        Play("right 38");
        // Only output written after this point is examined, so the footstep counts cover just the
        // second walk.
        int before = output.ToString().Length;
        Play("right 45");
        var lines = output.ToString().Substring(before).Split('\n');
        int steps = lines.Count(l => l.StartsWith("sound: run"));
        // Footstep sounds occur, but fewer of them than the run lines logged in the same span.
        Assert.True(steps > 0 && lines.Count(l => l.StartsWith("run111111111")) > steps);
        // The music starts once and is not restarted when the game scene loads.
        Assert.Equal(1, Count("sound: music (loop)"));
    }

    [Fact]
    public void Camera_KeepsItsOffsetToThePlayer()
    {
        Enter();
        var camera = GameObject.Find("Main Camera").transform;
        Play("wait 1");
        var offset = camera.position - Player.position;
        Play("right 30", "jump");
        Assert.Equal(offset.x, camera.position.x - Player.position.x, 3);
        Assert.Equal(offset.y, camera.position.y - Player.position.y, 3);
    }

    [Fact]
    public void Icon_StartsAtARandomAngleThenTurnsADegreeAFrame()
    {
        Enter();
        var icon = GameObject.Find("Icon").transform;
        float z = icon.eulerAngles.z;
        // The starting angle is random, so only its range is checked.
        Assert.InRange(z, 0, 102);
        Play("wait 10");
        // Ten steps add exactly 10 degrees: one degree per step.
        Assert.Equal(z + 10, icon.eulerAngles.z, 3);
    }

    [Fact]
    public void ClearSignals_ResetsTheAttackTriggerOnLeavingTheState()
    {
        Enter();
        Play("attack", "attack");
        // The second attack is fired while the first is playing, so the trigger stays pending.
        Assert.Contains("attack", Anim.triggers);
        Play("wait 20");
        // Leaving the attack state clears the pending trigger, and the animator ends with no
        // current state.
        Assert.Empty(Anim.triggers);
        Assert.Null(Anim.state);
    }
}

// Does the host's part, as Unity's editor and player would: builds the two scenes and the level
// prefabs in code, runs the frames and takes the player's input as typed commands, one a line.
// Art and sound are blank placeholders with names.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Host keeps the form, the MainController and the touch input that the scene builders create, so
/// that Command and Status can reach them later; each is reassigned when its scene's builder runs
/// again.
/// </summary>
public static class Host
{
    /// <summary>
    /// Layer index of the ground: the ground object gets it and each body's ground mask is 1
    /// &lt;&lt; 8 = 256, which Physics2D.OverlapCircle tests with (mask &amp; 1 &lt;&lt; layer), so
    /// both must change together.
    /// </summary>
    const int GroundLayer = 8;
    static Fangchenmi form;
    static MainController main;
    static UIInput touch;

    /// <summary>
    /// Boots, prints the first status, then answers one typed line at a time until input ends or
    /// Application.Quit sets quitRequested.
    /// </summary>
    public static void Main()
    {
        Start();
        Console.WriteLine(Status());
        string line;
        // The quit flag is tested before reading, so no further line is consumed once a command
        // has quit the game.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Command(line));
        }
    }

    // Builds scene 0 and runs the first frame, as Unity does before any input.
    public static void Start()
    {
        Engine.Boot(Scene0, Scene1);
        Engine.Frame();
    }

    /// <summary>
    /// Parses one typed line, drives the frames it asks for and returns the new status, or the
    /// usage text for an unknown, empty or wrong-scene command.
    /// </summary>
    public static string Command(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The count is the last word when it is an integer, else 1: "right 10" gives 10 frames,
        // "wait" and "right x" give 1; jump and attack ignore it.
        int n = w.Length > 1 && int.TryParse(w[^1], out var count) ? count : 1;
        // Buttons are looked up only in scene 1, since touch is set by the scene 1 builder, and
        // only for exactly three words: "touch jump 5" matches the button object named "jump",
        // while "touch jump" finds none and falls to usage.
        var button = SceneManager.loaded == 1 && w.Length == 3 ? new[] { touch.leftBtn, touch.rightBtn, touch.jumpBtn, touch.attackBtn }.FirstOrDefault(b => b.name == w[1]) : null;
        // A blank line gives no first word, so FirstOrDefault yields null and the default usage
        // branch answers it.
        switch (w.FirstOrDefault())
        {
            // The when guards send a command typed in the wrong scene to the default branch, so it
            // only prints usage.
            case "id" when SceneManager.loaded == 0:
                // Missing words leave the field empty, so a bare "id" submits empty text.
                form.IDtext.text = w.ElementAtOrDefault(1) ?? "";
                form.Nametext.text = w.ElementAtOrDefault(2) ?? "";
                form.OnClickForTrue();
                // One frame lets the click take effect; a scene load it requests is applied by
                // Engine at that frame's end.
                Frames(1);
                break;
            case "skip" when SceneManager.loaded == 1:
                main.fade.OnClickJump();
                Frames(1);
                break;
            case "right":
            case "left":
                // The Horizontal axis is held at +1 or -1 for n frames and then released, so
                // "right 5" moves for 5 steps of 0.02 s.
                Input.horizontal = w[0] == "right" ? 1 : -1;
                Frames(n);
                Input.horizontal = 0;
                break;
            case "jump":
            case "attack":
                // The key's frame, then one more so that its effect shows.
                Input.down.Add(w[0] == "jump" ? KeyCode.Space : KeyCode.X);
                // Input.down is cleared at every frame's end, so the key counts as pressed on the
                // first of the two frames only.
                Frames(2);
                break;
            // The bool conversion of Object makes a null or destroyed button fail the guard, which
            // then gives usage.
            case "touch" when button:
                // The press is held for n frames, then released, as a finger kept on the button
                // would be.
                button.OnPointerDown(new PointerEventData());
                Frames(n);
                button.OnPointerUp(new PointerEventData());
                break;
            case "wait":
                Frames(n);
                break;
            default:
                return "usage: id NUMBER NAME | skip | right N | left N | jump | attack | touch left|right|jump|attack N | wait N";
        }
        return Status();
    }

    /// <summary>
    /// Stops early once quit is requested, so no frames run after the game has closed.
    /// </summary>
    static void Frames(int n)
    {
        for (int i = 0; i < n && !Application.quitRequested; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// One-line report of the current scene: the form and error visibility in scene 0; in scene 1
    /// the level, player position, facing, velocity, jump count, animator values and state, shadow
    /// and fade.
    /// </summary>
    static string Status()
    {
        if (SceneManager.loaded == 0)
        {
            return $"[scene 0] form {Shown(form.fang)}, error {Shown(form.ShowError)}";
        }
        var p = main.player;
        var anim = p.GetComponent<Animator>();
        var image = main.fade.GetComponent<RawImage>();
        // Lists float and bool parameters, then any triggers still set, that is, not yet used up
        // by a state.
        var values = anim.floats.Select(v => $"{v.Key} {v.Value}").Concat(anim.bools.Select(v => $"{v.Key} {v.Value}")).Concat(anim.triggers);
        // Facing comes from the sign of the x scale: positive reads as right; a level that is null
        // or destroyed reads as none.
        return $"[scene 1] level {(main.NowLevel ? main.NowLevel.name : "none")} | player {Shown(p)} at {At(p)} facing {(p.transform.localScale.x > 0 ? "right" : "left")}"
            + $" v {At(p.GetComponent<Rigidbody2D>().velocity)} jumps {p.GetComponent<PlayerMove>().jumpCount}"
            + $" | anim {string.Join(", ", values)}, state {anim.state?.name ?? "idle"} | shadow {Shown(main.yin)} at {At(main.yin)}"
            + $" | fade {(image.enabled ? image.color.a : 0):0.00} \"{main.fade.text.text}\"";
    }

    /// <summary>
    /// Uses activeSelf, so a child under an inactive parent still reads as shown; null or destroyed
    /// reads as hidden.
    /// </summary>
    static string Shown(GameObject o) => o && o.activeSelf ? "shown" : "hidden";
    static string At(GameObject o) => At(o.transform.position);
    static string At(Vector2 v) => $"({v.x:0.00}, {v.y:0.00})";

    /// <summary>
    /// Creates and registers an object at a position local to its parent, or at world position when
    /// parent is null; active false builds it switched off.
    /// </summary>
    static GameObject Make(string name, float x, float y, GameObject parent = null, bool active = true)
    {
        var o = new GameObject(name) { activeSelf = active };
        o.transform.parent = parent?.transform;
        o.transform.localPosition = new Vector3(x, y, 0);
        return o;
    }

    static BoxCollider2D Box(GameObject o, float width, float height, bool trigger)
    {
        var box = o.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };
    /// <summary>
    /// Touch buttons are children of the touch object, so touch must be assigned before this is
    /// called, as Scene1 does.
    /// </summary>
    static ButtonInfo Button(string name) => Make(name, 0, 0, touch.gameObject).AddComponent<ButtonInfo>();

    // Scene 0: the age-gate form and the sound manager.
    static void Scene0()
    {
        var audio = Make("AudioManger", 0, 0).AddComponent<AudioManger>();
        audio.musicClip = Clip("music");
        audio.runClips = new[] { Clip("run1"), Clip("run2") };
        audio.jumpClip = Clip("jump");
        audio.openDoorClip = Clip("door");
        audio.showLightClip = Clip("light");
        form = Make("Fangchenmi", 0, 0).AddComponent<Fangchenmi>();
        form.fang = Make("fang", 0, 0);
        form.IDtext = Make("IDtext", 0, 1, form.fang).AddComponent<InputField>();
        form.Nametext = Make("Nametext", 0, 0, form.fang).AddComponent<InputField>();
        form.ShowError = Make("ShowError", 0, -1, form.fang, false);
    }

    // Scene 1: ground, player, shadow, touch buttons, fade, camera, the level prefabs and the
    // MainController.
    static void Scene1()
    {
        // Ground is 400 wide and 1 tall centred at y -0.5, so its top is y 0 and its bottom y -1;
        // being solid and without a Rigidbody2D, physics treats it as a floor.
        var ground = Make("Ground", 0, -0.5f);
        ground.layer = GroundLayer;
        Box(ground, 400, 1, false);
        touch = Make("UIInput", 0, 0).AddComponent<UIInput>();
        touch.leftBtn = Button("left");
        touch.rightBtn = Button("right");
        touch.jumpBtn = Button("jump");
        touch.attackBtn = Button("attack");
        // The fade starts inactive, with a black image and a skip button as children.
        var fade = Make("Fade", 0, 0, null, false).AddComponent<SceneFadeInOut>();
        fade.gameObject.AddComponent<RawImage>().color = Color.black;
        fade.text = Make("Text", 0, 0, fade.gameObject).AddComponent<Text>();
        fade.Storys = new[] { "Light and shadow were one.", "Then the shadow fell below." };
        fade.JumpTextButton = Make("Skip", 0, 0, fade.gameObject);
        main = Make("MainController", 0, 0).AddComponent<MainController>();
        main.fade = fade;
        // The player's centre at y 0.5 with a 1-unit box rests on the ground top at 0; the
        // shadow's at -1.5 puts its top on the ground's bottom at -1.
        main.player = Body("Player", 0.5f, true);
        main.yin = Body("Yin", -1.5f, false);
        main.Levels = new[] { Level1(), Level2() };
        // The camera follows the player's transform.
        Make("Main Camera", -20, 2).AddComponent<MoveCamera>().player = main.player.transform;
    }

    // The shadow hangs upside down under the floor, its ground check on its upper side.
    static GameObject Body(string name, float y, bool isMain)
    {
        // Bodies start inactive at x -20, left of both levels.
        var o = Make(name, -20, y, null, false);
        // The negative y scale flips the shadow; the x scale's sign is what Status reads as
        // facing.
        o.transform.localScale = new Vector3(2, isMain ? 2 : -2, 1);
        o.AddComponent<Rigidbody2D>();
        Box(o, 1, 1, false);
        // States are tried in order: attack is entered when its trigger is set and lasts 0.3 s;
        // run is held while the running float is above 0 and sends PlayRun every 0.5 s.
        o.AddComponent<Animator>().states = new[]
        {
            new AnimatorState { name = "attack", trigger = "attack", length = 0.3f, behaviours = new StateMachineBehaviour[] { new ClearSignals { Enters = new[] { "attack" }, Exits = new[] { "attack" } }, new pressedState() } },
            new AnimatorState { name = "run", whileAbove0 = "running", length = 0.5f, clipEvent = "PlayRun", behaviours = new[] { new EnterState() } }
        };
        var move = o.AddComponent<PlayerMove>();
        move.isMain = isMain;
        move.speed = 5;
        move.jumpForce = 10;
        // The ground check sits half a unit toward the floor: below the player's centre, above the
        // shadow's.
        move.groundCheck = Make("groundCheck", 0, isMain ? -0.5f : 0.5f, o).transform;
        move.ground = 1 << GroundLayer;
        move.uiInput = touch;
        return o;
    }

    // Level 1: lit zone, lamp, switch, then its door.
    static GameObject Level1()
    {
        // Levels are built inactive, so their scripts are not awakened until the level object is
        // activated.
        var level = Make("Level1", 0, 0, null, false);
        Zone(level, -14, 4, true);
        var lamp = Make("Lamp", -8, 0.5f, level);
        Box(lamp, 1, 1, true);
        lamp.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "lamp_off" };
        var lit = lamp.AddComponent<LitLightController>();
        lit.sprite = new Sprite { name = "lamp_lit" };
        lit.triggerName = "Player";
        lit.ShowItem = Make("Glow", 0, 1, lamp, false);
        // The door is built first so that the switch at x -4 can hold a reference to it; the door
        // stands at x 4.
        Switch(level, "Player", -4, 0.5f, Door(level, 4));
        Make("Icon", 0, 3, level).AddComponent<IconRotate>();
        return level;
    }

    // Level 2: the door comes first, shut; in the shaded zone the mirrored shadow reaches its
    // switch under the floor.
    static GameObject Level2()
    {
        var level = Make("Level2", 0, 0, null, false);
        // This switch sits below the floor at y -1.5 and answers only to the object named Yin; its
        // door is at x -12.
        Switch(level, "Yin", -10, -1.5f, Door(level, -12));
        Zone(level, -2, 8, false);
        Make("Icon", 4, 3, level).AddComponent<IconRotate>();
        return level;
    }

    static void Zone(GameObject level, float x, float width, bool isTrue)
    {
        // The zone's box is 4 tall centred at y 1, so it spans y -1 to 3 and covers a body
        // standing on the ground.
        var zone = Make(isTrue ? "LitZone" : "ShadedZone", x, 1, level);
        Box(zone, width, 4, true);
        var light = zone.AddComponent<LightController>();
        light.triggerName = "Player";
        light.isTrue = isTrue;
    }

    static DoorController Door(GameObject level, float x)
    {
        var o = Make("Door", x, 1, level);
        Box(o, 1, 2, true);
        var door = o.AddComponent<DoorController>();
        door.triggerName = "Player";
        door.OpenItem = Make("OpenDoor", 0, 0, o);
        return door;
    }

    static void Switch(GameObject level, string triggerName, float x, float y, DoorController door)
    {
        var o = Make("Switch", x, y, level);
        Box(o, 1, 1, true);
        // The switch starts grey.
        o.AddComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, 1);
        var trigger = o.AddComponent<TriggerController>();
        // tirggerName is the field's name as TriggerController declares it.
        trigger.tirggerName = triggerName;
        trigger.door = door;
    }
}

// Plays the Unity player's part: builds the scenes in place of the scene files, runs one frame for
// each line typed, turns its words into input, physics messages and UI events, and prints a status
// line after each frame. See README.md for the words.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Printed in place of a status line whenever Step rejects a line, and such a line costs no
    /// frame.
    /// </summary>
    const string Words = "words: mouse X, click, escape, hit NAME, fall, speed V, button NAME, or an empty line";

    public static void Main()
    {
        bool quit = false;
        // The stub's Application.Quit raises this event, so a script that quits ends the loop once
        // that frame's status has been printed.
        Application.quitting += () => quit = true;
        Start();
        Console.WriteLine(Status());
        string line;
        // ReadLine gives null at the end of input, which also ends the loop.
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Step(line) ? Status() : Words);
        }
    }

    // A fresh start at build index 0, and its first frame.
    public static void Start()
    {
        // Cleared first so that calling Start again, as every test does, does not append a second
        // set of scenes.
        Host.scenes.Clear();
        // Build indices 0 and 6 get only the UI objects; 1 to 5 each get a full level.
        Host.scenes.AddRange(new Action[] { Ui, Play, Play, Play, Play, Play, Ui });
        // Host.Start empties the objects, the queue and the time, loads index 0 and runs its Awake
        // methods; the Step after it runs Start and the first Update.
        Host.Start(0);
        Host.Step();
    }

    // Runs one frame with the input of one line; a line not understood runs none and gives false.
    public static bool Step(string line)
    {
        // An empty or all-space line gives no words, so FirstOrDefault yields null and the null
        // case runs a frame with no input.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Only a line of exactly two words has an argument; with three or more the switch gets ""
        // and falls to default.
        string argument = words.Length == 2 ? words[1] : null;
        // Looked up before the frame runs; Find returns only active objects, so in the menu scenes
        // these are null and the guarded cases below reject the line.
        var ball = GameObject.Find("Ball");
        var target = argument == null ? null : GameObject.Find(argument);
        var lose = GameObject.Find("LoseCollider");
        // TryParse gives false for a null argument, and the invariant culture reads "1.5" the same
        // on every machine.
        bool isNumber = float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float number);
        switch (words.Length > 2 ? "" : words.FirstOrDefault())
        {
            case null:
                break;
            case "mouse" when isNumber:
                // Host.Step never clears the mouse position, so it holds until the next mouse line
                // or a new Start.
                Input.mousePosition = new Vector3(number, 0f, 0f);
                break;
            case "click" when argument == null:
                // Host.Step clears buttonDown and keyDown at the end of the frame, so a click or
                // an escape lasts exactly one frame.
                Input.buttonDown = 0;
                break;
            case "escape" when argument == null:
                Input.keyDown = KeyCode.Escape;
                break;
            case "hit" when ball != null && target != null:
                var collision = new Collision2D();
                // Queued messages run after Start and before Update; the ball gets the contact
                // first, then the target, both with the same Collision2D.
                Host.Queue(() => ball.SendMessage("OnCollisionEnter2D", collision));
                Host.Queue(() => target.SendMessage("OnCollisionEnter2D", collision));
                break;
            case "fall" when argument == null && ball != null && lose != null:
                Host.Queue(() => lose.SendMessage("OnTriggerEnter2D", ball.GetComponent<Collider2D>()));
                break;
            case "speed" when isNumber:
                // Sets the slider and then calls Slider_Changed, as a UI slider event would; both
                // lookups happen when the message runs.
                Host.Queue(() =>
                {
                    GameObject.Find("SliderVelocity").GetComponent<Slider>().value = number;
                    Object.FindObjectOfType<GameStatus>().Slider_Changed(number);
                });
                break;
            // GetMethod with a name and Type.EmptyTypes finds only public parameterless methods,
            // instance or static; a name that SceneLoader lacks rejects the line.
            case "button" when argument != null && typeof(SceneLoader).GetMethod(argument, Type.EmptyTypes) is MethodInfo onClick:
                // DoNotWrapExceptions lets an exception from the script surface as itself rather
                // than inside a TargetInvocationException.
                Host.Queue(() => onClick.Invoke(Object.FindObjectOfType<SceneLoader>(), BindingFlags.DoNotWrapExceptions, null, null, null));
                break;
            default:
                return false;
        }
        // A load asked for in this frame happens at its end, but the new scene's Start and Update
        // wait for the next Step.
        Host.Step();
        return true;
    }

    public static string Status()
    {
        // Order: scene, the labels that exist, speed, paddle x, ball position and velocity, then
        // the blocks.
        var parts = new List<string> { "scene " + SceneManager.GetActiveScene().buildIndex };
        parts.AddRange(new[] { "ScoreText", "LevelText", "MaxText" }.Select(GameObject.Find)
            .Where(o => o != null).Select(o => o.GetComponent<TextMeshProUGUI>().text));
        parts.Add("speed " + Number(Time.timeScale));
        // The menu scenes have no paddle, ball or blocks, so their status ends at the speed.
        if (GameObject.Find("Paddle") is GameObject paddle)
        {
            parts.Add("paddle " + Number(paddle.transform.position.x));
        }
        if (GameObject.Find("Ball") is GameObject ball)
        {
            Vector3 p = ball.transform.position;
            Vector2 v = ball.GetComponent<Rigidbody2D>().velocity;
            parts.Add($"ball {Number(p.x)},{Number(p.y)} v {Number(v.x)},{Number(v.y)}");
        }
        var blocks = Object.FindObjectsOfType<Block>();
        if (blocks.Length > 0)
        {
            // Blocks appear in creation order with their current sprite, for example "Block1
            // damaged1, Block2 brick, Block3 brick"; a broken block drops out once its object is
            // removed.
            parts.Add(string.Join(", ", blocks.Select(b => b.gameObject.name + " " + b.GetComponent<SpriteRenderer>().sprite.name)));
        }
        return string.Join(" | ", parts);
    }

    /// <summary>
    /// At most two decimals with trailing zeros dropped: 8 gives "8", 16.5 gives "16.5", 1.234
    /// gives "1.23", always with a point.
    /// </summary>
    static string Number(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);

    // Every scene: the GameStatus object with its texts and slider, and the camera.
    static void Ui()
    {
        var status = new GameObject("GameStatus");
        // SceneLoader shares the GameStatus object, so a load that keeps or removes one does the
        // same to the other.
        var gameStatus = status.AddComponent<GameStatus>();
        status.AddComponent<SceneLoader>();
        // scoreText is private and goes through Set; the other three are public fields.
        Set(gameStatus, "scoreText", Text(status, "ScoreText", "Punti: 0"));
        gameStatus.levelText = Text(status, "LevelText", "Level:");
        gameStatus.maxText = Text(status, "MaxText", "Record: 0");
        // Labels and slider are children of GameStatus, so a load that keeps it keeps them, and a
        // Destroy of it removes them in the same sweep.
        gameStatus.SliderVelocity = Child(status, "SliderVelocity").AddComponent<Slider>();
        new GameObject("Main Camera").AddComponent<Camera>();
    }

    // Build indices 1 to 5: the demo level and levels 1 to 4.
    static void Play()
    {
        // Every level builds a GameStatus of its own, so one kept from the previous scene meets a
        // new one here.
        Ui();
        // The paddle starts at x 8, the ball half a unit above it.
        var paddle = Place("Paddle", 8f, 0.5f).AddComponent<Paddle>();
        var ball = Place("Ball", 8f, 1f);
        // Body, audio source and collider share the object with the Ball script, where its
        // GetComponent calls look.
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<AudioSource>();
        ball.AddComponent<Collider2D>();
        var script = ball.AddComponent<Ball>();
        Set(script, "paddle1", paddle);
        Set(script, "ballSounds", new[] { Art<AudioClip>("bounce1"), Art<AudioClip>("bounce2") });
        new GameObject("Level").AddComponent<Level>();
        // Each block is handed this object to copy; the copies are named "Sparkles(Clone)".
        var sparkles = Place("Sparkles", 0f, 0f);
        // Block1 gets two hit sprites, Block2 an empty array from params, Block3 the Unbreakable
        // tag; all sit at height 8, four units apart.
        AddBlock("Block1", "Breakable", 4f, sparkles, Art<Sprite>("damaged1"), Art<Sprite>("damaged2"));
        AddBlock("Block2", "Breakable", 8f, sparkles);
        AddBlock("Block3", "Unbreakable", 12f, sparkles);
        new GameObject("LoseCollider").AddComponent<LoseGameCollider>();
    }

    static void AddBlock(string name, string tag, float x, GameObject sparkles, params Sprite[] hitSprites)
    {
        var block = Place(name, x, 8f);
        block.tag = tag;
        // Every block starts showing "brick".
        block.AddComponent<SpriteRenderer>().sprite = Art<Sprite>("brick");
        var script = block.AddComponent<Block>();
        Set(script, "breakSound", Art<AudioClip>("break"));
        Set(script, "blockSparklesVFX", sparkles);
        Set(script, "hitSprites", hitSprites);
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        // The parent then decides the child's activeInHierarchy, its keeping on a load and its
        // removal by Destroy.
        child.transform.parent = parent.transform;
        return child;
    }

    static TextMeshProUGUI Text(GameObject parent, string name, string text)
    {
        var label = Child(parent, name).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static GameObject Place(string name, float x, float y)
    {
        var placed = new GameObject(name);
        placed.transform.position = new Vector3(x, y, 0f);
        return placed;
    }

    // Placeholder art: a name and nothing else.
    static T Art<T>(string name) where T : Object, new() => new T { name = name };

    // Sets a private serialized field, as a scene file does.
    static void Set(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
}

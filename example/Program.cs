// Plays the engine's part: builds the scene the scripts expect, then runs frames with typed input.
using System;
using System.Globalization;
using UnityEngine;
using TMPro;

public static class Program
{
    public const float step = 0.02f;

    public static void Main()
    {
        mainMethod game = buildScene();
        // Found once here, while Instructions is still active, because GameObject.Find searches
        // only active objects and would return null once it is hidden.
        GameObject instructions = GameObject.Find("Instructions");
        for (string line; (line = Console.ReadLine()) != null;)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float seconds = 0;
            // A click must be the whole line; the other words need exactly one number after them,
            // parsed with the invariant culture so "0.5" reads the same in any locale.
            if (!(line == "click" || words.Length == 2 && words[0] is "left" or "right" or "wait"
                && float.TryParse(words[1], CultureInfo.InvariantCulture, out seconds)))
            {
                Console.WriteLine("input: click, left S, right S or wait S");
                continue;
            }
            play(words[0], seconds);
            // Reads the hidden flag directly on the object found before the loop, so the
            // instructions column appears only while they show.
            string shown = instructions.activeSelf ? text("Instructions") + " | " : "";
            Console.WriteLine($"{text("Timer")} | {text("Score")} | {shown}player x: {game.player.transform.position.x:0.00} | coins: {GameObject.FindGameObjectsWithTag("Coin").Length}");
        }
    }

    // The scene as a Unity scene would hold it, with the fields set as in the Inspector.
    public static mainMethod buildScene()
    {
        // The GameObject constructor adds each new object to the static scene, so clearing it
        // first lets every call build a fresh scene.
        Engine.scene.Clear();
        float floorY = -4;
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        mainMethod game = camera.AddComponent<mainMethod>();
        game.walking_speed = 5;
        game.player = new GameObject("Player") { tag = "Player" };
        // The Vector2 becomes a Vector3 with z 0; y is -3.5, so the player's one-unit square rests
        // on the floor at -4.
        game.player.transform.position = new Vector2(0, floorY + 0.5f);
        game.player.AddComponent<SpriteRenderer>();
        game.coin = new GameObject("Coin");
        game.coin.AddComponent<SpriteRenderer>();
        game.coin.AddComponent<AudioSource>();
        moveCoin coin = game.coin.AddComponent<moveCoin>();
        coin.floorY = floorY;
        coin.coin_gained = new AudioClip { name = "coin_gained" };
        // A prefab is an asset, not a live object.
        Engine.scene.Remove(game.coin);
        new GameObject("Instructions").AddComponent<TextMeshPro>().SetText("Click to start");
        new GameObject("Timer").AddComponent<TextMeshPro>().SetText("Timer: 30");
        new GameObject("Score").AddComponent<TextMeshPro>().SetText("Score: 0");
        return game;
    }

    // A click lasts one frame; the other words hold their input for S seconds.
    public static void play(string word, float seconds)
    {
        Input.click = word == "click";
        Input.held = word == "left" ? KeyCode.LeftArrow : word == "right" ? KeyCode.RightArrow : null;
        // The frame count is seconds divided by the 0.02 step, rounded and at least one: "wait
        // 0.5" runs 25 frames, and "click" with 0 seconds runs 1.
        for (int frame = 0; frame < Math.Max(1, Math.Round(seconds / step)); frame++)
        {
            Engine.Step(step);
            // Clearing after the first frame makes GetMouseButtonDown true in that frame only.
            Input.click = false;
        }
        // Releases the key, so the next command starts with no key held.
        Input.held = null;
    }

    /// <summary>
    /// Uses the list's own Find rather than GameObject.Find, so it also reads the text of an
    /// inactive object such as hidden instructions.
    /// </summary>
    public static string text(string name) => Engine.scene.Find(o => o.name == name).GetComponent<TextMeshPro>().text;
}

/*
 * Runs the game from typed commands until input ends or a line reads "quit". "click Name" invokes
 * the Button on the active object of that name and runs one frame; any other line is a list of
 * keys held for a trailing frame count, or one frame if none is given. After each command it
 * prints the clock, both positions and the text of every active TextMeshProUGUI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// Plays the Unity player's part: loads the scene and runs its frames from typed commands.
var keys = new HashSet<string> { "w", "a", "s", "d", "space", "k", "j", "tab", "1", "2", "3", "leftShift", "rightShift", "leftButton", "rightButton" };

GameScene.Start(args);

string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        continue;

    if (words[0] == "click" && words.Length == 2)
    {
        GameObject target = GameObject.Find(words[1]);
        Button button = target != null ? target.GetComponent<Button>() : null;
        if (button == null)
            Console.WriteLine($"No active button named {words[1]}");
        button?.onClick.Invoke();
        Engine.Frame();
    }
    else
    {
        // A number at the end is the count of frames; a number alone waits.
        bool counted = int.TryParse(words[^1], out int frames) && frames >= 0;
        // "d 10" holds d for ten frames, and "5" alone runs five frames with nothing held; a
        // negative number stays a key and is rejected below.
        var held = counted ? words[..^1] : words;
        string unknown = held.FirstOrDefault(word => !keys.Contains(word));
        if (unknown != null)
        {
            Console.WriteLine($"Unknown key: {unknown}");
            continue;
        }
        GameScene.Play(counted ? frames : 1, held);
    }

    var screen = Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<TextMeshProUGUI>()).Where(text => text != null);
    Console.WriteLine($"t={Time.time:F2} player={Position("Player")} boss={Position("Boss")}" + string.Concat(screen.Select(text => " | " + text.text)));
}

static Vector2 Position(string name) => Engine.Objects.First(o => o.name == name).transform.position;

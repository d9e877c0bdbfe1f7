// Plays the engine's part so a person can play from the terminal: loads the saved PlayerPrefs,
// starts scene 0 and runs frames for the commands typed on stdin, then saves the prefs.
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

string path = args.Length > 0 ? args[0] : "player.prefs";
PlayerPrefs.LoadFile(path);
Scenes.Register();
Host.LoadScene(0);
Console.WriteLine("Commands: wait S | tap | click NAME | screen");
string line;
while ((line = Console.ReadLine()) != null)
{
    // Splitting into at most two parts keeps a button name with spaces whole in words[1]; a blank
    // line leaves words[0] empty, which the empty case ignores.
    string[] words = line.Trim().Split(' ', 2);
    switch (words[0])
    {
        case "wait":
            // The invariant culture makes "0.5" parse the same on any locale.
            Host.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
            break;
        case "tap":
            Host.Tap();
            Host.Step();
            break;
        case "click":
            // Host.Step runs only when Click reports a matching button; otherwise the name is
            // echoed back.
            if (Host.Click(words.Length > 1 ? words[1] : "")) Host.Step();
            else Console.WriteLine("No active button named " + (words.Length > 1 ? words[1] : ""));
            break;
        case "screen":
            foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>())
                if (text.text != "")
                    Console.WriteLine($"  {text.transform.parent?.name}/{text.name}: {Regex.Replace(text.text, "<[^>]+>", "")}");
            Console.Write("  buttons:");
            foreach (var button in UnityEngine.Object.FindObjectsOfType<Button>())
                Console.Write(button.interactable ? " " + button.name : " (" + button.name + ")");
            Console.WriteLine();
            break;
        case "":
            break;
        default:
            Console.WriteLine("Commands: wait S | tap | click NAME | screen");
            break;
    }
}
// Reached when stdin ends, so the prefs go back to the file they were loaded from.
PlayerPrefs.SaveFile(path);

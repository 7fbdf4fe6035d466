// The host's part: loads the splash scene, runs the player loop and reads host commands from stdin, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.SceneManagement;

/// <summary>
/// Program.Main reads commands until "quit" or end of input; Send, Find and Draw below parse the
/// arguments of the "send" and "draw" commands.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // The SDK's debug switch: logs and the debug GUI (AdsDebug, Uplevel, AddCoin).
        Assests.SDKManager.Scripts.Logger.bDebug = Environment.GetEnvironmentVariable("DRAWIT_DEBUG") == "1";
        // Unity applies LoadScene on a later frame, and EngineHost.Step is called right after it,
        // as after the state-changing commands below.
        SceneManager.LoadScene("LoadingScene");
        EngineHost.Step();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries turns runs of spaces into one separator, so a blank or all-space
            // line gives no parts and is skipped.
            string[] parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                continue;
            }
            switch (parts[0])
            {
                case "wait":
                    // The seconds are parsed with the invariant culture, so "wait 1.5" means one
                    // and a half on any locale.
                    EngineHost.Run(float.Parse(parts[1], CultureInfo.InvariantCulture));
                    break;
                case "send":
                    Send(parts);
                    break;
                case "draw":
                    Draw(parts);
                    break;
                case "gui":
                    // Everything after the four characters "gui " is passed on, so a label with
                    // spaces survives; "gui Play Again" passes "Play Again".
                    GUI.HostClick(line.Trim().Substring(4));
                    EngineHost.Step();
                    break;
                case "permission":
                    // Only the exact word "grant" grants; any other word sets the answer to false
                    // and revokes every permission.
                    if (parts[1] == "grant") { Permission.HostAnswer = true; Permission.HostGrantAll(); }
                    else { Permission.HostAnswer = false; Permission.HostRevokeAll(); }
                    break;
                case "dump":
                    Console.WriteLine(EngineHost.Dump());
                    break;
                case "quit":
                    return;
                default:
                    Console.WriteLine("unknown command: " + parts[0]);
                    break;
            }
        }
    }

    private static void Send(string[] parts)
    {
        // Find reads the object name and an optional "#N" suffix from the second word.
        GameObject target = Find(parts[1]);
        if (target == null)
        {
            Console.WriteLine("no object named " + parts[1]);
            return;
        }
        // "send Player SetName Big Bob" joins the words from the fourth on into one argument and
        // calls SetName("Big Bob"); with only three words, the method gets no argument.
        if (parts.Length > 3)
        {
            target.SendMessage(parts[2], string.Join(" ", parts, 3, parts.Length - 3));
        }
        else
        {
            target.SendMessage(parts[2]);
        }
        EngineHost.Step();
    }

    /// <summary>An object by name, a copy's "(Clone)" may be left off; "Name#N" is the N-th object of that name.</summary>
    private static GameObject Find(string name)
    {
        string[] parts = name.Split('#');
        // "Button#2" gives index 2 and a plain name gives 1; matches count down in
        // FindObjectsOfType order, and an index of 0 or less never reaches zero, so it returns
        // null.
        int index = parts.Length > 1 ? int.Parse(parts[1]) : 1;
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if ((t.name == parts[0] || t.name == parts[0] + "(Clone)") && --index == 0)
            {
                return t.gameObject;
            }
        }
        return null;
    }

    private static void Draw(string[] parts)
    {
        List<Vector3> points = new List<Vector3>();
        for (int i = 1; i < parts.Length; i++)
        {
            // Each argument is "x,y"; "draw 10,20 30,40" makes two points with z = 0, handed to
            // Stroke in the order given.
            string[] xy = parts[i].Split(',');
            points.Add(new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0));
        }
        EngineHost.Stroke(points);
    }
}

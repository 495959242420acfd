// The start's commands, one a line: the host's side of the frame loop and of the player's input.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Commands
{
    const float FrameTime = 1f / 60;
    static float pointerX;

    // Loads SceneMenu, then runs the frame in which its scripts start.
    public static void Open()
    {
        SceneManager.LoadScene("SceneMenu");
        Host.Frame(FrameTime);
        Host.Frame(FrameTime);
    }

    public static void Frames(float seconds)
    {
        for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Host.Frame(FrameTime);
    }

    // Runs one command and answers what it prints, or null.
    public static string Run(string line)
    {
        string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return null;
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "click":
                return Click(arg, words.Length > 2 ? words[2] : null);
            case "touch":
                pointerX = float.Parse(arg, CultureInfo.InvariantCulture);
                Host.Press(pointerX);
                return null;
            case "move":
                // A finger glides to x over 0.3 s.
                float from = pointerX, to = float.Parse(arg, CultureInfo.InvariantCulture);
                for (int i = 1; i <= 18; i++)
                {
                    Host.Move(pointerX = from + (to - from) * i / 18);
                    Host.Frame(FrameTime);
                }
                return null;
            case "release":
                Host.Release();
                return null;
            case "wait":
                Frames(float.Parse(arg, CultureInfo.InvariantCulture));
                return null;
            case "screen":
                return Host.ScreenText();
            default:
                return "unknown command: " + line + "\n";
        }
    }

    // A UI button's press: the public method on the active object of that script type, then the
    // rest of the frame; an exception is reported as Unity's console would.
    static string Click(string target, string arg)
    {
        // Pressed in a frame of its own, after the scripts of a new scene have started.
        Host.Frame(FrameTime);
        int dot = target.LastIndexOf('.');
        Type type = typeof(GameMenu).Assembly.GetType(target.Substring(0, dot));
        UnityEngine.Object owner = type == null ? null : UnityEngine.Object.FindObjectOfType(type);
        if (owner == null) return "no active " + target.Substring(0, dot) + "\n";
        MethodInfo method = type.GetMethod(target.Substring(dot + 1), BindingFlags.Instance | BindingFlags.Public);
        if (method == null) return "no method " + target + "\n";
        object[] args = method.GetParameters().Length == 0 ? null
            : new object[] { int.TryParse(arg, out int number) ? number : (object)arg };
        try
        {
            method.Invoke(owner, args);
        }
        catch (TargetInvocationException e)
        {
            Console.Error.WriteLine(e.InnerException);
        }
        Host.Frame(FrameTime);
        return null;
    }
}

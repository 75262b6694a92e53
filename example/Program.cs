/*
 * Builds the settings scene, then runs a loop that calls Engine.Frame and Engine.Pace on every
 * pass while commands come from stdin. A background thread reads lines into a BlockingCollection,
 * and the main loop takes at most one of them per pass. Apply runs that command and returns a hold
 * in seconds, which only "wait" makes non-zero. While the hold runs, frames go on and queued lines
 * stay waiting. Call reaches scene methods through reflection, and EndOfJson splits the "input"
 * command's text.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using ManyMouseUnity;
using UnityEngine;

/// <summary>
/// The start: builds the scene, runs frames all the time at the stand-in's pace, and applies one
/// command from stdin between two frames. The end of input or Application.Quit ends it.
/// </summary>
public static class Program
{
    public static void Main()
    {
        SettingsScene.Build();
        BlockingCollection<string> lines = new BlockingCollection<string>();
        // Console.ReadLine blocks, so reading on this thread keeps frames running while no input
        // arrives; CompleteAdding at end of input is what lets the main loop see IsCompleted.
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.CompleteAdding();
        });
        // As a background thread it cannot keep the process alive once Main returns, even while
        // ReadLine is still waiting.
        reader.IsBackground = true;
        reader.Start();

        float holdUntil = 0f;
        // After input ends, the loop still runs until the last hold has passed: a final "wait 2"
        // keeps frames going for two more seconds.
        while (!Engine.QuitRequested && !(lines.IsCompleted && Time.realtimeSinceStartup >= holdUntil))
        {
            string command;
            // TryTake does not block, so a pass without a ready line just runs the frame; the hold
            // check comes first so nothing is taken while waiting.
            if (Time.realtimeSinceStartup >= holdUntil && lines.TryTake(out command))
            {
                holdUntil = Time.realtimeSinceStartup + Apply(command);
            }
            Engine.Frame();
            Engine.Pace();
        }
    }

    /// <summary>
    /// Applies one command; answers how many seconds the next one is held back.
    /// </summary>
    public static float Apply(string line)
    {
        // Blank lines and lines whose first word starts with "#" do nothing and add no hold.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return 0f;
        }
        // rest is everything after the command word with its inner spaces kept, for commands whose
        // argument is free text.
        string rest = line.Trim().Substring(words[0].Length).Trim();
        try
        {
            switch (words[0])
            {
                case "key":
                    // Form "key <KeyCode name> down"; any third word other than "down" releases
                    // the key.
                    Engine.SetKey(Enum.Parse<KeyCode>(words[1]), words[2] == "down");
                    break;
                case "mouse":
                    // Form "mouse <slot> <name> <x> <y> <b1> <b2> <b3>"; a button word of "0"
                    // means up and any other word means down.
                    ManyMouse mouse = ManyMouseWrapper.Attach(int.Parse(words[1]), words[2]);
                    mouse.Position = new Vector2(Number(words[3]), Number(words[4]));
                    mouse.Button1 = words[5] != "0";
                    mouse.Button2 = words[6] != "0";
                    mouse.Button3 = words[7] != "0";
                    break;
                case "hid":
                    // Vendor and product ids are hex; "on" attaches the device and any other word
                    // detaches it.
                    HidapiLib.Attach(Convert.ToInt32(words[1], 16), Convert.ToInt32(words[2], 16), words[3] == "on");
                    break;
                case "input":
                    // The text starts with a JSON object; the part after it, trimmed, goes as the
                    // second argument.
                    int split = EndOfJson(rest);
                    KeeperInput.Action_OnInputKey(rest.Substring(0, split), rest.Substring(split).Trim());
                    break;
                case "plug":
                case "unplug":
                    KeeperInput.Action_OnHotPlugInputDevice(words[0] == "plug", rest);
                    break;
                case "shoot":
                    KeeperInput.Action_LightgunShoot(rest);
                    break;
                case "call":
                    Call(words[1], words[2], words.Skip(3).ToArray());
                    break;
                case "wait":
                    // The only command with a hold: "wait 0.5" holds the next command back half a
                    // second.
                    return Number(words[1]);
                case "screen":
                    Console.Write(Engine.DumpScreen());
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }
        catch (Exception e)
        {
            // Missing words, parse errors and failures inside the called code all end here;
            // reflection wraps a thrown exception in another, so the inner message is shown when
            // there is one.
            Console.WriteLine("command failed: " + line + ": " + (e.InnerException ?? e).Message);
        }
        return 0f;
    }

    /// <summary>
    /// What a UI event wired in a scene does: a public method of the scene's component of that
    /// type, or a static one.
    /// </summary>
    private static void Call(string typeName, string methodName, string[] args)
    {
        // The type is looked up in the assembly that holds SettingMenuUimgr; with throwOnError
        // set, an unknown name throws and Apply reports it.
        Type type = typeof(SettingMenuUimgr).Assembly.GetType(typeName, true);
        // The first public method with that name and the same number of parameters wins; if none
        // matches, First throws.
        MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance)
            .First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
        // Each word becomes its parameter's type: enums by member name, the rest through
        // Convert.ChangeType with the invariant culture, so "1.5" becomes a float.
        object[] values = method.GetParameters().Select((p, i) => p.ParameterType.IsEnum
            ? Enum.Parse(p.ParameterType, args[i])
            : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        // Instance methods run on the object that Engine.Find returns for that type, called
        // through reflection because the type is only known at run time.
        object target = method.IsStatic ? null : typeof(Engine).GetMethod("Find").MakeGenericMethod(type).Invoke(null, null);
        object result = method.Invoke(target, values);
        // Non-void results are printed so the caller can read them back.
        if (method.ReturnType != typeof(void))
        {
            Console.WriteLine(typeName + "." + methodName + " -> " + result);
        }
    }

    private static float Number(string word)
    {
        // The invariant culture keeps "0.5" meaning one half whatever the machine's locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The length of the JSON object that text starts with.
    /// </summary>
    private static int EndOfJson(string text)
    {
        // Counts braces until the first one closes: for {"a":{"b":1}} x the depth goes 1, 2, 1, 0
        // at index 12, giving 13. Braces inside string values count as well.
        int depth = 0;
        for (int i = 0; i < text.Length; i++)
        {
            if (text[i] == '{')
            {
                depth++;
            }
            else if (text[i] == '}' && --depth == 0)
            {
                return i + 1;
            }
        }
        // Without a closing brace the whole text is taken, and the trailing part is empty.
        return text.Length;
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part for a player who types: taps, driving and waiting, each followed by frames,
/// and the screen as text.
/// </summary>
public static class Host
{
    static Host() => Engine.build = Scenes.Build;

    public static void Run(string line)
    {
        var words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "tap":
                var parts = rest.Split(' ');
                Tap(parts[0], parts.Length > 1 ? int.Parse(parts[1]) : (int?)null);
                break;
            case "drive": Drive(rest); break;
            case "wait": Wait(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)); break;
            case "play":
                var cut = rest.LastIndexOf(' ');
                Play(rest.Substring(0, cut), rest.Substring(cut + 1));
                break;
            case "load": Load(rest); break;
            default: throw new ArgumentException("unknown command: " + words[0]);
        }
    }

    /// <summary>Loads a scene, as the Main Menu (not in this project) would, and shows it.</summary>
    public static void Load(string scene)
    {
        Engine.Load(scene);
        Step();
    }

    /// <summary>A button: the public method of the loaded scene's script that has it.</summary>
    public static void Tap(string method, int? argument = null)
    {
        var found = Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>())
            .Select(b => (behaviour: b, method: b.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)))
            .FirstOrDefault(f => f.method != null);
        if (found.method == null) throw new ArgumentException("no button calls " + method);
        var parameters = found.method.GetParameters();
        found.method.Invoke(found.behaviour, BindingFlags.DoNotWrapExceptions, null,
            parameters.Select(p => argument ?? p.DefaultValue).ToArray(), null);
        Step();
    }

    /// <summary>Moves the car the camera follows onto the active object; the contact follows next frame.</summary>
    public static void Drive(string name)
    {
        var target = GameObject.Find(name) ?? throw new ArgumentException("nothing active is named " + name);
        GameObject.Find("RCCCamera").GetComponent<RCC_Camera>().playerCar.position = target.transform.position;
        Step();
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Time.fixedDeltaTime); i++) Step();
    }

    public static void Play(string name, string state)
    {
        (GameObject.Find(name) ?? throw new ArgumentException("nothing active is named " + name)).GetComponent<Animator>().Play(state);
        Step();
    }

    /// <summary>One frame, and one more when it loaded a scene, so the new scene has started.</summary>
    static void Step()
    {
        if (Engine.Frame()) Engine.Frame();
    }

    /// <summary>The loaded scene, each active object under the Canvas with its text, the car and the arrow's target.</summary>
    public static string Screen()
    {
        var lines = new List<string> { "== " + Engine.scene };
        void Show(Transform parent, string indent)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                var child = parent.GetChild(i).gameObject;
                if (!child.activeSelf) continue;
                var text = child.GetComponent<Text>();
                lines.Add(indent + child.name + (text != null ? ": " + text.text : ""));
                Show(child.transform, indent + "  ");
            }
        }
        var canvas = GameObject.Find("Canvas");
        if (canvas) Show(canvas.transform, "  ");
        var camera = GameObject.Find("RCCCamera")?.GetComponent<RCC_Camera>();
        if (camera && camera.playerCar) lines.Add("  camera follows " + camera.playerCar.gameObject.name);
        var arrow = GameObject.Find("IndicationArrow")?.GetComponent<DirectionArrow>();
        if (arrow && arrow.target) lines.Add("  arrow -> " + arrow.target.gameObject.name);
        return string.Join(Environment.NewLine, lines);
    }
}

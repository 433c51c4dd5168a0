/*
 * Drives the game from standard input. It registers GameScene.Build as the scene Game, lets one
 * frame load it, then reads commands until end of input or quit, and finally sends
 * OnApplicationQuit. A tap finds its target by component type name or object name, walking the
 * whole hierarchy. It then calls a public method by reflection, converting a text argument to the
 * first parameter's type. look prints every object that is itself active, with its text, fill,
 * button and volume details.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: loads the scene "Game", then takes one command a line from standard
/// input: `Name.Method [arg]` (a tap, followed by one frame), `wait S`, `look` or `quit`.
/// </summary>
public static class Program
{
    public static void Main()
    {
        SceneManager.AddScene("Game", GameScene.Build);
        SceneManager.LoadScene("Game");
        // LoadScene only marks the scene pending, so this frame does the load, Awake and OnEnable,
        // then Start and the first Update.
        Engine.Run(Time.deltaTime);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // Splits off the command only and keeps the rest as one argument, so wait 1.5 runs 1.5
            // / 0.02 = 75 frames.
            string[] words = line.Trim().Split(' ', 2);
            if (words[0] == "wait") Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            else if (words[0] == "look") foreach (GameObject root in Roots()) Look(root, "");
            else if (words[0].Contains('.'))
            {
                Tap(words[0], words.Length > 1 ? words[1] : null);
                Engine.Run(Time.deltaTime);
            }
            else if (words[0] != "") Console.WriteLine("Error: unknown command " + words[0]);
        }
        Engine.Quit();
    }

    static GameObject[] Roots() => SceneManager.GetActiveScene().GetRootGameObjects();

    /// <summary>Every object, those active in the hierarchy first.</summary>
    static IEnumerable<GameObject> All()
    {
        var all = new List<GameObject>();
        void Walk(GameObject o)
        {
            all.Add(o);
            foreach (Transform child in o.transform) Walk(child.gameObject);
        }
        foreach (GameObject root in Roots()) Walk(root);
        // OrderBy keeps the depth-first order within each group, so a name shared by an active and
        // a hidden object resolves to the active one.
        return all.OrderBy(o => !o.activeInHierarchy);
    }

    /// <summary>The public method of the component of type Name, else of the GameObject called Name.</summary>
    static void Tap(string command, string arg)
    {
        int dot = command.LastIndexOf('.');
        string name = command.Substring(0, dot), methodName = command.Substring(dot + 1);
        object target = All().SelectMany(o => o.GetComponents<Component>()).FirstOrDefault(c => c.GetType().Name == name)
            ?? (object)All().FirstOrDefault(o => o.name == name);
        // With an argument the method needs at least one parameter; without one, any count fits
        // and every parameter gets null.
        MethodInfo method = target?.GetType().GetMethods().FirstOrDefault(m => m.Name == methodName
            && m.GetParameters().Length >= (arg == null ? 0 : 1));
        if (method == null)
        {
            Console.WriteLine("Error: no " + command);
            return;
        }
        object[] args = method.GetParameters().Select((p, i) => i == 0 && arg != null ? Convert(arg, p.ParameterType) : null).ToArray();
        try
        {
            method.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            Console.WriteLine("Error: " + e.InnerException);
        }
    }

    /// <summary>A name stands for the object of that name, or its component of the parameter's type.</summary>
    static object Convert(string arg, Type type)
    {
        if (!typeof(UnityEngine.Object).IsAssignableFrom(type)) return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
        GameObject o = All().FirstOrDefault(g => g.name == arg);
        // An object parameter gets the named object itself, and a component parameter gets that
        // object's first component of a matching type; either is null when nothing matches.
        return type == typeof(GameObject) ? o : o?.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType);
    }

    static void Look(GameObject o, string indent)
    {
        if (!o.activeSelf) return;
        string line = indent + o.name;
        Text text = o.GetComponent<Text>();
        if (text != null) line += " \"" + text.text + "\"" + (text.color.ToString() == "1,1,1,1" ? "" : " colour " + text.color);
        Image image = o.GetComponent<Image>();
        if (image != null) line += " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture);
        Button button = o.GetComponent<Button>();
        if (button != null && !button.interactable) line += " (can't be pressed)";
        foreach (AudioSource source in o.GetComponents<AudioSource>()) line += " volume " + source.volume.ToString(CultureInfo.InvariantCulture);
        Console.WriteLine(line);
        foreach (Transform child in o.transform) Look(child.gameObject, indent + "  ");
    }
}

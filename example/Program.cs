/*
 * Drives the game from a console with a fixed step of 1/60 s. Start registers and loads the scene
 * and then steps two frames. Each input line goes through Do, which turns words into a button
 * click, a simulated swipe, a hero collision, a debug option or an application-lifecycle
 * broadcast, and usually steps one more frame. After every command Print writes the active texts,
 * images, buttons, animations, visible colliders and the hero. An exception from a command is
 * printed and the loop keeps going.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part. It registers and loads GameScene, creates the AdManager once,
/// then runs one command a line from standard input and prints the screen after each.
/// </summary>
public static class Program
{
    /// <summary>
    /// One frame of 1/60 s, about 0.0167 s.
    /// </summary>
    const float frame = 1f / 60f;

    public static void Main()
    {
        Start();
        Print();
        string line;
        // ReadLine returns null at the end of input, which ends the loop just as quit does.
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                if (!Do(line)) break;
            }
            catch (Exception e)
            {
                // The screen is still printed after a failed command.
                Console.WriteLine("error: " + e);
            }
            Print();
        }
        // Sent on quit and at the end of input.
        Engine.Broadcast("OnApplicationQuit");
    }

    /// <summary>Launches the game up to its first frame.</summary>
    public static void Start()
    {
        // The builder must be registered before LoadScene looks up the scene by name.
        SceneManager.builders["GameScene"] = GameScene.Build;
        new GameObject("AdManager").AddComponent<admanager.AdManager>();
        SceneManager.LoadScene("GameScene");
        Engine.Frame(frame);
        Engine.Frame(frame);
    }

    /// <summary>Runs one command; false for quit.</summary>
    public static bool Do(string line)
    {
        // Extra spaces are dropped: "  click   Play " becomes click and Play.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "quit":
                return false;
            case "wait":
                // wait returns without the extra frame below. A missing argument makes float.Parse
                // throw, and Main prints the error.
                Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                return true;
            case "click":
                // When nothing matches, Find returns null and the ?. operator makes button null
                // too.
                Button button = Find(arg)?.GetComponent<Button>();
                if (button == null) Console.WriteLine("no active button " + arg);
                else button.onClick.Invoke();
                break;
            case "swipe":
                // Presses at (400,300), steps one frame, then releases 40 units away. The release
                // moves up only for "up"; any other argument moves it down.
                var at = new Vector3(400, 300, 0);
                Input.Press(at);
                Engine.Frame(frame);
                Input.Release(at + new Vector3(0, arg == "up" ? 40 : -40, 0));
                break;
            case "touch":
                GameObject hero = Logic.GetInstance().hero.gameObject;
                // Picks the object with this name and a Collider2D that is nearest to the hero in
                // x. With Box objects at x 6 and 18 and the hero at 2, it picks the one at 6.
                GameObject target = Engine.ActiveObjects.Where(g => g.name == arg && g.GetComponent<Collider2D>() != null)
                    .OrderBy(g => Math.Abs(g.transform.position.x - hero.transform.position.x)).FirstOrDefault();
                if (target == null) Console.WriteLine("nothing active named " + arg);
                else Engine.Touch(hero, target, target.tag == "Ground");
                break;
            case "option":
                Option(arg, words.Length > 2 ? words[2] : null);
                break;
            case "pause":
                // pause sends focus loss before pause, and resume sends the two messages in the
                // reverse order.
                Engine.Broadcast("OnApplicationFocus", false);
                Engine.Broadcast("OnApplicationPause", true);
                break;
            case "resume":
                Engine.Broadcast("OnApplicationPause", false);
                Engine.Broadcast("OnApplicationFocus", true);
                break;
            default:
                // The help text returns early, so no frame is stepped.
                Console.WriteLine("commands: wait SECONDS, click BUTTON, swipe up|down, touch NAME, option NAME [VALUE], pause, resume, quit");
                return true;
        }
        // Reached by click, swipe, touch, option, pause and resume.
        Engine.Frame(frame);
        return true;
    }

    static GameObject Find(string name)
    {
        // Unlike Print's button list, this requires the Button to be enabled.
        return Engine.ActiveObjects.FirstOrDefault(g => g.name == name && g.GetComponent<Button>() is Button b && b.enabled);
    }

    /// <summary>The debug panel: sets or shows an SROptions property, or calls its method.</summary>
    static void Option(string name, string value)
    {
        PropertyInfo property = typeof(SROptions).GetProperty(name);
        if (property == null)
        {
            // A name that is not a property is treated as a method name. A name that is neither
            // makes GetMethod return null, the call throws, and Main prints the error.
            typeof(SROptions).GetMethod(name).Invoke(SROptions.Current, null);
            return;
        }
        if (value != null)
            property.SetValue(SROptions.Current, Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture));
        Console.WriteLine(name + " = " + Convert.ToString(property.GetValue(SROptions.Current), CultureInfo.InvariantCulture));
    }

    /// <summary>The screen: active texts by their object's name, tinted or iconed images, the active
    /// buttons, the animations, the objects in view that the hero can touch, and the hero.</summary>
    public static void Print()
    {
        // One snapshot is taken so every part of the printout uses the same set of objects.
        var objects = Engine.ActiveObjects.ToList();
        Console.WriteLine("-- screen at " + Time.time.ToString("F2", CultureInfo.InvariantCulture) + "s --");
        foreach (GameObject go in objects)
        {
            Text text = go.GetComponent<Text>();
            if (text != null && text.enabled) Console.WriteLine("  " + go.name + ": " + text.text);
            Image image = go.GetComponent<Image>();
            // An image is listed only when it has a sprite or a tint other than white.
            if (image != null && (image.sprite != null || !image.color.Equals(Color.white)))
                Console.WriteLine("  " + go.name + " image: " + (image.sprite != null ? image.sprite.name : "") + (image.color.Equals(Color.white) ? "" : " tint " + image.color));
        }
        Console.WriteLine("buttons: " + string.Join(" ", objects.Where(g => g.GetComponent<Button>() != null).Select(g => g.name)));
        Console.WriteLine("animations: " + string.Join(" ", objects.Select(g => g.GetComponent<Animator>()).Where(a => a != null && a.GetCurrentAnimatorStateInfo(0).name != null)
            .Select(a => a.gameObject.name + "=" + a.GetCurrentAnimatorStateInfo(0).name)));
        // Lists enabled colliders that overlap the camera view, leaving out the hero and the
        // ground, with x to one decimal place.
        Console.WriteLine("in view: " + string.Join(" ", objects.Where(g => g.GetComponent<Collider2D>() is Collider2D c && c.enabled && g.tag != "Player" && g.tag != "Ground" && CameraUtils.IsVisible2D(c))
            .Select(g => g.name + "@" + g.transform.position.x.ToString("F1", CultureInfo.InvariantCulture))));
        Hero hero = Logic.GetInstance().hero;
        Console.WriteLine("hero: " + hero.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).name + " x=" + hero.transform.position.x.ToString("F2", CultureInfo.InvariantCulture));
    }
}

/*
 * Drives the game from standard input. Main builds the menu, then passes each line to Run until
 * end of input or quit. Run splits the line on spaces and sends the command to Engine, to a button
 * or to Show, which prints the active object tree. Buttons live in a name-keyed table that a scene
 * change clears and the scene builders refill through AddButton; Press calls a handler only while
 * its object is active. Numbers are parsed and printed in the invariant culture.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: what Unity's player and the scene files do. It builds the scenes from the game's
/// classes, runs the frames and hands over the user's input, one command a line.
/// </summary>
public static class Program
{
    /// <summary>
    /// The buttons of the scene by name: a button works while its object is active.
    /// </summary>
    static readonly Dictionary<string, KeyValuePair<GameObject, System.Action>> buttons = new Dictionary<string, KeyValuePair<GameObject, System.Action>>();

    public static void Main()
    {
        Run("scene menu");
        string line;
        // Trim lets " quit " end the loop too, and end of input (ReadLine returning null) ends it
        // as well.
        while ((line = System.Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                Run(line);
            }
            catch (System.Exception e) when (e is System.FormatException || e is System.IndexOutOfRangeException || e is System.ArgumentException)
            {
                // Reached on a missing word (IndexOutOfRange), a bad number (Format), or an
                // unknown command, scene or key (Argument); the loop then reads the next line.
                System.Console.WriteLine("usage: scene menu|battle, down X Y, up X Y, key C|U|D, wait SECONDS, press NAME, show, quit");
            }
        }
    }

    public static void Run(string line)
    {
        // RemoveEmptyEntries collapses runs of spaces, so "down  10 20" still has three words.
        string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        // A blank line does nothing.
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "scene":
                // The scene is chosen before anything is cleared, so an unknown name throws and
                // leaves the current scene's buttons in place.
                System.Action build = words[1] == "menu" ? Menu.Build : words[1] == "battle" ? Battle.Build : throw new System.ArgumentException(words[1]);
                // The old scene's buttons are dropped before the builder registers the new ones.
                buttons.Clear();
                Engine.LoadScene(build);
                Engine.Step();
                break;
            case "down":
                Engine.Press(new Vector3(Number(words[1]), Number(words[2]), 0));
                break;
            case "up":
                Engine.Release(new Vector3(Number(words[1]), Number(words[2]), 0));
                break;
            case "key":
                // Case-insensitive, so "key c" and "key C" both parse.
                Engine.Hold(System.Enum.Parse<KeyCode>(words[1], true));
                break;
            case "wait":
                float seconds = Number(words[1]);
                // Steps until the summed deltaTime reaches the wait. With a deltaTime of 0.02,
                // wait 0.05 runs three steps (t = 0, 0.02, 0.04), and wait 0 runs none.
                for (float t = 0; t < seconds; t += Time.deltaTime) Engine.Step();
                break;
            case "press":
                Press(words[1]);
                break;
            case "show":
                foreach (GameObject root in Engine.Objects.Where(o => o.transform.parent == null).ToList()) Show(root.transform, "");
                break;
            default:
                throw new System.ArgumentException(words[0]);
        }
    }

    static void Press(string name)
    {
        // An unknown name and a button under an inactive parent, such as a hidden panel's, get the
        // same message.
        if (buttons.TryGetValue(name, out KeyValuePair<GameObject, System.Action> button) && button.Key.activeInHierarchy)
        {
            button.Value();
            Engine.Step();
        }
        else System.Console.WriteLine("no button " + name + " on the screen");
    }

    /// <summary>
    /// Makes an object at a position under a parent (none for a root).
    /// </summary>
    public static GameObject Make(string name, Transform parent, float x, float y, string tag = "Untagged")
    {
        var gameObject = new GameObject(name) { tag = tag };
        // The parent is set before the position, and position is the world position, so callers
        // pass absolute coordinates.
        gameObject.transform.SetParent(parent);
        gameObject.transform.position = new Vector3(x, y, 0);
        return gameObject;
    }

    public static Collider2D AddCollider(GameObject gameObject, float radius, bool isTrigger)
    {
        Collider2D collider = gameObject.AddComponent<Collider2D>();
        collider.radius = radius;
        collider.isTrigger = isTrigger;
        return collider;
    }

    public static Image AddImage(GameObject gameObject, string sprite)
    {
        Image image = gameObject.AddComponent<Image>();
        image.sprite = new Sprite(sprite);
        return image;
    }

    public static Text AddText(GameObject gameObject, string text)
    {
        Text label = gameObject.AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// A button: a child object with a label, which `press NAME` clicks.
    /// </summary>
    public static GameObject AddButton(string name, Transform parent, float x, float y, System.Action onClick)
    {
        GameObject button = Make(name, parent, x, y);
        // The label text is the button's name.
        AddText(button, name);
        AddButton(button, onClick);
        return button;
    }

    public static void AddButton(GameObject button, System.Action onClick)
    {
        // A later button with the same name replaces the earlier one.
        buttons[button.name] = new KeyValuePair<GameObject, System.Action>(button, onClick);
    }

    static float Number(string word)
    {
        // The invariant culture always reads the decimal point as '.', so "0.5" parses the same on
        // any machine.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static void Show(Transform transform, string indent)
    {
        GameObject gameObject = transform.gameObject;
        // activeSelf is checked before recursing, so an inactive object hides its whole subtree,
        // e.g. Battle's Prefabs.
        if (!gameObject.activeSelf) return;

        var line = new StringBuilder(indent + gameObject.name + " " + transform.position);
        var spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        // The 0.## format drops trailing zeros: alpha 0.3 prints 0.3 and alpha 1 prints 1.
        if (spriteRenderer != null) line.Append(Format(" sprite={0} alpha={1:0.##}", spriteRenderer.sprite?.name, spriteRenderer.color.a));
        var image = gameObject.GetComponent<Image>();
        if (image != null) line.Append(Format(" sprite={0} alpha={1:0.##} fill={2:0.##}", image.sprite?.name, image.color.a, image.fillAmount));
        var text = gameObject.GetComponent<Text>();
        if (text != null) line.Append(" text=\"" + text.text + "\"");
        var slider = gameObject.GetComponent<Slider>();
        if (slider != null) line.Append(Format(" slider={0:0.#}/{1:0.#}", slider.value, slider.maxValue));
        System.Console.WriteLine(line);

        for (int i = 0; i < transform.childCount; i++) Show(transform.GetChild(i), indent + "  ");
    }

    static string Format(string format, params object[] values)
    {
        return string.Format(CultureInfo.InvariantCulture, format, values);
    }
}

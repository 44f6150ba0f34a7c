using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The engine and the game keep their state in statics, as Unity does, so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the program through the start's own commands and scenes.
/// </summary>
static class Play
{
    /// <summary>
    /// A first launch on a new save, then the commands.
    /// </summary>
    public static void Fresh(params string[] commands)
    {
        PlayerPrefs.DeleteAll();
        Restart(commands);
    }

    /// <summary>
    /// Quits and launches again on the same save: the kept GameInfo goes, and the menu opens.
    /// </summary>
    public static void Restart(params string[] commands)
    {
        if (GameInfo.Instance != null)
        {
            Object.Destroy(GameInfo.Instance.gameObject);
            Engine.Step();
        }
        Program.Run("scene menu");
        Run(commands);
    }

    /// <summary>
    /// Opens the battle as `scene battle` does, with the bot held back unless asked for.
    /// </summary>
    public static void Battle(bool bot = false)
    {
        Engine.LoadScene(global::Battle.Build);
        Find("AIBot").SetActive(bot);
        Engine.Step();
    }

    public static GameObject Hand(int id)
    {
        return Object.FindObjectOfType<CardInitiallizer>().cards[id];
    }

    /// <summary>
    /// Plays a hand card for a side, as Drag1 and the bot do; a monster card's monster is returned.
    /// </summary>
    public static Monster Summon(int id, Card.Owner owner, float x, float y)
    {
        Hand(id).GetComponent<IPlayable>().Summon(owner, new Vector3(x, y, 0));
        Transform board = GameManager.Instanse.board.transform;
        return board.GetChild(board.childCount - 1).GetComponent<Monster>();
    }

    public static Monster[] Monsters(Card.Owner owner)
    {
        return Engine.Objects.Select(gameObject => gameObject.GetComponent<Monster>())
            .Where(monster => monster != null && monster.gameObject.activeInHierarchy && monster.owner == owner).ToArray();
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands) Program.Run(command);
    }

    /// <summary>
    /// What the commands print.
    /// </summary>
    public static string Output(params string[] commands)
    {
        TextWriter console = System.Console.Out;
        var output = new StringWriter();
        System.Console.SetOut(output);
        try
        {
            Run(commands);
        }
        finally
        {
            System.Console.SetOut(console);
        }
        return output.ToString();
    }

    public static GameObject Find(string name)
    {
        return Engine.Objects.First(gameObject => gameObject.name == name);
    }

    public static T Get<T>(string name)
    {
        return Find(name).GetComponent<T>();
    }

    public static string Text(string name)
    {
        return Find(name).GetComponent<Text>().text;
    }

    public static string Sprite(GameObject gameObject)
    {
        return gameObject.GetComponent<Image>().sprite.name;
    }

    public static int Pref(string key)
    {
        return PlayerPrefs.GetInt(GameInfo.path + key, -9);
    }
}

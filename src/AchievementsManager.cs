using UnityEngine;

/// <summary>
/// Achievement progress, kept in PlayerPrefs under GameInfo.path + "achievement" + the ID.
/// </summary>
public static class AchievementsManager
{
    /// <summary>
    /// The player's level, which the bot adds to its own.
    /// </summary>
    public static int CurrentLvl;

    public static void AddProgress(string id, int steps)
    {
        string key = GameInfo.path + "achievement" + id;
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + steps);
        Debug.Log(string.Format("Achievement {0} progress: {1}", id, PlayerPrefs.GetInt(key, 0)));
    }
}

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
        int progress = PlayerPrefs.GetInt(key, 0) + steps;
        PlayerPrefs.SetInt(key, progress);
        Debug.Log(string.Format("Achievement {0} progress: {1}", id, progress));
    }
}

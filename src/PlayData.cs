using UnityEngine;

/// <summary>
/// The player's progress: level is the highest unlocked level, kept through PlayerPrefs. With
/// nothing saved, only the first level is open.
/// </summary>
public static class PlayData
{
    private const string LEVEL_KEY = "level";

    public static int level = 1;

    public static void Init()
    {
        level = PlayerPrefs.GetInt(LEVEL_KEY, 1);
    }

    public static void UpdateLevel(int level)
    {
        PlayData.level = level;
        PlayerPrefs.SetInt(LEVEL_KEY, level);
        PlayerPrefs.Save();
    }
}

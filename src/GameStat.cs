/*
 * Holds per-level medal thresholds, built lazily into three parallel lists, and reads and saves
 * best times in PlayerPrefs. Gold is the listed time, and silver and bronze add one and two
 * increments to it. The medal and threshold methods call Init before first use, while best-time
 * access needs no table.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameStat
{
    static bool inited = false;

    static List<float> GoldTimes = new List<float>();
    static List<float> SilverTimes = new List<float>();
    static List<float> BronzeTimes = new List<float>();

    static void Init()
    {
        inited = true;

        GoldTimes.Clear();
        SilverTimes.Clear();
        BronzeTimes.Clear();

        // Entries go in level order, so a list index equals the level minus one.
        AddTime(10.0f, 0.5f);           //1
        AddTime(10.3f, 0.5f);
        AddTime(13.7f, 0.5f);
        AddTime(10.4f, 0.5f);
        AddTime(11.35f, 0.5f);

        AddTime(9.2f, 0.5f);            //6
        AddTime(12.7f, 0.5f);
        AddTime(14f, 0.5f);
        AddTime(15.5f, 0.5f);
        AddTime(18f, 0.5f);

        AddTime(14.1f, 0.5f);            //11
        AddTime(19f, 0.5f);
        AddTime(12.8f, 0.5f);
        AddTime(12.9f, 0.5f);
        AddTime(12.5f, 0.5f);

        AddTime(18.2f, 0.5f);            //16
        AddTime(22f, 0.5f);
        AddTime(23f, 0.5f);
        AddTime(18.4f, 0.5f);
        AddTime(25f, 0.5f);

        AddTime(22.5f, 0.5f);            //21
        AddTime(26.5f, 0.5f);
        AddTime(16.1f, 0.5f);
        AddTime(22.5f, 0.5f);
        AddTime(24.3f, 0.5f);

        AddTime(20.1f, 0.5f);            //26
        AddTime(21.4f, 0.5f);
        AddTime(20.0f, 0.5f);
        AddTime(19.2f, 0.5f);
        AddTime(28.3f, 0.5f);

        AddTime(35.5f, 0.5f);            //31
        AddTime(41.5f, 0.5f);
        AddTime(23.5f, 0.5f);
        AddTime(21.8f, 0.5f);
        AddTime(23.2f, 0.5f);

        AddTime(13.2f, 0.3f);            //36
        AddTime(13.6f, 0.2f);
        AddTime(19.6f, 0.5f);
        AddTime(18.5f, 0.3f);
        AddTime(33f, 0.5f);

    }

    /// <summary>
    /// Example: AddTime(10.0, 0.5) gives gold 10.0, silver 10.5 and bronze 11.0.
    /// </summary>
    static void AddTime(float time, float timeIncre)
    {
        GoldTimes.Add(time);
        SilverTimes.Add(time + timeIncre);
        BronzeTimes.Add(time + timeIncre + timeIncre);
    }

    /// <summary>
    /// Returns 3 for gold, 2 for silver, 1 for bronze and 0 for none; the time must be at or under
    /// a threshold, and levels beyond the table get 0.
    /// </summary>
    public static int GetMedalID(int level, float time)
    {
        if (!inited) Init();

        // Level 1 maps to index 0, so the level must be 1 or more.
        int id = level - 1;

        if (id >= GoldTimes.Count) return 0;

        if (time <= GoldTimes[id]) return 3;
        if (time <= SilverTimes[id]) return 2;
        if (time <= BronzeTimes[id]) return 1;

        return 0;
    }

    public static float GetBestTime(int Level)
    {
        // Unsaved levels read as 999999, which any real time beats in SaveTime's minimum.
        return PlayerPrefs.GetFloat("SaveTime_" + Level, 999999);
    }

    public static float GetGoldTime(int Level)
    {
        if (!inited) Init();

        if (Level <= GoldTimes.Count)
            return GoldTimes[Level - 1];
        return 999.999f;
    }

    public static float GetSilverTime(int Level)
    {
        if (!inited) Init();

        if (Level <= SilverTimes.Count)
            return SilverTimes[Level - 1];
        return 999.999f;
    }

    public static float GetBronzeTime(int Level)
    {
        if (!inited) Init();

        if (Level <= BronzeTimes.Count)
            return BronzeTimes[Level - 1];

        return 999.999f;
    }

    public static void SaveTime(int Level, float Time)
    {
        // Keeps the smaller of the new and the stored time, so a slower run never overwrites a
        // best.
        PlayerPrefs.SetFloat("SaveTime_" + Level, Mathf.Min(Time, GetBestTime(Level)));
    }
}

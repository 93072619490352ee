/*
 * Keeps settings and progress in PlayerPrefs: the sound flag under one key, and for each game mode
 * the highest open pass under its own key.
 */
using UnityEngine;

public static class GameData
{
    public static string GetSoundKey()
    {
        return "sound";
    }


    /// <summary>
    /// 获取音效设置项 1为开 2 为关
    /// </summary>
    /// <returns></returns>
    public static int GetSoundState()
    {
        return PlayerPrefs.GetInt(GetSoundKey(), 1);
    }

    public static void SetSoundState(int type)
    {
        PlayerPrefs.SetInt(GetSoundKey(), type);
    }

    private static string GetDataKey(GameMode mode)
    {
        if (mode == GameMode.GameMode_001)
        {
            return "CompletePoints";
        }
        else
        {
            return "CompletePoints002";
        }
    }

    public static int GetSavePassId(GameMode mode)
    {
        // The default of 1 means pass 1 is open before anything is saved.
        return PlayerPrefs.GetInt(GetDataKey(mode), 1);
    }

    /// <summary>
    /// Only raises the saved pass, never past the mode's total, and returns whether it saved.
    /// Example: with 5 saved, finishing pass 5 saves 6, while finishing pass 3 saves nothing.
    /// </summary>
    public static bool CompletePoints(GameMode mode,int curPlayPassId)
    {
        int id = GetSavePassId(mode);
        if (id < curPlayPassId && curPlayPassId <= GlobaleData.GetTotalPassSize(mode))
        {
            PlayerPrefs.SetInt(GetDataKey(mode), curPlayPassId);
            return true;
        }

        return false;
    }

    public static void OpenAll()
    {
    }
}

/*
 * Keeps two stores. The first is an in-memory table of arbitrary values by name. The second is a
 * set of PlayerPrefs wrappers whose keys all get the "HIT_BALL_" prefix. The static constructor
 * runs on first use and copies the saved shake and sound options, defaulting to true, into the
 * in-memory table.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameData1
{
    public const string OPT_SOUND = "opt_sound";
    public const string OPT_SHAKE = "opt_shake";
    public const string OPT_LANGUAGE = "opt_language";
    private static Dictionary<string, object> datas = new Dictionary<string, object>();

    private const string DATA_NAME_PREF = "HIT_BALL_";
    static GameData1()
    {
        SetData(OPT_SHAKE, GetBool(OPT_SHAKE, true));
        SetData(OPT_SOUND, GetBool(OPT_SOUND, true));
    }


    public static T GetData<T>(string name)
    {
        object ret = null;

        datas.TryGetValue(name, out ret);
        // An unknown name leaves ret null; casting null to a value type such as bool throws.
        return (T)ret;
    }


    public static void SetData<T>(string name, T value)
    {
        // Empty names and null values are ignored, leaving any earlier entry in place.
        if (string.IsNullOrEmpty(name) || value == null)
        {
            return;
        }

        datas[name] = value;
    }

    public static void Delete(string name)
    {
        PlayerPrefs.DeleteKey(DATA_NAME_PREF + name);
    }

    public static void DeleteAll()
    {
    }


    public static int GetInt(string name, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(DATA_NAME_PREF + name, defaultValue);
    }

    public static void SetInt(string name, int value)
    {
        PlayerPrefs.SetInt(DATA_NAME_PREF + name, value);
    }

    public static bool GetBool(string name, bool defaultValue = false)
    {
        // Bools are stored as 1 or 0; any other stored int reads as false.
        return PlayerPrefs.GetInt(DATA_NAME_PREF + name, defaultValue ? 1 : 0) == 1;
    }

    public static void SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(DATA_NAME_PREF + name, value ? 1 : 0);
    }

    public static float GetFloat(string name, float defaultValue = 0)
    {
        return PlayerPrefs.GetFloat(DATA_NAME_PREF + name, defaultValue);
    }

    public static void SetFloat(string name, float value)
    {
        PlayerPrefs.SetFloat(DATA_NAME_PREF + name, value);
    }

    public static string GetString(string name, string defaultValue = "")
    {
        return PlayerPrefs.GetString(DATA_NAME_PREF + name, defaultValue);
    }

    public static void SetString(string name, string value)
    {
        PlayerPrefs.SetString(DATA_NAME_PREF + name, value);
    }

}

/*
 * Holds the axe game's data layer: serializable row types for the config tables, GameData as a
 * prefixed wrapper over PlayerPrefs plus an in-memory dictionary, and GameTables, which lazily
 * loads all tables from a JSON resource named axe. Stage lookups treat ids as 1-based positions in
 * stages, every fifth id is a boss stage, and stage numbers past the end of the table map to a
 * random id of the same kind. Reward rows are found by id, and a missing row yields 0 or null, so
 * callers can treat it as no reward.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace AxeHit
{
    /// <summary>
    /// Row of the boss-stage reward table; rows are matched by id.
    /// </summary>
    [System.Serializable]
    public class DOBossStageHB
    {
        public int id;
        public int coin;
        public float rmb;
        public int coin_ad;
        public float rmb_ad;
    }

    [System.Serializable]
    public class DOSign
    {
        public int day;
        public int coin;
        public int coin_ad;
    }

    /// <summary>
    /// GetAxeCountOfStage and GetStage index stages by position while getStageIds reads id, so the
    /// row at index N must carry id N+1 for these lookups to agree.
    /// </summary>
    [System.Serializable]
    public class DOStage
    {
        public int id;
        public int axe_count;
    }

    [System.Serializable]
    public class DOStageHB
    {
        public int id;
        public float cash;
    }

    /// <summary>
    /// Two separate stores: an in-memory dictionary that is lost when the app exits, and
    /// PlayerPrefs under keys prefixed AXE_HIT_; Delete and the typed accessors touch only the
    /// second.
    /// </summary>
    public class GameData
    {
        static Dictionary<string, object> datas = new Dictionary<string, object>();
        const string DATA_NAME_PREF = "AXE_HIT_";

        public static T GetData<T>(string name)
        {
            object val = null;
            datas.TryGetValue(name, out val);
            // A missing key leaves val null; casting null to T gives null for reference types but
            // throws for value types such as int.
            return (T)val;
        }

        public static void SetData<T>(string name, T value)
        {
            // Null or empty names and null values are ignored, so a stored entry cannot be set
            // back to null.
            if (string.IsNullOrEmpty(name) || value == null)
                return;
            datas[name] = value;
        }

        public static void Delete(string name)
        {
            PlayerPrefs.DeleteKey(DATA_NAME_PREF + name);
        }

        public static void DeleteAll()
        {
            // Clears every PlayerPrefs key, not only the AXE_HIT_ ones, and writes the result to
            // disk right away.
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
        }

        public static int GetInt (string name, int defaultValue = 0)
        {
            return PlayerPrefs.GetInt (DATA_NAME_PREF + name, defaultValue);
        }

        public static void SetInt (string name, int value) 
        {
            PlayerPrefs.SetInt (DATA_NAME_PREF + name, value);
        }

        public static bool GetBool (string name, bool defaultValue = false)
        {
            // Stored as 1 or 0; any other integer under the key reads as false.
            return PlayerPrefs.GetInt (DATA_NAME_PREF + name, defaultValue ? 1 : 0) == 1;
        }

        public static void SetBool (string name, bool value) 
        {
            PlayerPrefs.SetInt (DATA_NAME_PREF + name, value ? 1 : 0);
        }

        public static float GetFloat (string name, float defaultValue = 0)
        {
            return PlayerPrefs.GetFloat (DATA_NAME_PREF + name, defaultValue);
        }

        public static void SetFloat (string name, float value) 
        {
            PlayerPrefs.SetFloat (DATA_NAME_PREF + name, value);
        }

        public static string GetString (string name, string defaultValue = "") 
        {
            return PlayerPrefs.GetString (DATA_NAME_PREF + name, defaultValue);
        }

        public static void SetString (string name, string value) 
        {
            PlayerPrefs.SetString (DATA_NAME_PREF + name, value);
        }
    }

    [System.Serializable]
    public class GameTables
    {
        public DOStage[] stages;
        public DOSign[] signs;
        public DOStageHB[] stageHBs;
        public DOBossStageHB[] bossStageHBs;

        static GameTables _inst;
        public static GameTables inst
        {
            get
            {
                if(_inst == null)
                {
                    // Loaded on first access from the axe TextAsset in Resources and cached for
                    // the rest of the app's life; field names in the JSON must match the row
                    // classes.
                    _inst = JsonUtility.FromJson<GameTables>(Resources.Load<TextAsset>("axe").text);
                }
                return _inst;
            }
        }

        /// <summary>
        /// Coins per hundredth of cash: 2500 coins give 2 from CoinToCashFens and 0.02 from
        /// CoinToCash, with the remainder dropped.
        /// </summary>
        public const int RATE_CASH = 1000;

        public int stageTotal
        {
            get
            {
                return stages.Length;
            }
        }

        public int GetAxeCountOfStage(int stageId)
        {
            // Ids are 1-based: id 1 reads stages[0], while 0, negative ids and ids past the end
            // give 0 axes.
            int n = stageId - 1;
            if (n >= 0 && n < stages.Length)
            {
                return stages[n].axe_count;
            }
            return 0;
        }

        public DOStage GetStage(int stageId)
        {
            int n = stageId - 1;
            if (n >= 0 && n < stages.Length)
            {
                return stages[n];
            }
            return null;
        }

        public bool IsBossStage(int stageId)
        {
            // Every fifth id (5, 10, 15 and so on) is a boss stage, whatever the table holds.
            return stageId % 5 == 0;
        }

        List<int> getStageIds(bool isBossStage)
        {
            List<int> ids = new List<int>();
            foreach(var stage in stages)
            {
                if (IsBossStage(stage.id) == isBossStage)
                {
                    ids.Add(stage.id);
                }
            }
            return ids;
        }

        public int GetStageId(int stageNo)
        {
            // Numbers within the table map to themselves; past the end a random id of the same
            // kind is drawn, so with 20 rows, 21 draws a non-boss id and 25 a boss id.
            if(stageNo > stages.Length)
            {
                var ids = getStageIds(IsBossStage(stageNo));
                return ids[Random.Range(0, ids.Count)];
            }
            else
            {
                return stageNo;
            }
        }

        public static int CashFens(float cash)
        {
            // Floors to whole hundredths by way of decimal; 1.239 gives 123.
            return (int)System.Math.Floor((decimal)cash * 100m);
        }

        public static int CoinToCashFens(int coin)
        {
            return coin / RATE_CASH;
        }

        public static float CoinToCash(int coin)
        {
            return CoinToCashFens(coin) / 100f;
        }

        public int signHongbaoTotal
        {
            get
            {
                return signs.Length;
            }
        }

        public DOSign GetSignHongbao(int day)
        {
            // Array.Find returns the first row with that day, or null when none matches.
            return System.Array.Find(signs, a => a.day == day);
        }

        public int GetSignHongbaoCoin(int day)
        {
            var hb = this.GetSignHongbao(day);
            if (hb != null)
            {
                return hb.coin;
            }
            return 0;
        }

        public int stageHongbaoTotal
        {
            get
            {
                return stageHBs.Length;
            }
        }

        public DOStageHB GetStageHongbao(int id)
        {
            return System.Array.Find(stageHBs, a => a.id == id);
        }

        public float GetStageHongbaoCash(int id)
        {
            var hb = this.GetStageHongbao(id);
            if (hb != null)
            {
                return hb.cash;
            }
            return 0f;
        }

        public int GetStageHongbaoCashFens(int id)
        {
            return CashFens(this.GetStageHongbaoCash(id));
        }

        public int bossStageHongbaoTotal
        {
            get
            {
                return bossStageHBs.Length;
            }
        }

        public DOBossStageHB GetBossStageHongbao(int id)
        {
            return System.Array.Find(bossStageHBs, a => a.id == id);
        }

        public int GetBossStageHongbaoCoin(int id)
        {
            var hb = this.GetBossStageHongbao(id);
            if (hb != null)
            {
                return hb.coin;
            }
            return 0;
        }
    }
}

/*
 * Holds the scene-wide MasterServer and the Config that GameLogin reads to choose between a game
 * server and offline play. Awake registers the instance and creates an empty Config, so
 * enableGameServer starts false.
 */
using Gravity;
using Gravity.ColorRoad;
using LitJson;
using UnityEngine;

public class MasterServer : MonoBehaviour
{
    public string cdnUrl;

    internal Config currentConfig;

    private static MasterServer instance;

    public class Config
    {
        public bool enableGameServer;
        public string gameServer;
        public int gameServerPort;

        public bool enablePatchServer;
        public int[] patchVersions;
    }

    public static MasterServer Instance
    {
        // Falls back to a scene search when Awake has not run or OnDisable cleared the reference,
        // and logs when no instance exists.
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType(typeof (MasterServer)) as MasterServer;
                if (!instance)
                    Debug.Log("Can not find MasterServer instance");
            }
            return instance;
        }
    }

    private void Awake()
    {
        instance = this;

        currentConfig = new Config();
    }

    private void OnDisable()
    {
        instance = null;
    }
}

/*
 * Scene singleton that indexes the inspector's prefab array by GameObject name into prefabDic when
 * Start runs. Instance falls back to FindObjectOfType and logs when none exists. OnDisable clears
 * the static reference, so the next access searches again.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PrefabManager : MonoBehaviour
{
    public GameObject[] prefabs;

    internal Dictionary<string, GameObject> prefabDic;

    static PrefabManager instance;
    public static PrefabManager Instance
    {
        get
        {
            if (!instance)
            {

                instance = FindObjectOfType(typeof(PrefabManager)) as PrefabManager;
                if (!instance)
                {

                    Debug.Log("Can not find PrefabManager instance");
                }
            }

            return instance;
        }
    }
    void Awake()
    {

        instance = this;
    }

    // Use this for initialization
    void Start()
    {

        // prefabDic is null until Start runs, so lookups made earlier fail.
        prefabDic = new Dictionary<string, GameObject>();
        foreach (GameObject go in prefabs)
        {
            // Dictionary.Add throws on a repeated name, so every entry in prefabs needs a unique
            // name.
            prefabDic.Add(go.name, go);

            
        }
    }

    void OnDisable()
    {
        instance = null;
    }
}

/*
 * Holds the level's stages in order and is found through a lazily cached static instance. At Start
 * it stores the position difference between each consecutive pair of stages, enables every
 * StageController and hides all stages but the first. PathFixed later shows and places the next
 * stage using those offsets. ResetCurrentStages rewinds every stage and hides all but the first
 * again. currentPlatform, platformPos and aimTransform are written by the trigger scripts.
 */
using UnityEngine;
using Gravity.DataBinding;

/// <summary>
/// this class manages every StageController.
/// </summary>
public class StageManager :MonoBehaviour
{
    public bool GetToAimPos;
    public Transform[] stages;
    public Vector3[] offset;
    public Transform currentPlatform;

    public Transform platformPos;
    public Transform aimTransform;


    /// <summary>
    /// The instance of StageContaller Script.
    /// </summary>
    private static StageManager instance;
    public static StageManager Instance
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType(typeof(StageManager)) as StageManager;
                if (!instance)
                {
                    Debug.Log("Can not find StageManager instance.");
                }
            }
            return instance;
        }
    }


    private void Awake()
    {
        instance = this;

    }
    private void OnDisable()
    {
        instance = null;
    }

    // Use this for initialization
    void Start ()
    {
        // offset[i] is stages[i+1].position minus stages[i].position, so stages at z=0, 20 and 45
        // give offsets (0,0,20) and (0,0,25). With a single stage, the serialized offset array is
        // kept as it is.
        if (stages.Length != 1)
        {
            offset = new Vector3[stages.Length - 1];
            for (int i = 0;i < stages.Length-1; i++)
            {
                offset[i] = stages[i + 1].position - stages[i].position;
            }
        }
       
        foreach (Transform item in stages)
        {
            item.GetComponent<StageController>().enabled = true;
        }
        for (int i = 0; i < stages.Length; i++)
        {
            if (i != 0)
            {
                stages[i].gameObject.SetActive(false);
            }
        }
        BindingManager.Instance.AddSource(this, "StageManager");

    }
    void OnDestroy()
    {
        BindingManager.Instance.RemoveSource(this);
    }

    /// <summary>
    /// 重置stageManager管理所有的stage
    /// </summary>
    public void ResetCurrentStages()
    {
        if (stages == null)
        {
            Debug.Log("stages is null! Please set the value.");
            return;
        }
        foreach (Transform item in stages)
        {
           item.GetComponent<StageController>().ResetStage();
        }
        for (int i = 0; i < stages.Length; i++)
        {
            if(i !=0)
            {
                stages[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Enables the StageController of every stage except the given one. It does not disable the
    /// given one.
    /// </summary>
    public void ResetStageController(Transform stage)
    {
        foreach (var item in stages)
        {
            if(stage!= item)
            {
                item.GetComponent<StageController>().enabled = true;
            }
        }
    }
}

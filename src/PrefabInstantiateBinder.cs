/*
 * Shows a prefab whose name comes from data binding. Start binds the data-context path to the
 * PrefabName property through Gravity.DataBinding. The setter only marks the component dirty when
 * the name changes. Update then loads that prefab from Resources, at basePath plus the name, under
 * content, and destroys the model it replaces. OnDestroy removes the binding with the data context
 * that was captured when it was created.
 */
using Gravity.DataBinding;
using LitJson;
using UnityEngine;

public class PrefabInstantiateBinder : MonoBehaviour
{
    public string path;

    public Transform content;

    private IBinding binding;

    private IDataContext dataContext;


    public string basePath = "BlackHoles/";

    string prefabName;
    public string PrefabName
    {
        get { return prefabName; }
        // Setting the same name again does nothing, so the model is not rebuilt for an unchanged
        // value.
        set
        {
            if (value == prefabName)
                return;
            prefabName = value;
            dirty = true;
        }
    }

    private bool dirty;

    GameObject currentModel;

    void Start()
    {
        CreateBinding();
    }

    // Update is called once per frame
    void Update()
    {
        // Loading waits for Update, so several name changes within one frame cause only one
        // instantiate.
        if (!dirty)
            return;
        LoadPrefab(prefabName);
        dirty = false;
    }

    void OnDestroy()
    {
        BindingUtility.RemoveBinding(binding, dataContext);
    }

    void CreateBinding()
    {
        binding = new Binding(path, this, "PrefabName");
        BindingUtility.AddBinding(binding, this.transform, out dataContext);

    }

    void LoadPrefab(string name)
    {
        //移除老模型
        if (currentModel != null)
        {
            UnityEngine.Object.Destroy(currentModel);
        }
        Debug.Log("Resources.Load6" + basePath + name);

        //新增
        GameObject temp = GameObject.Instantiate(Resources.Load<GameObject>(basePath + name));
        // The local transform is reset so the new model sits at the content origin, whatever the
        // prefab's stored transform.
        temp.transform.SetParent(content);
        temp.transform.localPosition = Vector3.zero;
        temp.transform.localRotation = Quaternion.identity;
        temp.transform.localScale = Vector3.one;
        // Every transform under this component's object, including the new model under content,
        // takes the layer of content.
        Transform[] trans = GetComponentsInChildren<Transform>();
        for (int i = 0; i < trans.Length; i++)
        {
            trans[i].gameObject.layer = content.gameObject.layer;
        }


        var playerItem = temp.GetComponent<PlayerItem>();
        if (playerItem != null)
        {
            // Prefabs carrying PlayerItem are set up with InitPlayerPrefab(false); other prefabs
            // are used as they are.
            playerItem.InitPlayerPrefab(false);
        
        }


     
        currentModel = temp;


       
    }



}

using System.Collections.Generic;
using UnityEngine;

public class Adduse : MonoBehaviour
{
    List<GameObject> use = new List<GameObject>();
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    private void OnTriggerEnter(Collider other)
    {
        // Records each distinct object entered, once.
        if (use.IndexOf(other.gameObject) == -1)
        {
            Debug.Log(other.name);
            use.Add(other.gameObject);
        }
    }
}

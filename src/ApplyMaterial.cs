/*
 * Alternates two materials across this object's children, starting at the second child, and can
 * also rotate each child by a doubling vector and stretch its x and z scale randomly.
 */
using UnityEngine;

public class ApplyMaterial : MonoBehaviour
{
    public Material[] Mats = null;
    public bool Isrot;
    public Vector3 r;
    bool f = false;
    public bool applymesh = false;
    public bool scale = false;
    void Start()
    {
    
        // Starting at 1 leaves the first child unchanged; f flips each pass, so child 1 gets
        // Mats[1], child 2 Mats[0], and so on.
        for (int i = 1; i < transform.childCount; i++)
        {
            f = !f;
            int a = f ? 1 : 0;
            transform.GetChild(i).GetComponent<MeshRenderer>().material = Mats[a];
            // r doubles every pass: (10,0,0) gives 20, 40, 80.
            r += r;
            if(Isrot)
                transform.GetChild(i).transform.localEulerAngles = new Vector3(r.x, r.y, r.z);
            float x = Random.Range(0.5f, 1.3f);
            float z = Random.Range(0.5f, 1.3f);
            if (scale)
            {
                Vector3 K = transform.GetChild(i).transform.localScale;
                transform.GetChild(i).transform.localScale=new Vector3(K.x * x, K.y, K.z * z);
            }
        }
    }     
	void Update () {
		
	}
}

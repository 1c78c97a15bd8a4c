/*
 * Forces this object's local rotation to zero every frame, matching its parent.
 */
using UnityEngine;

public class FixedBallTrail : MonoBehaviour
{
   
    void Update()
    {
        transform.localEulerAngles = new Vector3(0,0,0);
    }

    
}

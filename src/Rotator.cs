/*
 * Spins its object by rotateSpeed degrees per second around local axes.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    public Vector3 rotateSpeed;
    private void Update()
    {
        transform.localRotation *= Quaternion.Euler(rotateSpeed * Time.deltaTime);
    }
}

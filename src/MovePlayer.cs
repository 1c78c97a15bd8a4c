/*
 * Moves the player between the waypoints in LevelScript.Positions when LevelScript finds a tower
 * cleared. Move disables firing, runs two one-second LeanTween legs, then sets
 * LevelScript.ReachedNext so the next tower spawns, and counts the step in CurrentStep. canRotato
 * is true during the second leg, which lets LateUpdate turn the player toward the current
 * waypoint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MovePlayer : MonoBehaviour
{
    public int Index;
    public Transform[] Pos;
    public float damping = 6.0f;
    void Start()
    {
        Pos = FindObjectOfType<LevelScript>().Positions;
    }

    public IEnumerator Move(float delay)
    {
        GameManager.canRotato = false;
        GetComponent<PlayerController>().IsMoving = true;
        Debug.Log(Pos[Index].position);
        yield return new WaitForSeconds(delay);
        if (Index < FindObjectOfType<MovePlayer>().Pos.Length)
        {
            GameManager._gameManager.CanFire = false;
            if (GameManager._gameManager.CurrentStep > 0)
            {
                // Starting from Index 0, the first move visits Pos[0] then Pos[1]; later moves
                // step ahead first, so the second move visits Pos[2] and Pos[3].
                Index++;
            }
            LeanTween.move(gameObject, Pos[Index].position, 1);
            yield return new WaitForSeconds(1);
            GameManager.canRotato = true;
            Index++;
            LeanTween.move(gameObject, Pos[Index].position, 1);
            yield return new WaitForSeconds(1);
            FindObjectOfType<LevelScript>().ReachedNext = true;
            GetComponent<PlayerController>().IsMoving = false;
            GameManager._gameManager.CurrentStep++;
        }

    }

    void LateUpdate()
    {
        if (GetComponent<PlayerController>().IsMoving && GameManager.canRotato)
        {
            Quaternion rotation = Quaternion.LookRotation(Pos[Index].position - transform.position);
            // The Slerp factor is deltaTime times damping, about 0.1 per frame at 60 fps with the
            // default of 6.
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);
        }
    }
}

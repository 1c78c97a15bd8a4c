using System;
using UnityEngine;

/// <summary>
/// Glass target. A ball hit or a TNT flag replaces it with noOfPieces copies of piece at half its
/// own scale.
/// </summary>
public class GlassPieces : MonoBehaviour {
    public int noOfPieces = 10;                     //number of glass pieces user wants to generate when the game Object hit by ball

    public GameObject piece;                        //shattered game Object with plane at one side

    bool hit = false;                               //user defined to check whether game touched by ball

    public bool isExplosion;//tnt爆炸
    public bool isExplosioned;

    /*Prvate function to generate broken glass pieces at the desired position*/
    void OnCollisionEnter(Collision other)
    {
        if (other.collider.tag == "Ball" && !hit)
        {
            gameObject.tag = "Untagged";                //set latest tag as default so that no latest collison effects occur
            hit = true;                                 //set hit as true so that a game object when hit by ball can have only single reaction
            for (int i = 0; i < noOfPieces; i++)
            {
                //generates the game object with the same position as the object hit by ball and no rotation
                //and set them into correct size
                (Instantiate(piece, other.transform.position, Quaternion.identity) as GameObject).transform.localScale = new Vector3(transform.localScale.x / 2, transform.localScale.y / 2, transform.localScale.z / 2);
            }

            Destroy(gameObject);
        }
    }

    private void playExplosionEffects()
    {
        gameObject.tag = "Untagged";                //set latest tag as default so that no latest collison effects occur
        // Setting hit here keeps a ball hit arriving before Destroy takes effect from spawning a
        // second set.
        hit = true;                                 //set hit as true so that a game object when hit by ball can have only single reaction
        for (int i = 0; i < noOfPieces; i++)
        {
            //generates the game object with the same position as this object and no rotation
            //and set them into correct size
            (Instantiate(piece, transform.position, Quaternion.identity) as GameObject).transform.localScale = new Vector3(transform.localScale.x / 2, transform.localScale.y / 2, transform.localScale.z / 2);
        }

        Destroy(this.gameObject);
    }

    private void Update()
    {
        // TNT only sets the flag; shattering waits until this Update. isExplosioned keeps it to
        // once even if the flag is set again.
        if (isExplosion && !isExplosioned)
        {
            isExplosioned = true;
            isExplosion = false;
            playExplosionEffects();
        }
    }
}

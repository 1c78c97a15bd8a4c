/*
 * Explodes once, on the first collision with a collider tagged Ball. Every rigidbody within 10
 * units gets an explosion force of 800 with falloff radius 5. GlassPieces targets are flagged to
 * shatter on their next Update, and other bodies get a GlassPieceShrink so they shrink away. The
 * TNT object then destroys itself.
 */
using UnityEngine;

public class TNT : MonoBehaviour
{
    bool hit = false;

    void OnCollisionEnter(Collision other)
    {
        Debug.Log("4444" + other.collider.name);
        if (other.collider.tag == "Ball"&&!hit)
        {
            // Set before the loop so a second collision in the same frame can't trigger another
            // blast.
            hit = true;
            Vector3 explosionPos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
            Collider[] colliders = Physics.OverlapSphere(explosionPos, 10);
            foreach (Collider hit in colliders)
            {
                Debug.Log("222222222" + hit.name);
                Rigidbody rb = hit.GetComponent<Rigidbody>();

                if (rb)
                {
                    rb.AddExplosionForce(800, explosionPos, 5f);
                    GlassPieces glassPieces = hit.GetComponent<GlassPieces>();
                    if (glassPieces)
                    {
                        glassPieces.isExplosion = true;
                    }
                    else if (!hit.GetComponent<GlassPieceShrink>())
                    {
                        hit.gameObject.AddComponent<GlassPieceShrink>();
                    }
                }
            }
            Destroy(this.gameObject);
        }
    }
}

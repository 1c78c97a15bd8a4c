/*
 * Explodes once, on the first collision with anything, whatever its tag. Force and falloff radius
 * come from the inspector fields, but bodies are gathered within a fixed 10 units regardless of
 * explosionRadius. Each rigidbody found is pushed, then either flagged to shatter through
 * GlassPieces or given a GlassPieceShrink, and the object destroys itself.
 */
using UnityEngine;

public class TNTctrl : MonoBehaviour {
    public float explosionForce = 500;
    public float explosionRadius = 5;
    bool isHited = false;
    void OnCollisionEnter(Collision other) {
        if (!isHited)
        {
            isHited = true;
            Collider[] colliders = Physics.OverlapSphere(transform.position, 10);
            foreach (Collider hit in colliders)
            {
                Rigidbody rb = hit.GetComponent<Rigidbody>();
                if (rb)
                {
                    rb.AddExplosionForce(explosionForce, transform.position, explosionRadius);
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

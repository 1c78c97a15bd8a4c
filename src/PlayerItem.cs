using UnityEngine;

/// <summary>
/// An avatar's model. InitPlayerPrefab readies it for where it shows: as the ball of a level its body
/// rolls; as a model in a menu its body is held still.
/// </summary>
public class PlayerItem : MonoBehaviour
{
    public void InitPlayerPrefab(bool inLevel)
    {
        var body = GetComponent<Rigidbody>();
        if (body != null)
        {
            body.isKinematic = !inLevel;
        }
    }
}

using UnityEngine;

/// <summary>
/// Turns a finger swipe into one move of the ball: where the finger goes down and where it lifts
/// give the direction, the longer axis wins (screen up is forward). Swipes shorter than
/// minSwipeDistance pixels are taps and are ignored.
/// </summary>
public class SwipeManager : MonoBehaviour
{
    public float minSwipeDistance = 50f;
    private Vector2 startPos;
    private bool isSwiping;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            startPos = Input.mousePosition;
            isSwiping = true;
        }
        if (isSwiping && Input.GetMouseButtonUp(0))
        {
            isSwiping = false;
            Vector2 delta = (Vector2)Input.mousePosition - startPos;
            // The ball is spawned a moment after the scene starts; until then there is nothing to move.
            if (delta.magnitude < minSwipeDistance || BallMove.Instance == null)
            {
                return;
            }
            if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
            {
                if (delta.x > 0) BallMove.Instance.RightMove(); else BallMove.Instance.LeftMove();
            }
            else
            {
                if (delta.y > 0) BallMove.Instance.UpMove(); else BallMove.Instance.DownMove();
            }
        }
    }
}

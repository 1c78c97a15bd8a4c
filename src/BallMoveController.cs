/*
 * Runs the player ball each frame as a small state machine over BallState. It first clamps the
 * rigidbody's speed, then lets physics roll the ball in Normal, pulls it toward the stage aim
 * point in PathFixed and freezes it in Settlement. Collisions change state as well: touching a
 * FailedFloor-tagged object switches to Settlement, and glancing hits fire a wall effect and sound
 * through InGameController and GameAudioManager. In Normal, the rolling sound and trail effect
 * follow the ball's speed. Other code sets currentState directly and toggles gravity through
 * SetBallInStationary and SetBallActive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BallMoveController : MonoBehaviour
{
    public BallState currentState = BallState.Normal;
    private Vector3 vec1;
    private Vector3 vec2;

    public float maxSpeed = 40f;

    public float acceleration = 40f;
    /// <summary>
    /// Speed factor used only by the PathFixed homing. It grows by acceleration per second there
    /// and goes back to 10 in Settlement.
    /// </summary>
    private float speed = 10f;

    public float force;       //受力系数
    private Vector3 dir;      //受力方向
    public GameObject trialEffect;

    public Rigidbody ballRigidbody;

    private Vector3 acceleration3;

    /// <summary>
    /// True from an OnCollisionEnter (other than a FailedFloor hit) until the next OnCollisionExit.
    /// IsFreeFalling reads it after a 0.4 second wait.
    /// </summary>
    public bool isCollideSomething = false;

    void Start()
    {
        dir = Vector3.zero;
    }

    // Update is called once per frame
    void Update()
    {
        // The clamp runs before the state logic. For example, a velocity of magnitude 50 with
        // maxSpeed 40 is rescaled to 40 in the same direction.
        if (ballRigidbody.velocity.magnitude >= maxSpeed)
        {
            ballRigidbody.velocity = maxSpeed * ballRigidbody.velocity.normalized;
        }

        switch (currentState)
        {
            case BallState.Initial:
                {
                    ballRigidbody.useGravity = true;
                    ballRigidbody.WakeUp();
                }
                break;

            case BallState.Normal:
                {
                    BallNoramlState();
                }
                break;

            case BallState.PathFixed:
                {
                    GameAudioManager.Instance.StopSingleAudio("rolling");
                    GetToAimPosition();
                }
                break;

            case BallState.Settlement:
                {
                    speed = 10;
                    ballRigidbody.velocity = Vector3.zero;
                    ballRigidbody.Sleep();
                }
                break;

            case BallState.Falling:
                break;
            case BallState.FailedFalling:
                break;
            default:break;
        }
    }
    private void GetToAimPosition()
    {
        if (StageManager.Instance.aimTransform == null)
        {
            Debug.Log("you haven't set aim position.");
            return;
        }

        // Each frame moves the ball by dis * deltaTime * speed, a share of the remaining gap, so
        // it eases in while speed grows. At speed 10 and deltaTime 0.02 it covers 20% of the gap
        // that frame. Within 1 unit it turns gravity on and switches to Falling, which Update
        // leaves to physics.
        speed += Time.deltaTime * acceleration;

        Vector3 targetPos = StageManager.Instance.aimTransform.position;
        Vector3 dis = targetPos - transform.position;
        Vector3 moveToPos = transform.position + dis * Time.deltaTime * speed;

        ballRigidbody.MovePosition(moveToPos);

        if (Vector3.Distance(targetPos, transform.position) < 1f)
        {
            Debug.Log("distance low 1f.");
            ballRigidbody.useGravity = true;
            currentState =  BallState.Falling;
        }
    }

    private void BallNoramlState()
    {
        if (currentState != BallState.Normal) return;

        if (ballRigidbody.IsSleeping())
        {
            ballRigidbody.WakeUp();
        }

        // A squared speed of at most 0.8 (about 0.89 units/s) counts as at rest, so the sound
        // stops and the trail is cleared.
        float displayBalance = 0.8f;
        if (ballRigidbody.velocity.sqrMagnitude <= displayBalance)
        {
            GameAudioManager.Instance.StopSingleAudio("rolling");
            ClearTrialEffect();
            return;
        }
            
        PlayTrialEffect();

        // Above 30 units/s the trail stays but the sound stops. Between the two thresholds the
        // sound is started only when it is not already playing.
        if (ballRigidbody.velocity.magnitude > 30)
        {
            GameAudioManager.Instance.StopSingleAudio("rolling");
            return;
        }

        if (GameAudioManager.Instance.IsPlayingMusic("rolling"))
        {
            return;
        }

        GameAudioManager.Instance.PlaySingleAudio("rolling");
    }

    public void SetBallInStationary()
    {
        ballRigidbody.useGravity = false;
        ballRigidbody.Sleep();
    }

    public void SetBallActive()
    {
        ballRigidbody.useGravity = true;
        ballRigidbody.WakeUp();
    }

    private IEnumerator IsFreeFalling()
    {
        yield return new WaitForSeconds(0.4f);
        if (!isCollideSomething)
        {
            currentState = BallState.FailedFalling;
        }
    }

    private void NoUse()
    {
        if (!InGameController.Instance.cameraFollower.IsCameraStartFinished) return;
        dir.x = -Input.acceleration.y;
        dir.z = Input.acceleration.x;

        if (dir.sqrMagnitude > 1)
            dir.Normalize();

        GetComponent<Rigidbody>().AddForce(force * dir, ForceMode.Force);
    }

    public void PlayTrialEffect()
    {
        trialEffect.SetActive(true);
    }

    public void ClearTrialEffect()
    {
        // Clearing the TrailRenderer's points before hiding it keeps old segments from showing
        // when the trail is enabled again.
        trialEffect.gameObject.GetComponent<TrailRenderer>().Clear();
        trialEffect.SetActive(false);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.tag == "FailedFloor")
        {
            currentState = BallState.Settlement;
            return;
        }

        isCollideSomething = true;

        if (collision.gameObject.layer == 9) return;

        ContactPoint contactPoint = collision.contacts[0];
        Vector3 contactPos = contactPoint.point;
        Vector3 ballPos = transform.position;
        Vector3 collideDir = contactPos - ballPos;
        dir.Normalize();
        float angle = Vector3.Angle(ballRigidbody.velocity.normalized, collideDir);
        // Only hits where the angle between the velocity and the ball-to-contact direction lies in
        // (0,80) or (95,120) degrees play the effect, and only at 0.6 units/s or more. For
        // example, 100 degrees at 2 units/s plays; 90 degrees does not.
        if (angle > 0 && angle < 80 || angle > 95 && angle < 120)
        {
            if (ballRigidbody.velocity.magnitude < 0.6f) return;
            InGameController.Instance.PlayCollideWallEffect(contactPos);
            GameAudioManager.Instance.PlaySingleAudio("wall");
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        isCollideSomething = false;
    }
}

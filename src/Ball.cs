/*
 * Keeps the shared GameScenario.isMoving flag in step with the physics body, removes the ball and
 * calls BallOff when it leaves the camera's x range or drops below y -10, and calls BallStopped
 * once the body falls asleep after moving. Shoot turns a drag vector into a clamped impulse.
 */
using UnityEngine;

public class Ball : MonoBehaviour {
    private Rigidbody2D myRigid;
    private float previousVelocityMag;
    private AudioSource myAudio;
    private Vector3 startPoint;

    private void Awake() {
        myRigid = GetComponent<Rigidbody2D>();
        myAudio = GetComponent<AudioSource>();
        // The ball starts asleep and isMoving is cleared, so the first shot is accepted.
        myRigid.Sleep();
        GameScenario.isMoving = false;
    }

    private void FixedUpdate() {
        if (transform.position.x > GameScenario.maxXCamera
            || transform.position.x < GameScenario.minXCamera
            || transform.position.y < -10f) {
            GameScenario.BallOff();
            Destroy(gameObject);
        }

        if (myRigid.IsSleeping()) {
            // Checking isMoving before clearing it makes BallStopped fire once per stop, not on
            // every physics step while asleep.
            if (GameScenario.isMoving) {
                GameScenario.isMoving = false;
                GameScenario.BallStopped();
            }
        } else {
            GameScenario.isMoving = true;
        }

        previousVelocityMag = myRigid.velocity.sqrMagnitude;
    }

    public void Shoot(Vector3 delta) {
        myAudio.Play();
        delta *= -1;
        delta.z = 0;
        // A drag of length 5 (squared 25 > 9) is cut to length 3, so the impulse never exceeds 3 ×
        // 2.6 = 7.8.
        if (delta.sqrMagnitude > 9f) {
            delta = delta.normalized * 3;
        }
        myRigid.AddForce(delta * 2.6f, ForceMode2D.Impulse);
    }
}

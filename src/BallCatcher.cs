/*
 * Marks the ball as in the hole while it overlaps this trigger, and checks every 0.1 s so the
 * catcher disables itself once the ball rests inside.
 */
using UnityEngine;
using System.Collections;

public class BallCatcher : MonoBehaviour {
    private GameObject ball;

    private void Start() {
        StartCoroutine("BallChecker");
    }

    private IEnumerator BallChecker() {
        while (true) {
            yield return new WaitForSeconds(0.1f);
            // Deactivating the GameObject also stops this coroutine, so the loop ends here.
            if (!GameScenario.isMoving && ball != null)
                gameObject.SetActive(false);
        }
    }

    void OnTriggerEnter2D(Collider2D col) {
        if (col.gameObject.tag == "Ball") {
            ball = col.gameObject;
            GameScenario.isInHole = true;
        }
    }

    void OnTriggerExit2D(Collider2D col) {
        if (col.gameObject.tag == "Ball") {
            ball = null;
            GameScenario.isInHole = false;
        }
    }
}

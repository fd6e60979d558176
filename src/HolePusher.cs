/*
 * Registers a lowered hole with GameScenario. MakeFirst raises it, moves the camera and spawns the
 * ball. PushUp raises it with sound over one second, then clears movingToNewHole.
 */
using UnityEngine;
using System.Collections;

public class HolePusher : MonoBehaviour {
    public GameObject ball;
    public GameObject ballCatcher;
    public GameObject circle;
    
    private Transform spawnPoint;
    private AudioSource myAudio;

    private void Start() {
        // Move the hole down; it is pushed up later.
        transform.Translate(new Vector3(0, -0.33f, 0f));

        // The spawn point must be the first child of the hole.
        spawnPoint = transform.GetChild(0);
        GameScenario.AddHole(gameObject);
        myAudio = GetComponent<AudioSource>();
    }

    // Moves the hole up, places the camera at it, and spawns a ball.
    private void MakeFirst() {
        // After the 0.33 drop in Start, the hole ends 0.15 above where it was placed.
        transform.Translate(new Vector3(0f, 0.48f, 0f));
        Vector3 dest = Camera.main.transform.position;
        dest.x = transform.position.x + 8f;
        Camera.main.transform.position = dest;
        // The bounds are recomputed after the camera moves, so Ball's off-screen check uses the
        // new limits.
        GameScenario.CalculateXCamera();
        ballCatcher.SetActive(false);
        SpawnBall();
    }

    private void SpawnBall() {
        Vector3 tmp = spawnPoint.position;
        // z -5 matches the depth TouchInput gives the arrow.
        tmp.z = -5f;
        Instantiate(ball, tmp, Quaternion.identity);
        Instantiate(circle, tmp, Quaternion.identity);
    }

    private void PushUp() {
        StartCoroutine("PushBallUp");
    }

    // Push up, using Time.time to lerp.
    private IEnumerator PushBallUp() {
        myAudio.Play();

        float startTime = Time.time;
        float timeFactor = 0f;
        Vector3 original = this.transform.position;
        Vector3 dest = this.transform.position;
        dest.y += 0.48f;
       
        while (timeFactor < 1f) {
            // One second at 0.03 s steps; clearing movingToNewHole afterwards lets TouchInput
            // accept shots again.
            timeFactor = (Time.time - startTime) / 1f;
            transform.position = Vector3.Lerp(original, dest, timeFactor);
            yield return new WaitForSeconds(0.03f);
        }

        GameScenario.movingToNewHole = false;
        myAudio.Stop();
        yield return null;
    }
}

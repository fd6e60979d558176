/*
 * Shows a brief circle at a spawn point.
 */
using UnityEngine;
using System.Collections;

public class Circle : MonoBehaviour {
    private SpriteRenderer mySprite;
    private Color tmpColor;

    private void Start() {
        mySprite = GetComponent<SpriteRenderer>();
        StartCoroutine("DecreaseSize");
    }

    // Using Time.time, shrink the circle while fading it in.
    private IEnumerator DecreaseSize() {
        float startTime = Time.time;
        float timeFactor = 0f;

        Color startColor = Color.white;
        startColor.a = 0f;
        Color destColor = startColor;
        destColor.a = 0.2f;
       
        while (timeFactor < 1f) {
            // The factor reaches 1 after 0.2 s. With 0.03 s waits, that is about seven steps. The
            // clamped Lerp leaves the scale at zero and alpha at 0.2 before the object is
            // destroyed.
            timeFactor = (Time.time - startTime) * 5f;
            transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, timeFactor);
            mySprite.color = Color.Lerp(startColor, destColor, timeFactor);
            yield return new WaitForSeconds(0.03f);
        }

        Destroy(gameObject);
        yield return null;
    }
}

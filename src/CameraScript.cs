/*
 * Fixes the visible width for any screen shape, then slides the camera to the current hole. During
 * the slide two background textures scroll at different rates. When it ends, it recomputes the
 * camera bounds and tells the hole to PushUp.
 */
using UnityEngine;
using System.Collections;

public class CameraScript : MonoBehaviour {
    public Renderer firstBG;
    public Renderer secondBG;

    private void Awake() {
        // Orthographic size is half the view height, so size = 8.9 × height / width gives a
        // half-width of 8.9. At 1080×1920 this is about 15.82.
        Camera.main.orthographicSize = 8.9f / Screen.width * Screen.height;
    }

    private void SlideCamera() {
        StartCoroutine("Slide");
    }

    private IEnumerator Slide() {
        float startTime = Time.time;
        float timeFactor = 0f;

        Vector3 original = this.transform.position;
        Vector3 dest = this.transform.position;
        // Placing the camera 8 units right of the hole puts the hole near the left edge, inside
        // the 8.9 half-width.
        dest.x = GameScenario.holes[GameScenario.currentHole].transform.position.x + 8f;
       
        while (timeFactor < 1f) {
            // The slide lasts one second; Lerp clamps a factor past 1, so the last frame lands
            // exactly on dest.
            timeFactor = (Time.time - startTime) * 1f;
            firstBG.material.mainTextureOffset = new Vector2(Time.deltaTime * 0.1f + firstBG.material.mainTextureOffset.x, 0);
            // Offsets add up per frame; this layer scrolls three times faster than the first.
            secondBG.material.mainTextureOffset = new Vector2(Time.deltaTime * 0.3f + secondBG.material.mainTextureOffset.x, 0);
            transform.position = Vector3.Lerp(original, dest, timeFactor);
            yield return null;
        }

        GameScenario.CalculateXCamera();
        GameScenario.holes[GameScenario.currentHole].SendMessage("PushUp");

        yield return null;
    }
}

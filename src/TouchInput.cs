/*
 * Drag handlers draw a dotted line along the drag and an arrow pointing the opposite way, clamped
 * to length 3. The arrow is dimmed while the ball moves or a new hole rises. On release, if play
 * is idle, it calls BallHit and sends the raw drag vector to the ball's Shoot.
 */
using UnityEngine;

public class TouchInput : MonoBehaviour {
    private Vector3 delta = Vector3.zero;
    private Vector3 startPosition;
    private GameObject ball;
    private Vector3 startPoint;
    private Color lineColor;
    public GameObject arrowHolder;
    public LineRenderer arrow;
    public LineRenderer dotted;

    public void BeginDrag() {
        startPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        startPosition.z = -5f;
        arrowHolder.transform.position = startPosition;
    }

    public void Drag() {
        delta = (Camera.main.ScreenToWorldPoint(Input.mousePosition) - startPosition);
        delta.z = 0;
        // Both lines start half a unit from the touch point, offset along their own direction.
        startPoint = delta.normalized / 2;
        dotted.SetPosition(0, startPosition + startPoint);
        dotted.SetPosition(1, (startPosition + startPoint) + delta);
        // Reversed so the arrow points where the ball will travel, since Shoot reverses the vector
        // too.
        delta *= -1f;
        startPoint = delta.normalized / 2;
        startPoint.z = 0;
        // A drag longer than 3 is drawn at length 3, matching the clamp in Shoot.
        if (delta.sqrMagnitude > 9f) {
            delta = delta.normalized *3;
        }

        lineColor = Color.white;
        if (GameScenario.isMoving || GameScenario.movingToNewHole) {
            lineColor.a = 0.1f;
        }

        arrow.SetPosition(0, startPosition + startPoint);
        arrow.SetPosition(1, (startPosition + startPoint) + delta);
        arrow.SetColors(lineColor, lineColor);
    }

    public void EndDrag() {
        // The vector is sent as measured; Shoot zeroes z, reverses and clamps it.
        delta = (Camera.main.ScreenToWorldPoint(Input.mousePosition) - startPosition);

        // Collapsing both lines to one point hides them.
        arrow.SetPosition(0, startPosition);
        arrow.SetPosition(1, startPosition);
        dotted.SetPosition(0, startPosition);
        dotted.SetPosition(1, startPosition);
        
        if (!GameScenario.isMoving && !GameScenario.movingToNewHole) {
            GameScenario.BallHit();
            ball = GameObject.FindGameObjectWithTag("Ball");
            ball.SendMessage("Shoot", delta);
        }
    }
}

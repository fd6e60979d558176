using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On GameScenario's highScore panel, which starts hidden and is shown once a run ends.
/// </summary>
public class HighScore : MonoBehaviour
{
    public Text scoreText;

    void Start()
    {
        // The best is read after GameScenario has submitted the run's total.
        scoreText.text = "Score: " + GameScenario.totalScore + "  Best: " + GPGController.GetBestScore( SceneController.s_CurrentMode );
    }
}

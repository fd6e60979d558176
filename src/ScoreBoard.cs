using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On the object tagged "ScoreBoard"; GameScenario messages it after each stroke and hole.
/// </summary>
public class ScoreBoard : MonoBehaviour
{
    public Text holeScoreText;
    public Text totalScoreText;

    void UpdateAfterHit()
    {
        holeScoreText.text = GameScenario.holeScore.ToString();
    }

    void UpdateHoleDone()
    {
        totalScoreText.text = GameScenario.totalScore.ToString();
    }
}

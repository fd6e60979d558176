/*
 * Adds each flag to GameScenario.flags and labels it with flagOffset plus its zero-based index.
 */
using UnityEngine;
using UnityEngine.UI;

public class Flag : MonoBehaviour {
    public Text myText;
    
    private void Start() {
        GameScenario.flags.Add(this.gameObject);
        // With flagOffset 3, the third flag (Count 3) shows "5".
        myText.text = (GameScenario.flagOffset + GameScenario.flags.Count - 1).ToString();
        if (GameScenario.flags.Count == 1) {
            this.gameObject.SetActive(false);
        }
    }
}

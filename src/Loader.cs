/*
 * On start, hands control straight to SceneController.LoadGameplay.
 */
using UnityEngine;

public class Loader : MonoBehaviour {

	void Start () 
    {
        SceneController.LoadGameplay();
    }

}

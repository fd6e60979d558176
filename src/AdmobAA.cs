/*
 * Keeps one instance alive across scene loads; later duplicates destroy their whole game object.
 */
using UnityEngine;

public class AdmobAA : MonoBehaviour
{
    public static AdmobAA s_Instance;

    void Awake()
    {
        if (!s_Instance)
        {
            s_Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
		else
		{
			Destroy(this.gameObject);
		}
    }
}

/*
 * On every frame, asks LoadingScreenManager to load scene index 2.
 */
using UnityEngine;

public class TempMainScreen : MonoBehaviour
{
	void Update ()
    {
        LoadingScreenManager.LoadScene(2);
	}
}

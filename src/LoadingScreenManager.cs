using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes by build index. Scripts call LoadScene every frame until the scene changes, so a
/// call for the scene already being loaded does nothing until that load is done.
/// </summary>
public class LoadingScreenManager : MonoBehaviour
{
    static int loadingScene = -1;
    static Scene loadingFrom;

    public static void LoadScene(int levelNum)
    {
        // The load is still under way while the scene it was asked from is the active one.
        if (levelNum == loadingScene && SceneManager.GetActiveScene() == loadingFrom)
        { return; }
        loadingScene = levelNum;
        loadingFrom = SceneManager.GetActiveScene();
        SceneManager.LoadScene(levelNum);
    }
}

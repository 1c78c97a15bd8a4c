using UnityEngine.SceneManagement;

/// <summary>
/// Loads a level scene in the background, so the screen does not go black while it loads; the
/// scene replaces the current one once it is ready.
/// </summary>
public static class SceneLoading
{
    public static void LoadScene(string sceneName)
    {
        SceneManager.LoadSceneAsync(sceneName);
    }
}

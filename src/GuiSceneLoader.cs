/*
 * Loads a scene by name through SceneManager, replacing the scenes already loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GuiSceneLoader : MonoBehaviour
{
    public void Load(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}

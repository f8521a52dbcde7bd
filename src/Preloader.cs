/*
 * Waits Delay seconds (2 by default) in a Start coroutine, then loads the main menu scene
 * asynchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class Preloader : MonoBehaviour
{

    public float Delay = 2;
    public string MainMenuSceneName = "1_MainMenu";

    IEnumerator Start()
    {
        yield return new WaitForSeconds(Delay);
        SceneManager.LoadSceneAsync(MainMenuSceneName);
    }

}

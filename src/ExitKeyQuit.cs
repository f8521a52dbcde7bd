/*
 * Handles the Escape/back key by closing the topmost tracked popup. When no popup is open, it
 * shows a confirm window, and a further press quits. Open popups are tracked on a shared stack:
 * WindowShow and RegisterPopup push, while WindowHide and UnregisterPopup pop. Quitting returns to
 * the main menu scene, or sends the Android task to the background when already there.
 */
using TALVANIX;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ExitKeyQuit : Singleton<ExitKeyQuit>
{
    #region Constants

    private const string BUTTON_CLOSE_NAME = "ButtonClose";
    #endregion

    #region Fields

    public GameObject ConfirmWindow;
    public Stack<GameObject> ShowedPopups = new Stack<GameObject>();

    /// <summary>
    /// Guards the delayed hide so overlapping requests start only one coroutine, and calls made
    /// during the wait are dropped.
    /// </summary>
    private bool isInProccess;
    #endregion

    #region Editor

    public string MainMenuSceneName = "1_MainMenu";
    #endregion

    #region Properties

    public bool IsShowingPopup { get { return ShowedPopups.Count > 0; } }
    #endregion

    #region MonoBehaviour

    private void Update()
    {
        // GetKeyUp fires once per release, so holding the key does not repeat the action.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            OnEscapeButtonPressed();
        }
    }
    #endregion

    #region Help functions

    //////////////////////////////
    // KEY CLICK
    //////////////////////////////

    private void OnEscapeButtonPressed()
    {
        // Open popups take precedence, except the confirm window, on which a second press quits.
        if (ShowedPopups.Count > 0 && ShowedPopups.Peek() != ConfirmWindow)
            EmulateGuiButtonPressed();
        else
            ShowConfirmWindow();
    }

    private void EmulateGuiButtonPressed()
    {
        // The top of the stack is the most recently shown popup.
        var obj = ShowedPopups.Peek();
        // объект, каждый из которых может привести к закрытию окна по этой кнопке
        var buttons = obj.GetComponentsInChildren<Button>();
        // A child button named ButtonClose is preferred so its own close logic runs; without one
        // the popup is deactivated and taken off the stack, unless its PopupHelper already did.
        var button = buttons.FirstOrDefault (x => x.gameObject.name == BUTTON_CLOSE_NAME);
        if (button != null) {
            button.onClick.Invoke ();
        }
        else
        {
            obj.SetActive(false);
            if (ShowedPopups.Count > 0 && ShowedPopups.Peek() == obj)
                ShowedPopups.Pop();
        }
    }

    // убрать текущее окно не сразу
    public void WindowHideDelay(float delay)
    {
        if (isInProccess)
            return;

        isInProccess = true;
        StartCoroutine(WindowHideDelayCoroutine(delay));
    }

    IEnumerator WindowHideDelayCoroutine(float delay)
    {
        yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(delay));
        WindowHide();
        // Cleared only after the hide, so a new delayed hide can start once this one finishes.
        isInProccess = false;
    }

    // убрать текущее окно
    public void WindowHide()
    {
        if (ShowedPopups.Count == 0)
            return;

        var obj = ShowedPopups.Pop();
        obj.SetActive(false);
    }
    public void WindowHideAnimated(float delay = 0.5f)
    {
        if (ShowedPopups.Count == 0)
            return;

        // Peeks rather than pops, so the popup stays on the stack while its hide animation plays.
        // The delayed WindowHide removes it.
        var obj = ShowedPopups.Peek();
        Animator anim = obj.GetComponent<Animator>();
        if (anim != null)
        {
            anim.SetTrigger("TriggerShowHide");
        }

        WindowHideDelay(delay);
    }

    public void WindowShow(GameObject go)
    {
        go.SetActive(true);

        // The Contains check keeps a window from being stacked twice when it is shown again while
        // still open.
        if (!ShowedPopups.Contains(go))
            ShowedPopups.Push(go);
    }

    private void ShowConfirmWindow()
    {
        // The confirm window is shown only when it exists and is inactive. If it is missing, or a
        // press arrives while it is shown, the app quits.
        if (ConfirmWindow != null && !ConfirmWindow.gameObject.activeSelf)
        {
            WindowShow(ConfirmWindow);
        }
        else
        {
            Quit();
        }
    }
    public void Quit()
    {
        // An empty scene name, or already being in the main menu, leaves no scene to go back to,
        // so the task is moved to the background instead.
        if (string.IsNullOrEmpty(MainMenuSceneName) || SceneManager.GetActiveScene().name == MainMenuSceneName)
        {
            using (var up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                var currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");

                // moveTaskToBack(true) sends the whole task behind other apps without finishing
                // the activity.
                currentActivity.Call<bool>("moveTaskToBack", true);
            }
        }
        else
        {
            SceneManager.LoadScene(MainMenuSceneName);
        }
    }

    public void RegisterPopup(GameObject go)
    {
        // Pushes without the duplicate check that WindowShow performs.
        ShowedPopups.Push(go);
    }

    public void UnregisterPopup()
    {
        // Pops the top entry no matter which popup called it, so popups must close in the reverse
        // order of opening. Throws on an empty stack.
        ShowedPopups.Pop();
    }
    #endregion
}

/*
 * A singleton that switches scenes behind a loading screen. It shows the screen, copies the async
 * load progress to the slider each frame, and runs an optional callback once the scene has loaded.
 * Going to the main menu first tears down the GameplayManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    [SerializeField]
    private GameObject loadingScreen;
    [SerializeField]
    private Slider loadingScreenSlider;

    public static GameManager Instance { get; private set; }

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(this);
            return;
        }
        Instance = this;
    }

    public void LoadMainMenu()
    {
        // Done first so the GameplayManager, which persists across loads, does not carry into the
        // menu.
        GameplayManager.Instance.DestroyGameplayManager();
        StartCoroutine(LoadSceeneAsync("MainMenu"));
    }

    public void LoadMainMap()
    {
        StartCoroutine(LoadSceeneAsync("MainMap"));
    }

    public void Exit()
    {
        Application.Quit();
    }


    public IEnumerator LoadSceeneAsync(string name, Action action = null)
    {
        loadingScreenSlider.value = 0f;
        loadingScreen.SetActive(true);
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(name);
        while (!asyncLoad.isDone)
        {
            loadingScreenSlider.value = asyncLoad.progress;
            yield return null;
        }
        action?.Invoke();
    }
}

/*
 * Drives the main menu. On Start it applies the saved shadow quality. To start or continue a game,
 * it loads the game scene asynchronously while a coroutine shows the loading screen and updates
 * its progress bar. StartNewGame resets the saved night and difficulty first, while LoadGameScene
 * alone resumes what was saved.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    [SerializeField] private GameSettings settings;
    [SerializeField] private LoadingScreen loadingScreen;
    [SerializeField] private string gameScene = "game";

    public bool ShadowsOn { set => QualitySettings.SetQualityLevel(value ? 2 : 1, true); }

    // Start is called before the first frame update
    void Start()
    {
        ShadowsOn = settings.ShadowsOn;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void StartNewGame()
    {
        settings.LastNight = 1;
        settings.LastDif = settings.difficulty;
        LoadGameScene();
    }

    public void LoadGameScene()
    {
        AsyncOperation loading = SceneManager.LoadSceneAsync(gameScene);
        StartCoroutine(GameLoader(loading));
    }

    IEnumerator GameLoader(AsyncOperation loading)
    {
        loadingScreen.gameObject.SetActive(true);
        // Makes GameManager.Start in the game scene read the saved difficulty and night.
        settings.LoadedFromMenu = true;
        while (!loading.isDone)
        {
            loadingScreen.progressBar.value = loading.progress;

            yield return null;
        }
    }

    public void Quit()
    {
        Application.Quit();
    }


}

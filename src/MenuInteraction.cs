/*
 * Menu button handlers. They show the loading screen before a synchronous scene load, toggle a
 * credits panel, and quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuInteraction : MonoBehaviour {
    
    public GameObject loadingScreen;

    public void GotoScene(int _sceneId)
    {
        loadingScreen.SetActive(true);
        SceneManager.LoadScene(_sceneId);
    }

    public void SwitchCredits(GameObject _credits)
    {
        _credits.SetActive(!_credits.activeSelf);
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}

/*
 * Menu button handlers. Start forces the main camera to a 16:9 aspect. The handlers quit, load a
 * scene by name, reload the active scene, or load the next build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour {
    private void Start() {
        Camera.main.aspect = 16f / 9f;
    }
    public void Exit() {
        Application.Quit();
    }

    public void LoadLevel(string sceneName) {
        SceneManager.LoadScene(sceneName);
    }

    public void Reload() {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void LoadNextScene() {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
}

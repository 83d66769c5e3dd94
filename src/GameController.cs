/*
 * Scene-wide singleton that other scripts reach through Instance. It holds the build budget and
 * redraws it every frame, flags the round as started, and reloads the current scene on retry.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameController : MonoBehaviour {
    public static GameController Instance;
    public int Budget = 1000;
    public Text BudgetText;
    public bool Started = false;

    void Awake() {
        Instance = this;
    }

    public void StartGame() {
        Started = true;
    }

    void Update() {
        BudgetText.text = Budget.ToString();
    }

    public void Retry() {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

}

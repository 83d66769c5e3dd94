/*
 * Shows the win panel while a PlayerMovement collider stays inside this trigger moving slower than
 * 0.1 units per second.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndPoint : MonoBehaviour {
    public GameObject YouWonPanel;

    private void OnTriggerStay2D(Collider2D other) {
        if (other.GetComponent<PlayerMovement>() != null) {
            if (other.GetComponent<Rigidbody2D>().velocity.magnitude < 0.1f) {
                YouWonPanel.SetActive(true);
            }
        }
    }
}

/*
 * Tap-to-remove handle for a placed object. After half a second of existing, it watches for a
 * mouse release in the editor or an ended first touch on a device, then casts at the pointer
 * against layer 9. If its own collider is hit, it adds its Cost to Budget and destroys its parent.
 * It destroys itself once the round starts.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Remover : MonoBehaviour {
    public int Cost;
    float timer;
    bool mouseDown;
    bool dragging;

    void Update() {
        if (GameController.Instance.Started) Destroy(gameObject);
        timer += Time.deltaTime;
        if (timer < 0.5f) return;
        if (Application.isEditor) {
            if (Input.GetMouseButtonDown(0)) {
                mouseDown = true;
            }

            if (!Input.GetMouseButtonUp(0)) return;
        }

        else {
            if (Input.touchCount == 0) return;
            if (Input.GetTouch(0).phase != TouchPhase.Ended) return;
        }
        Vector2 inputPosition = Application.isEditor ? (Vector2)Input.mousePosition : Input.GetTouch(0).position;
        Vector3 worldPosition = Camera.main.ScreenToWorldPoint(inputPosition);

        RaycastHit2D[] hits = Physics2D.RaycastAll(worldPosition, Vector2.zero, 1000f, 1 << 9);

        foreach (RaycastHit2D hit in hits) {
            if (hit.collider == null) {
                continue;
            }

            if (hit.collider.gameObject != gameObject) {
                continue;
            }

            GameController.Instance.Budget += Cost;
            Destroy(transform.parent.gameObject);
        }

    }
}

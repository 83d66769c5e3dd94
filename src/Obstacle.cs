/*
 * Palette entry that the player drags into the scene to buy an obstacle. OnBeginDrag checks the
 * budget and round state, then spawns a preview that OnDrag keeps under the pointer. OnEndDrag
 * removes the preview and, unless the pointer was released near the right edge, charges Budget and
 * instantiates the real prefab.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Obstacle : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler {

    public const float CancelThreshold = 200f;
    public int Cost;
    public GameObject ShallowObjectPrefab;
    public GameObject ObjectPrefab;
    public AudioSource ButtonsAudioSource;

    GameObject clonedShallowObject;

    public void OnBeginDrag(PointerEventData eventData) {
        // The budget must cover Cost. With Budget 150 and Cost 200 the difference is -50, so no
        // preview spawns and dragging stays false.
        if (GameController.Instance.Budget - Cost < 0) {
            return;
        }
        if (GameController.Instance.Started) return;
        ButtonsAudioSource.Play();
        SpawnShallowObject(Camera.main.ScreenToWorldPoint(eventData.position));
        dragging = true;
    }

    bool dragging;

    public void OnEndDrag(PointerEventData eventData) {
        if (GameController.Instance.Started) return;
        if (!dragging) return;
        dragging = false;
        Destroy(clonedShallowObject);
        // A release within CancelThreshold pixels of the right screen edge cancels the purchase
        // with no charge.
        if (eventData.position.x > Screen.width - CancelThreshold) return;
        ButtonsAudioSource.Play();
        GameController.Instance.Budget -= Cost;
        GameObject spawnedObject = Instantiate(ObjectPrefab, Camera.main.ScreenToWorldPoint(eventData.position) + Vector3.forward * 10f, Quaternion.identity);
        // Copying Cost onto the placed object lets a later refund read the amount paid.
        spawnedObject.GetComponent<Assets.Scripts.Obstacles.IPlacable>().SetCost(Cost);
    }

    void SpawnShallowObject(Vector2 worldPosition) {
        clonedShallowObject = Instantiate(ShallowObjectPrefab, worldPosition, Quaternion.identity);
    }

    public void OnDrag(PointerEventData eventData) {
        if (GameController.Instance.Started) return;
        if (clonedShallowObject == null) return;
        Vector3 worldPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        clonedShallowObject.transform.position = worldPosition + Vector3.forward * 10f;
    }
}

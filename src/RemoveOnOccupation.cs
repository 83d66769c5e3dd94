/*
 * Marks a placed object's footprint. At Start it registers with OccupationManager and captures its
 * offset from Follow, then trails Follow by that offset. It reports every overlapping collider to
 * the manager and destroys itself once the round starts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class RemoveOnOccupation : MonoBehaviour {
    public Transform Follow;
    Vector3 offset;

    void Start() {
        OccupationManager.Register(this.gameObject);
        if (Follow != null) offset = transform.position - Follow.transform.position;
    }

    void Update() {
        if (GameController.Instance.Started) Destroy(gameObject);
        if (Follow == null) return;
        transform.position = Follow.transform.position + offset;
    }

    void OnTriggerStay2D(Collider2D other) {
        OccupationManager.Remove(gameObject, other.gameObject);
    }
}

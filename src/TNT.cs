/*
 * Explosive obstacle that goes off once, when the first collider enters its trigger. Explode
 * starts a camera shake, pushes each Rigidbody2D within ExplosionRange straight away from the TNT,
 * swaps in the exploded sprite and plays its sound. Shake zooms the main camera in and starts a
 * coroutine that jitters the camera around its saved position. When the timer runs out, the
 * coroutine restores both position and zoom.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class TNT : MonoBehaviour, Assets.Scripts.Obstacles.IPlacable {

    public Sprite Exploded;
    public float CamZoomInAmount = 0.2f;
    public float ShakeAmount = 2f;
    public float ShakeTime = 0.5f;
    public float ExplosionRange;
    public float ExplosionForce;
    public int Cost;

    bool exploded;
    Camera cam;
    float shakeTimer;
    bool shaking;
    Vector3 camOrignialPosition;

    AudioSource audio;

    void Awake() {
        cam = Camera.main;
        audio = GetComponent<AudioSource>();
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (exploded) return;
        exploded = true;
        Explode();
    }

    void OnDrawGizmosSelected() {
        Gizmos.DrawWireSphere(transform.position, ExplosionRange);
    }

    public int GetCost() {
        return Cost;
    }

    public void SetCost(int cost) {
        Cost = cost;
    }

    void Explode() {
        Shake();
        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, ExplosionRange);
        foreach (Collider2D collider in colliders) {
            Rigidbody2D rb = collider.GetComponent<Rigidbody2D>();
            if (rb == null) {
                continue;
            }
            Vector3 toVector = collider.transform.position - transform.position;
            // The force is always ExplosionForce in size, whatever the distance. A body centred
            // exactly on the TNT gets a zero direction and no push.
            rb.AddForce(ExplosionForce * toVector.normalized);
        }
        GetComponent<SpriteRenderer>().sprite = Exploded;
        audio.Play();
    }

    void Shake() {
        cam.orthographicSize -= CamZoomInAmount;
        shakeTimer += ShakeTime;
        // The camera position is saved only when no shake is running, so a second blast never
        // saves an already shaken position.
        if (!shaking) {
            camOrignialPosition = cam.transform.position;
            StartCoroutine(CameraShake());
        }
        else {
            shakeTimer += ShakeTime;
        }
    }

    IEnumerator CameraShake() {
        shaking = true;
        while (shakeTimer > 0f) {
            shakeTimer -= Time.deltaTime;
            // Normalizing gives an offset ShakeAmount long in a random 3D direction, so with 2 the
            // camera jumps 2 units from its saved position each frame.
            Vector3 movePos = Random.insideUnitSphere.normalized * ShakeAmount;
            cam.transform.position = camOrignialPosition + movePos;
            yield return null;
        }
        shaking = false;
        cam.transform.position = camOrignialPosition;
        cam.orthographicSize += CamZoomInAmount;
    }
}

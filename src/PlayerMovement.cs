/*
 * Keeps the collider off until GameController reports the game started, then enables it and
 * applies GravityScale every frame, throttling how often collisions play a sound.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour {

    const float AudioTimeout = .3f;

    Rigidbody2D rigidbody;
    Collider2D collider;
    AudioSource audioSource;

    public float GravityScale = 2f;
    public float ForceAmount = 5f;
    float audioTimer;

    private void Awake() {
        rigidbody = GetComponent<Rigidbody2D>();
        collider = GetComponent<Collider2D>();
        audioSource = GetComponent<AudioSource>();

        collider.enabled = false;
    }

    private void Update() {
        if(!GameController.Instance.Started)
            return;

        audioTimer -= Time.deltaTime;
        collider.enabled = true;
        rigidbody.gravityScale = GravityScale;
    }

    private void OnCollisionEnter2D(Collision2D other) {
        // Sound plays at most once per 0.3 seconds, and audioTimer only counts down in Update
        // after the game starts.
        if (audioTimer > 0)
            return;

        audioSource.Play();
        audioTimer = AudioTimeout;
    }
}

/*
 * Destroys every listed tutorial object and then itself on a left mouse press or on any frame with
 * exactly one touch.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {

    public GameObject[] Tutorials;

    private void Update() {
        if(!Input.GetMouseButtonDown(0) && Input.touchCount != 1)
            return;

        foreach (var tutorialObject in Tutorials) {
            Destroy(tutorialObject);
        }

        Destroy(gameObject);
    }

}

/*
 * Resolves overlaps between placed objects by registration time. Each registered GameObject stores
 * the time since level load. When two registered objects overlap, the one registered later is
 * removed, its parent's IPlacable cost is added back to Budget, and the parent is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class OccupationManager : MonoBehaviour {
    static Dictionary<GameObject, float> registered;

    void Awake() {
        registered = new Dictionary<GameObject, float>();
    }

    public static void Register(GameObject g) {
        registered.Add(g, Time.timeSinceLevelLoad);
    }

    public static void Remove(GameObject main, GameObject cause) {
        float mainValue, causeValue;
        if (!registered.TryGetValue(main, out mainValue)) return;
        if (!registered.TryGetValue(cause, out causeValue)) return;
        // Equal times remove neither object, for example when both registered in the same frame.
        if (mainValue > causeValue) {
            registered.Remove(main);
            GameController.Instance.Budget += main.transform.parent.GetComponent<Assets.Scripts.Obstacles.IPlacable>().GetCost();
            Destroy(main.transform.parent.gameObject);
        }
    }
}

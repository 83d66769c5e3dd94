/*
 * Holds a placement cost that spawning sets and occupation removal reads back.
 */
using UnityEngine;

public class Ghif : MonoBehaviour, Assets.Scripts.Obstacles.IPlacable {
    public int Cost;

    public int GetCost() {
        return Cost;
    }

    public void SetCost(int cost) {
        Cost = cost;
    }
}

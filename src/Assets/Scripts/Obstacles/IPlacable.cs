/*
 * Declares a contract for objects with a readable, settable integer cost.
 */
namespace Assets.Scripts.Obstacles {
    public interface IPlacable {
        int GetCost();
        void SetCost(int cost);
    }
}

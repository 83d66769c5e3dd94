/*
 * Spins a 2D physics body at a steady rate once the game has started, and before that lets the
 * player flip its direction, with an indicator mirrored to match.
 */
using UnityEngine;

public class Gear : MonoBehaviour, Assets.Scripts.Obstacles.IPlacable
{
    public bool ClockWise;
    public RectTransform SwitchDirectionTransform;
    public float RotationSpeed = 5f;
    public int Cost;
	public bool Switchable;
    Rigidbody2D rb;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

	void Update()
	{
		if (!GameController.Instance.Started) return;

		// Rotation is in degrees and positive turns counterclockwise, so with speed 5 and a 0.02 s
		// frame, a clockwise gear adds -0.1 degrees.
		rb.MoveRotation(rb.rotation + RotationSpeed * Time.deltaTime * (!ClockWise ? 1 : -1));
	}

    public void SwitchDirection()
    {
        // Direction can only be changed before the game starts.
        if(GameController.Instance.Started) return;
		if (!Switchable) return;

        ClockWise = !ClockWise;
        // An x scale of -1 mirrors the indicator for clockwise, and 1 shows counterclockwise.
        SwitchDirectionTransform.localScale = new Vector3(!ClockWise ? 1 : -1, 1, 1);
    }

    public int GetCost()
    {
        return Cost;
    }

    public void SetCost(int cost)
    {
        Cost = cost;
    }
}

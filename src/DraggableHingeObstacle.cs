/*
 * Lets the player slide a hinged obstacle sideways before the round starts, then hands it over to
 * physics. Start disables the hinge and freezes the top body in place with no gravity. Each frame
 * Update polls GameController, and once Started is set it enables the hinge, restores gravity and
 * clears every constraint. Until then, mouse input in the editor or touch input on a device goes
 * through DetectCollider to decide whether a drag began on the Down collider. Move then
 * repositions Down and keeps both hinge anchors over it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DraggableHingeObstacle : MonoBehaviour, Assets.Scripts.Obstacles.IPlacable {
    public Collider2D Down;
    public Rigidbody2D Top;
    public Vector2 AnchorOffset;
    public float MinX, MaxX;
    public int Cost;
    public bool Movable = true;

    bool dragging;

    /// <summary>
    /// Set only when a press begins over Down. Dragging can start only while this is true, so a
    /// press that begins elsewhere never drags.
    /// </summary>
    bool mouseDown;

    HingeJoint2D joint;

    void Start() {
        joint = GetComponentInChildren<HingeJoint2D>();
        joint.enabled = false;
        Top.gravityScale = 0f;
        Top.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
    }

    void Update() {
        if (GameController.Instance.Started) {
            joint.enabled = true;
            Top.gravityScale = 1f;
            Top.constraints = RigidbodyConstraints2D.None;
        }
        else {
            if (Application.isEditor) EditorInput();
            else AndroidInput();
        }
    }

    void EditorInput() {
        if (Input.GetMouseButtonUp(0) && dragging) {
            if (dragging) dragging = false;
            mouseDown = false;
        }
        if (Input.GetMouseButtonDown(0)) {
            if (DetectCollider(Input.mousePosition)) mouseDown = true;
        }

        // Once dragging is set, Move keeps following the pointer even after it leaves Down, until
        // the button is released.
        if (!mouseDown) return;
        if (!dragging) {
            dragging = DetectCollider(Input.mousePosition);
        }
        if (dragging) Move(Input.mousePosition);
    }

    void AndroidInput() {
        // Frames with zero or several touches are skipped entirely, so the drag state carries over
        // unchanged.
        if (Input.touchCount != 1) return;
        if (Input.GetTouch(0).phase == TouchPhase.Ended) {
            if (dragging) dragging = false;
            mouseDown = false;
        }
        if (Input.GetTouch(0).phase == TouchPhase.Began) {
            if (DetectCollider(Input.GetTouch(0).position)) mouseDown = true;
        }

        if (!dragging && mouseDown) {
            dragging = DetectCollider(Input.GetTouch(0).position);
        }
        if (dragging) Move(Input.GetTouch(0).position);
    }

    bool DetectCollider(Vector2 screenPosition) {
        if (!Movable) return false;
        Vector3 worldPosition = Camera.main.ScreenToWorldPoint(screenPosition);
        // A ray with zero direction acts as a point test at the pointer. Layer mask 1 limits it to
        // the Default layer, and only a hit on Down counts.
        RaycastHit2D hit = Physics2D.Raycast(worldPosition, Vector2.zero, 1000f, 1);
        if (hit.collider == null) return false;

        return hit.collider == Down;
    }

    void Move(Vector2 screenPosition) {
        Vector3 worldPosition = Camera.main.ScreenToWorldPoint(screenPosition);
        Vector3 localPosition = transform.InverseTransformPoint(worldPosition);
        localPosition.x = Mathf.Clamp(localPosition.x, MinX, MaxX);
        Down.transform.localPosition = new Vector3(localPosition.x, Down.transform.localPosition.y);
        // Down's local x is divided by its local x scale before AnchorOffset is added. For
        // example, x 2 with scale 0.5 gives 4.
        float localXToScale = (Down.transform.localPosition.x / Down.transform.localScale.x);
        joint.connectedAnchor = new Vector2(localXToScale, joint.connectedAnchor.y) + AnchorOffset;
        joint.anchor = new Vector2(localXToScale, joint.anchor.y) + AnchorOffset;
    }

    public int GetCost() {
        return Cost;
    }

    public void SetCost(int cost) {
        Cost = cost;
    }
}

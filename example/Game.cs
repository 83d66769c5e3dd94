// The engine's part: builds each scene's objects when it loads and hands input to the scripts.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game {
    /// <summary>
    /// Seconds per simulated frame, so Run(20) advances Time by one second and Run(10) by half a
    /// second.
    /// </summary>
    public const float Step = 0.05f;
    /// <summary>
    /// Buy buttons in creation order: gear 0, Ghif 1, TNT 2, hinge 3.
    /// </summary>
    public static List<Obstacle> Shop = new List<Obstacle>();
    public static GameObject WonPanel;

    /// <summary>
    /// Sets the screen before any scene loads, because a Camera reads Screen.width and
    /// Screen.height once, when it is constructed, to fill its aspect.
    /// </summary>
    static Game() {
        Screen.width = 2340;
        Screen.height = 1080;
        // The array position is the build index, so Menu is 0 and loading a scene by name looks
        // its index up here.
        SceneManager.scenes = new[] { "Menu", "Level 1", "Level 2" };
        SceneManager.sceneLoaded += Build;
    }

    public static void Load(string scene) => SceneManager.LoadScene(scene);

    /// <summary>
    /// Called through sceneLoaded after LoadScene has cleared the engine, so every load starts from
    /// fresh objects; the Menu at index 0 gets only the camera and the MainMenu object.
    /// </summary>
    static void Build(Scene scene) {
        new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        var level = new GameObject(scene.name);
        level.AddComponent<MainMenu>();
        if (scene.buildIndex == 0) return;

        level.AddComponent<GameController>().BudgetText = new GameObject("Budget").AddComponent<Text>();
        level.AddComponent<OccupationManager>();
        new GameObject("Tutorial").AddComponent<Tutorial>().Tutorials = new[] { new GameObject("Hint") };

        var ball = new GameObject("Ball");
        ball.transform.position = new Vector3(-6, 3);
        ball.AddComponent<Rigidbody2D>().gravityScale = 0;
        ball.AddComponent<Collider2D>();
        ball.AddComponent<AudioSource>();
        ball.AddComponent<PlayerMovement>();

        var goal = new GameObject("Goal");
        goal.transform.position = new Vector3(6, -4);
        goal.transform.localScale = new Vector3(2, 1, 1);
        goal.AddComponent<Collider2D>().isTrigger = true;
        WonPanel = new GameObject("You Won");
        // Hidden at load; tests read activeSelf to tell whether the level was won.
        WonPanel.SetActive(false);
        goal.AddComponent<EndPoint>().YouWonPanel = WonPanel;

        // Build runs on every load, and the last scene's destroyed buttons would otherwise stay in
        // the list and shift every index.
        Shop.Clear();
        var gear = Piece("Gear", 100);
        gear.AddComponent<Rigidbody2D>();
        gear.AddComponent<Collider2D>();
        var turning = gear.AddComponent<Gear>();
        turning.Switchable = true;
        turning.SwitchDirectionTransform = Child(gear, "Direction", 5).AddComponent<RectTransform>();

        var ghif = Piece("Ghif", 50);
        ghif.AddComponent<Collider2D>();
        ghif.AddComponent<Ghif>();

        var tnt = Piece("TNT", 150);
        tnt.AddComponent<Collider2D>().isTrigger = true;
        tnt.AddComponent<SpriteRenderer>();
        tnt.AddComponent<AudioSource>();
        var explosive = tnt.AddComponent<TNT>();
        explosive.Exploded = new Sprite();
        explosive.ExplosionRange = 3;
        explosive.ExplosionForce = 10;

        var hinge = Piece("Hinge", 200);
        var sliding = hinge.AddComponent<DraggableHingeObstacle>();
        sliding.Down = Child(hinge, "Down").AddComponent<Collider2D>();
        // Tests expect the joint anchors at Down's local x divided by this 0.5 scale, so MaxX 2
        // gives anchors at 4.
        sliding.Down.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        sliding.Top = Child(hinge, "Top").AddComponent<Rigidbody2D>();
        sliding.Top.gameObject.AddComponent<HingeJoint2D>();
        sliding.MinX = -2;
        sliding.MaxX = 2;
        // Only the Occupation child carries RemoveOnOccupation, so this picks that trigger and
        // makes it track Down as Down slides.
        hinge.GetComponentInChildren<RemoveOnOccupation>().Follow = sliding.Down.transform;
    }

    // A piece's prefab, with its occupation trigger and its remover, and the shop button that sells it.
    static GameObject Piece(string name, int cost) {
        var piece = new GameObject(name);
        // Inactive, so the prefab and its children are not woken, updated or counted as colliders;
        // Instantiate activates each copy.
        piece.SetActive(false);
        // Physics2D.RaycastAll filters by layer, so the layers 2 and 9 given here decide which
        // masks see the trigger and the remover.
        var occupation = Child(piece, "Occupation", 2);
        occupation.AddComponent<Collider2D>().isTrigger = true;
        occupation.AddComponent<RemoveOnOccupation>();
        var remover = Child(piece, "Remover", 9);
        remover.AddComponent<Collider2D>().isTrigger = true;
        remover.AddComponent<Remover>().Cost = cost;

        var preview = new GameObject(name + " Preview");
        preview.SetActive(false);
        var button = new GameObject(name + " Button").AddComponent<Obstacle>();
        button.ButtonsAudioSource = button.gameObject.AddComponent<AudioSource>();
        button.Cost = cost;
        button.ShallowObjectPrefab = preview;
        button.ObjectPrefab = piece;
        Shop.Add(button);
        return piece;
    }

    /// <summary>
    /// The child keeps local position zero, so it sits at the parent's origin; its layer is 0
    /// unless one is given.
    /// </summary>
    static GameObject Child(GameObject parent, string name, int layer = 0) {
        var child = new GameObject(name) { layer = layer };
        child.transform.parent = parent.transform;
        return child;
    }

    // One finger, as a phone build gets it: the mouse position follows the touch.
    public static void Touch(Vector2 position, TouchPhase phase) {
        // The engine empties Input.touches at the end of every frame, so the touch is seen by
        // exactly one following frame, while the mouse position stays.
        Input.touches = new[] { new Touch { position = position, phase = phase } };
        Input.mousePosition = position;
    }

    // A drag from a shop button to the drop point, as the event system calls the button's handlers.
    public static void Drag(Obstacle button, Vector2 to) {
        var from = new Vector2(Screen.width - 100, Screen.height / 2);
        // Each phase is followed by one frame, so the scripts' Update sees that phase's touch
        // before the next one replaces it.
        Touch(from, TouchPhase.Began);
        button.OnBeginDrag(new PointerEventData { position = from });
        Run(1);
        Touch(to, TouchPhase.Moved);
        button.OnDrag(new PointerEventData { position = to });
        Run(1);
        Touch(to, TouchPhase.Ended);
        button.OnEndDrag(new PointerEventData { position = to });
        Run(1);
    }

    public static void Run(int frames) {
        for (int i = 0; i < frames; i++) Engine.Frame(Step);
    }
}

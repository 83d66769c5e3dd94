/*
 * Drives whole levels through the example's Game helpers and checks what the level scripts do.
 * Each test loads a scene, which clears the engine, then sets touches, mouse flags or fields,
 * advances frames with Game.Run, and finds components through FindObjectsOfType. Input,
 * Application.isEditor and GameController.Instance are static and outlive a test, so Level puts
 * isEditor back to false.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class JobTests {
    /// <summary>
    /// A screen point a little left of and below the center; with the camera at the origin and size
    /// 5, it maps to world y (500/1080 - 0.5) * 10 ≈ -0.37.
    /// </summary>
    static readonly Vector2 Spot = new Vector2(800, 500);

    /// <summary>
    /// Destroyed objects leave the engine at the end of the frame, so after a frame Find returns
    /// null for them.
    /// </summary>
    static T Find<T>(System.Func<T, bool> match = null) => Object.FindObjectsOfType<T>().FirstOrDefault(match ?? (_ => true));

    static void Touch(Vector2 position, TouchPhase phase) {
        Game.Touch(position, phase);
        Game.Run(1);
    }

    static GameController Level() {
        // Other tests switch to the editor flag, and statics outlive a test, so it is reset before
        // loading.
        Application.isEditor = false;
        Game.Load("Level 1");
        Game.Run(1);
        return GameController.Instance;
    }

    [Fact]
    public void MainMenuSetsTheAspectLoadsScenesAndQuits() {
        bool quit = false;
        Application.quitting += () => quit = true;
        Game.Load("Menu");
        Game.Run(1);
        // The camera is built with aspect 2340/1080 ≈ 2.17, so this checks that the scene set 16:9
        // within the first frame.
        Assert.Equal(16f / 9f, Camera.main.aspect);
        Find<MainMenu>().LoadLevel("Level 1");
        Find<MainMenu>().LoadNextScene();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        GameController.Instance.Budget = 1;
        Find<MainMenu>().Reload();
        Assert.Equal("Level 2", SceneManager.GetActiveScene().name);
        Assert.Equal(1000, GameController.Instance.Budget);
        Find<MainMenu>().Exit();
        Assert.True(quit);
    }

    [Fact]
    public void GameControllerShowsTheBudgetStartsAndRetries() {
        var controller = Level();
        controller.Budget = 750;
        Game.Run(1);
        Assert.Equal("750", controller.BudgetText.text);
        controller.StartGame();
        Assert.True(controller.Started);
        controller.Retry();
        Assert.Equal("Level 1", SceneManager.GetActiveScene().name);
        Assert.False(GameController.Instance.Started);
    }

    [Fact]
    public void BuyingPlacesThePieceWhereDroppedForItsCost() {
        var controller = Level();
        var button = Game.Shop[0];
        Transform Preview() => Find<Transform>(t => t.gameObject.name == "Gear Preview");
        button.OnBeginDrag(new PointerEventData { position = new Vector2(Screen.width - 100, 540) });
        Game.Touch(Spot, TouchPhase.Moved);
        button.OnDrag(new PointerEventData { position = Spot });
        Vector3 world = Camera.main.ScreenToWorldPoint(Spot);
        Assert.Equal(world.x, Preview().position.x);
        button.OnEndDrag(new PointerEventData { position = Spot });
        Game.Run(1);
        var gear = Find<Gear>();
        // Dropped at Spot's world point; the budget falls from 1000 to 900 by the gear's cost of
        // 100.
        Assert.Equal(world.y, gear.transform.position.y, 4);
        Assert.Null(Preview());
        Assert.Equal(900, controller.Budget);
        Assert.Equal(100, gear.GetCost());

        // None of the next three drags buys: 99 is short of the cost, the drop at x = 2141 is 199
        // pixels from the right edge, and the last comes after StartGame; one gear remains and the
        // budget stays at 100.
        controller.Budget = 99;
        Game.Drag(button, new Vector2(300, 300));
        controller.Budget = 100;
        Game.Drag(button, new Vector2(Screen.width - 199, 300));
        controller.StartGame();
        Game.Drag(button, new Vector2(300, 300));
        Assert.Null(Preview());
        Assert.Single(Object.FindObjectsOfType<Gear>());
        Assert.Equal(100, controller.Budget);
    }

    [Fact]
    public void OverlappingPieceIsRefundedAndTriggersAndRemoversGoAtStart() {
        var controller = Level();
        // Two Ghifs at 680 and 920 pixels flank Spot at 800, so the gear dropped between them
        // overlaps and is refunded: 1000 - 2 * 50 = 900.
        Game.Drag(Game.Shop[1], new Vector2(680, 500));
        Game.Drag(Game.Shop[1], new Vector2(920, 500));
        Game.Drag(Game.Shop[0], Spot);
        Game.Run(1);
        Assert.NotNull(Find<Ghif>());
        Assert.Null(Find<Gear>());
        Assert.Equal(900, controller.Budget);
        controller.StartGame();
        Game.Run(1);
        Assert.Null(Find<RemoveOnOccupation>());
        Assert.Null(Find<Remover>());
    }

    [Fact]
    public void RemoverRefundsOnReleaseAfterHalfASecond() {
        var controller = Level();
        Game.Drag(Game.Shop[1], Spot);
        // Ten frames are 0.5 s; after that, a press that begins and ends on the Ghif removes it
        // and gives back its 50, restoring 1000.
        Touch(Spot, TouchPhase.Ended);
        Game.Run(10);
        Touch(Spot, TouchPhase.Began);
        Assert.NotNull(Find<Ghif>());
        Touch(Spot, TouchPhase.Ended);
        Assert.Null(Find<Ghif>());
        Assert.Equal(1000, controller.Budget);

        Application.isEditor = true;
        Game.Drag(Game.Shop[1], Spot);
        Game.Run(10);
        // Set by hand because each frame clears the mouse flags; in editor mode the release comes
        // from the mouse.
        Input.mouseButtonUp = true;
        Game.Run(1);
        Assert.Null(Find<Ghif>());
    }

    [Fact]
    public void GearTurnsItsWayOnceStartedAndSwitchesOnlyBefore() {
        var controller = Level();
        Game.Drag(Game.Shop[0], Spot);
        var gear = Find<Gear>();
        var body = gear.GetComponent<Rigidbody2D>();
        // Before start, a switch flips the gear to clockwise and mirrors the arrow to x scale -1;
        // with Switchable off, it stays that way.
        gear.SwitchDirection();
        Assert.True(gear.ClockWise);
        Assert.Equal(-1, gear.SwitchDirectionTransform.localScale.x);
        gear.Switchable = false;
        gear.SwitchDirection();
        Assert.True(gear.ClockWise);
        Game.Run(2);
        Assert.Equal(0, body.rotation);

        controller.StartGame();
        gear.Switchable = true;
        gear.SwitchDirection();
        Assert.True(gear.ClockWise);
        Game.Run(20);
        // Twenty frames are one second, so clockwise turning reaches -RotationSpeed, and the same
        // time anticlockwise brings it back to 0.
        Assert.Equal(-gear.RotationSpeed, body.rotation, 3);
        gear.ClockWise = false;
        Game.Run(20);
        Assert.Equal(0, body.rotation, 3);
    }

    [Fact]
    public void HingeSlidesDownWithinItsRangeAndFreesTopAtStart() {
        var controller = Level();
        Game.Drag(Game.Shop[3], Spot);
        var hinge = Find<DraggableHingeObstacle>();
        var down = hinge.Down.transform;
        var joint = hinge.GetComponentInChildren<HingeJoint2D>();
        var off = Spot + new Vector2(100, 0);
        var right = new Vector2(Screen.width, Spot.y);
        Assert.False(joint.enabled);
        Assert.Equal(0, hinge.Top.gravityScale);

        Application.isEditor = true;
        Input.mousePosition = Spot;
        Input.mouseButtonDown = true;
        Game.Run(1);
        Input.mousePosition = off;
        Game.Run(1);
        Input.mouseButtonUp = true;
        Game.Run(1);
        // Down's parent is unscaled, so Down's local x is the world x of the release point minus
        // the hinge's x.
        float x = Camera.main.ScreenToWorldPoint(off).x - hinge.transform.position.x;
        Assert.Equal(x, down.localPosition.x, 4);
        Assert.Equal(down.position.x, hinge.GetComponentInChildren<RemoveOnOccupation>().transform.position.x, 4);

        Application.isEditor = false;
        // With a block at Spot and two touches at once, neither the double touch nor a drag from
        // Spot should move Down.
        new GameObject("Block").AddComponent<Collider2D>().transform.position = Camera.main.ScreenToWorldPoint(Spot);
        var press = new Touch { position = off, phase = TouchPhase.Began };
        Input.touches = new[] { press, press };
        Game.Run(1);
        Touch(Spot, TouchPhase.Began);
        Touch(right, TouchPhase.Moved);
        Assert.Equal(x, down.localPosition.x, 4);
        Touch(off, TouchPhase.Began);
        Touch(right, TouchPhase.Moved);
        // Dragging Down itself to the right edge is clamped at MaxX 2; with Down at scale 0.5,
        // both anchors land at 2 / 0.5 = 4.
        Assert.Equal(hinge.MaxX, down.localPosition.x);
        Assert.Equal(hinge.MaxX / down.localScale.x, joint.anchor.x);
        Assert.Equal(hinge.MaxX / down.localScale.x, joint.connectedAnchor.x);

        controller.StartGame();
        Game.Run(1);
        Assert.True(joint.enabled);
        Assert.Equal(1, hinge.Top.gravityScale);
        Assert.Equal(RigidbodyConstraints2D.None, hinge.Top.constraints);
    }

    [Fact]
    public void TntGoesOffOncePushingBodiesInRangeAndShakesTheCameraBack() {
        Level();
        var camera = Camera.main;
        Vector3 place = camera.transform.position;
        float size = camera.orthographicSize;
        Game.Drag(Game.Shop[2], Spot);
        var tnt = Find<TNT>();
        // Bodies at 2 and 5 units sit inside and outside ExplosionRange 3; the one at 0 overlaps
        // the TNT's trigger and sets it off.
        var near = Body(tnt, 2);
        var far = Body(tnt, 5);
        Body(tnt, 0);
        Game.Run(1);
        // The stub's AddForce adds to velocity, so the push shows as a velocity equal to
        // ExplosionForce 10.
        Assert.Equal(tnt.ExplosionForce, near.velocity.x, 4);
        Assert.Equal(0, far.velocity.x);
        Assert.Same(tnt.Exploded, tnt.GetComponent<SpriteRenderer>().sprite);
        Assert.True(tnt.GetComponent<AudioSource>().isPlaying);
        Assert.NotEqual(place, camera.transform.position);
        Assert.Equal(size - tnt.CamZoomInAmount, camera.orthographicSize, 4);

        // A second body on the TNT must not set it off again: near keeps its velocity, while 15
        // frames let the camera return.
        Body(tnt, 0);
        Game.Run(15);
        Assert.Equal(tnt.ExplosionForce, near.velocity.x, 4);
        Assert.Equal(place, camera.transform.position);
        Assert.Equal(size, camera.orthographicSize, 4);
    }

    static Rigidbody2D Body(Component at, float dx) {
        var body = new GameObject("Body");
        body.transform.position = at.transform.position + new Vector3(dx, 0);
        body.AddComponent<Collider2D>();
        return body.AddComponent<Rigidbody2D>();
    }

    [Fact]
    public void BallCollidesOnlyOnceStartedAndMutesQuickImpacts() {
        var controller = Level();
        var ball = Find<PlayerMovement>();
        var audio = ball.GetComponent<AudioSource>();
        var wall = new GameObject("Wall").AddComponent<Collider2D>().transform;
        // Two frames per impact: the wall first leaves the ball so the pair drops out of the
        // contacts, then returns to raise a fresh OnCollisionEnter2D.
        void Impact() {
            wall.position = new Vector3(0, 0);
            Game.Run(1);
            wall.position = ball.transform.position;
            Game.Run(1);
        }
        Impact();
        Assert.False(audio.isPlaying);
        controller.StartGame();
        Game.Run(2);
        Assert.True(audio.isPlaying);
        Assert.Equal(ball.GravityScale, ball.GetComponent<Rigidbody2D>().gravityScale);
        audio.isPlaying = false;
        Impact();
        Assert.False(audio.isPlaying);
        // An impact right after another stays silent; six frames later, 0.3 s, it plays again.
        Game.Run(6);
        Impact();
        Assert.True(audio.isPlaying);
    }

    [Fact]
    public void WonPanelShowsOnlyWhenTheBallRestsInTheGoal() {
        Level().StartGame();
        var ball = Find<PlayerMovement>();
        var body = ball.GetComponent<Rigidbody2D>();
        ball.transform.position = Find<EndPoint>().transform.position;
        body.velocity = new Vector2(0, -0.1f);
        // Still moving in the goal, so no win; once the velocity is zero, one frame shows the
        // panel.
        Game.Run(3);
        Assert.False(Game.WonPanel.activeSelf);
        body.velocity = Vector2.zero;
        Game.Run(1);
        Assert.True(Game.WonPanel.activeSelf);
    }

    [Fact]
    public void FirstClickOrSingleTouchRemovesTheTutorial() {
        Level();
        // Two touches at once leave the tutorial; a single beginning touch or a mouse press
        // removes it and its hint.
        Input.touches = new Touch[2];
        Game.Run(1);
        Assert.NotNull(Find<Tutorial>());
        Touch(Spot, TouchPhase.Began);
        Assert.Null(Find<Tutorial>());
        Assert.Null(Find<Transform>(t => t.gameObject.name == "Hint"));
        Level();
        Input.mouseButtonDown = true;
        Game.Run(1);
        Assert.Null(Find<Tutorial>());
    }
}

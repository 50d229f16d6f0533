// The host example's level scenes: a straight track on a ground box with a wall on its right, the
// car, its spawner, the HUD and menus, the intro camera, the pickups, zones and finish, and the
// ghost replay, each wired as its script expects.
using UnityEngine;

static partial class Scenes
{
    const int CarLayer = 8, CollectibleLayer = 9, BoostZoneLayer = 10, GroundLayer = 11;

    /// <summary>
    /// Level is 0, 1 or 2, as Scenes.Register builds it for scenes 2 to 4. The objects below are
    /// laid out along +z: pullback at -4, pickups from 8 to 24, boost at 30, downhill at 40, brake
    /// at 50, trampoline at 56, forbidden area at 67 and finish at 80.
    /// </summary>
    static void Level(int level)
    {
        Camera camera = MainCamera();
        FollowCam follow = Art(camera.gameObject.AddComponent<FollowCam>());
        // The shift binds before the or, so this is (1 << 11) | 1 = 2049: the ground and the
        // Default layer 0, where the wall and the other solid boxes stay. Triggers, which Box
        // moves to layer 2, and the car, pickup and boost layers are left out.
        follow.collisionLayers = 1 << GroundLayer | 1;
        camera.gameObject.AddComponent<BlurEffect>().enabled = false;
        Scoreboard scoreboard = Make("Scoreboard", camera.transform).AddComponent<Scoreboard>();
        // The not-finished board a little wider than tall; the popups take its proportions too.
        scoreboard.scoreboardBackgroundNotFinishedBlue = new Texture2D(1024, 1000) { name = "scoreboardBackgroundNotFinishedBlue" };
        // Art fills only fields that are still null, so the sized background set above is kept.
        // The scoreboard then starts disabled.
        Art(scoreboard).enabled = false;
        Hud3D(camera.transform);

        // Centre z 94 and length 212 span z -12 to 200, and x runs from -15 to 15. Centre y -0.5
        // and height 1 put the ground's top at y 0, where the pickups and spawn points stand.
        Box("Ground", null, new Vector3(0, -0.5f, 94), new Vector3(30, 1, 212), false).layer = GroundLayer;
        // A solid box spanning x 4.5 to 5.5 and y 0 to 2 along the whole ground. It is not a
        // trigger, so it stays on layer 0, which the follow camera's mask includes.
        Box("Wall", null, new Vector3(5, 1, 94), new Vector3(1, 2, 212), false);

        GameObject car = Car("Car1");
        follow.target = car.transform;

        GameObject spawner = Make("CarSpawner");
        AudioSource music = spawner.AddComponent<AudioSource>();
        music.clip = new AudioClip("ingameMusic", 60f);
        music.loop = true;
        CarSpawner carSpawner = spawner.AddComponent<CarSpawner>();
        // Both templates are built by the same Car() as the scene's car, so either car the spawner
        // makes has the same children, layers and wiring.
        carSpawner.car1 = Engine.Template(() => Car("Car1"));
        carSpawner.car2 = Engine.Template(() => Car("Car2"));

        PointCounter points = Make("PointCounter").AddComponent<PointCounter>();
        // Arrays are set before Art runs, so they keep these lengths of 7 and 22 instead of Art's
        // default of 10.
        points.springOMeters = Blanks("springOMeters", 7);
        points.springLights = Blanks("springLights", 22);
        Art(points);
        Art(Make("IngameUIManager").AddComponent<IngameUIManager>());
        PauseMenu pause = Make("PauseMenu").AddComponent<PauseMenu>();
        // The background four buttons high, as its layout places its three buttons in it.
        pause.background = new Texture2D(1024, 1024) { name = "background" };
        Art(pause);
        Art(Make("HowToPlay").AddComponent<HowToPlay>());
        Make("AndroidRestart").AddComponent<AndroidRestart>();
        // Heights are fractions of the screen, so the pullback sign is centred and the release
        // sign's -0.5 sits below the bottom edge.
        Sign("Pullback_Sign", 0.5f).AddComponent<Pullback_Sign>();
        Sign("Release_Sign", -0.5f).AddComponent<Release_Sign>();

        // Only Level(1) gets the EndCamera, aimed at the car. Level(0) and Level(2) get the
        // FlybyCamera. Both start at (10, 12, 40) and get a two-second clip.
        GameObject intro = Make(level == 1 ? "EndCamera" : "FlybyCamera", null, new Vector3(10, 12, 40));
        intro.AddComponent<Camera>();
        Animation flight = intro.AddComponent<Animation>();
        flight.clip = new AnimationClip("flyby", 2f);
        if (level == 1) Art(intro.AddComponent<EndCamera>()).TargetLookAt = car.transform;
        else Art(intro.AddComponent<FlybyCamera>());

        // Each pickup is a 1.6-high trigger centred at y 0.8, so it rests on the ground's top at y
        // 0. The pickups are 4 apart, from z 8 to 24.
        Pickup<Star>("Star_Bronze", 8);
        Pickup<Star>("Star_Silver", 12);
        Pickup<Star>("Star_Gold", 16);
        Pickup<Present>("Present", 20);
        Pickup<Spring>("Spring", 24);
        // The layer is set after Box has put the trigger on layer 2, so the zone ends on
        // BoostZoneLayer 10. The camera's 2049 mask leaves it out all the same.
        Box("BoostZone", null, new Vector3(0, 1, 30), new Vector3(8, 2, 2), true).AddComponent<BoostZone>().gameObject.layer = BoostZoneLayer;
        // This trigger is 8 long, covering z 36 to 44.
        Box("DownhillZone", null, new Vector3(0, 1, 40), new Vector3(8, 2, 8), true).AddComponent<DownhillZone>();
        Box("BrakeZone", null, new Vector3(0, 1, 50), new Vector3(8, 2, 2), true).AddComponent<BrakeZone>();
        Box("Trampoline", null, new Vector3(0, 1, 56), new Vector3(8, 2, 2), true).AddComponent<Trampoline>();
        GameObject pullback = Box("PullbackZone", null, new Vector3(0, 1, -4), new Vector3(8, 2, 2), true);
        pullback.AddComponent<Renderer>();
        pullback.AddComponent<PullbackZone>();
        // The forbidden volume reaches below the ground; its spawn points stand on the ground.
        GameObject forbidden = Box("ForbiddenArea", null, new Vector3(0, 0, 67), new Vector3(9, 4, 10), true);
        forbidden.AddComponent<Renderer>();
        forbidden.AddComponent<ForbiddenArea>();
        // The two spawn points are at local z -8 and +8, which puts them at world z 59 and 75,
        // just before and after the 10-long volume.
        Make("SpawnPoint", forbidden.transform, new Vector3(0, 0, -8));
        Make("SpawnPoint", forbidden.transform, new Vector3(0, 0, 8));
        FinishLine finish = Box("FinishLine", null, new Vector3(0, 1, 80), new Vector3(10, 2, 2), true).AddComponent<FinishLine>();
        finish.fireworksPrefab = Engine.Template(() => Make("Fireworks"));

        GameObject ghosts = Make("GhostRecorder");
        SpawnGhosts spawn = ghosts.AddComponent<SpawnGhosts>();
        spawn.record = ghosts.AddComponent<RecordRoute>();
        // The lambda reads spawn.record when it runs. That field is set on the line before, so
        // each ghost plays back this scene's RecordRoute.
        spawn.original = Engine.Template(() => Ghost(spawn.record));
    }

    static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size, bool trigger)
    {
        // Make sets the local position, so under a parent such as a car's Body the position is
        // relative to it.
        GameObject go = Make(name, parent, position);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        // Triggers on Ignore Raycast, so the follow camera's ray from the car passes them.
        if (trigger) go.layer = 2;
        return go;
    }

    // A GUITexture sign, centred across the screen at the given height (0..1 of the screen).
    static GameObject Sign(string name, float height)
    {
        GameObject sign = Make(name, null, new Vector3(0.5f, height, 0));
        sign.AddComponent<GUITexture>().texture = Blank(name);
        return sign;
    }

    // A spinning pickup on the track with its two sparkle renderers under "Sparkle Rising".
    static void Pickup<T>(string name, float z) where T : Component
    {
        // Box puts the trigger on layer 2, and the next line replaces that with CollectibleLayer
        // 9.
        GameObject pickup = Box(name, null, new Vector3(0, 0.8f, z), new Vector3(2, 1.6f, 1), true);
        pickup.layer = CollectibleLayer;
        GameObject sparkle = Make("Sparkle Rising", pickup.transform);
        Make("Sparkle1", sparkle.transform).AddComponent<Renderer>();
        Make("Sparkle2", sparkle.transform).AddComponent<Renderer>();
        // The script is added last, once its sparkle children are already in place under the
        // pickup.
        pickup.AddComponent<T>();
    }

    static void Wheels(Car car)
    {
        // The wheels sit 1.4 apart across and 2.2 apart front to back. Car.HandleMotor uses FL.z -
        // BL.z = 2.2 as the wheel base. For example, at 10 units a second and full steer of 10°,
        // the car turns at 10·tan 10°/2.2 ≈ 0.80 rad/s, about 46° a second.
        car.wheelFL = Make("WheelFL", car.transform, new Vector3(-0.7f, 0.3f, 1.1f)).transform;
        car.wheelFR = Make("WheelFR", car.transform, new Vector3(0.7f, 0.3f, 1.1f)).transform;
        car.wheelBL = Make("WheelBL", car.transform, new Vector3(-0.7f, 0.3f, -1.1f)).transform;
        car.wheelBR = Make("WheelBR", car.transform, new Vector3(0.7f, 0.3f, -1.1f)).transform;
    }

    static GameObject Car(string name)
    {
        GameObject car = Make(name);
        car.layer = CarLayer;
        Rigidbody body = car.AddComponent<Rigidbody>();
        body.mass = 100;
        body.drag = 1;
        // Centre y 0.5 and height 1 put the collider's bottom at the car's origin.
        // Car.Check_Is_Grounded casts from 0.5 above the origin for 1 unit, so it reaches 0.5
        // below it.
        BoxCollider box = car.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 0.5f, 0);
        box.size = new Vector3(1.5f, 1, 3);
        ControlledCar controlled = car.AddComponent<ControlledCar>();
        controlled.enabled = false;
        controlled.spring_Powers = 3;
        // ControlledCar is passed as a Car, so the wheel anchors land on the fields Car's steering
        // reads.
        Wheels(controlled);
        AudioSource engine = car.AddComponent<AudioSource>();
        engine.clip = new AudioClip("engine", 2f);
        engine.loop = true;
        car.AddComponent<DontGoThroughThings>();

        GameObject windUpObject = Make("WindUp", car.transform);
        windUpObject.AddComponent<AudioSource>().playOnAwake = false;
        WindUp windUp = Art(windUpObject.AddComponent<WindUp>());
        windUp.car = controlled;
        windUp.windupDummy = Engine.Template(() => Make("WindupDummy"));
        // The CharacterController goes on the object that the template returns.
        CharacterController character = windUp.windupDummy.AddComponent<CharacterController>();
        character.height = 1.4f;
        // The camera height goes from 3 at key 0 to 6 at key 1, and the width from 6 to 12.
        windUp.cameraHeightCurve = new AnimationCurve(new Keyframe(0, 3), new Keyframe(1, 6));
        windUp.cameraWidthCurve = new AnimationCurve(new Keyframe(0, 6), new Keyframe(1, 12));
        // All three WindUp masks hold only the ground layer: 1 << 11 = 2048.
        windUp.groundLayer = 1 << GroundLayer;
        windUp.groundCastLayer = 1 << GroundLayer;
        windUp.collisionLayers = 1 << GroundLayer;

        Make("TiltControl", car.transform).AddComponent<TiltControl>();
        GameObject bodyObject = Make("Body", car.transform);
        // At x ±0.85 the 0.2-wide bumpers sit just outside the 1.5-wide car collider, which ends
        // at ±0.75. Box leaves them on layer 0, and Bumper moves them to CarLayer.
        Bumper<LeftBumper>("LeftBumper", bodyObject.transform, -0.85f);
        Bumper<RightBumper>("RightBumper", bodyObject.transform, 0.85f);
        GameObject shadow = Make("Blob Shadow Projector", car.transform, new Vector3(0, 8.25f, 0));
        shadow.AddComponent<Projector>();
        shadow.AddComponent<blobshadowprojector>();
        return car;
    }

    static void Bumper<T>(string name, Transform body, float x) where T : Component
    {
        GameObject bumper = Box(name, body, new Vector3(x, 0.5f, 0), new Vector3(0.2f, 0.6f, 2.6f), false);
        bumper.layer = CarLayer;
        bumper.AddComponent<T>();
    }

    static GhostCar Ghost(RecordRoute playback)
    {
        // Unlike Car(), the ghost gets no collider and no gravity, and it has no child scripts
        // beyond its wheels.
        GameObject ghost = Make("GhostCar");
        Rigidbody body = ghost.AddComponent<Rigidbody>();
        body.mass = 100;
        body.drag = 1;
        body.useGravity = false;
        GhostCar car = ghost.AddComponent<GhostCar>();
        car.playback = playback;
        Wheels(car);
        return car;
    }

    // The 3D HUD under the main camera: the spring counter with its spring-o-meter lights and the
    // time counter, each with a TextMesh.
    static void Hud3D(Transform camera)
    {
        Transform aligner = Make("ScreenSpaceAligner", camera).AddComponent<ScreenSpaceAligner>().transform;
        SpringCounter springs = Make("SpringCounter", aligner).AddComponent<SpringCounter>();
        TextLabel("SpringText", springs.transform);
        GameObject meter = Make("SpringOmeter", aligner);
        meter.AddComponent<Renderer>();
        SpringOmeter springOmeter = Art(meter.AddComponent<SpringOmeter>());
        // Art, called just above, fills only texture, font, sound, skin and material fields. The
        // Renderer array is therefore built here: ten lights, Light0 to Light9, under the meter.
        springOmeter.springOMeters = new Renderer[10];
        for (int i = 0; i < 10; i++) springOmeter.springOMeters[i] = Make("Light" + i, meter.transform).AddComponent<Renderer>();
        springs.springOMeter = meter.transform;
        TextLabel("TimeText", Make("TimeCounter", aligner).AddComponent<TimeCounter>().transform);
    }

    static void TextLabel(string name, Transform parent)
    {
        GameObject text = Make(name, parent);
        text.AddComponent<TextMesh>();
        text.AddComponent<Renderer>();
    }
}

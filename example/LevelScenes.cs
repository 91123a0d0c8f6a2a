// The new levels (GameControl and carDriver): built by the host as the scene files would hold them.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The cargo prefab, made once by RegisterLevels. Engine.Prefab takes it and its children out
    /// of the live objects and marks them as assets, so scene loads leave it in place, and every
    /// cargo level's loader points at this same object.
    /// </summary>
    static GameObject cargo;

    /// <summary>
    /// Maps scene names to builders: levelN1 to levelN7 are type 1 with n from 1 to 7, levelNa1 is
    /// type 2 with n 1, and freeroamN1 and freeroamN2 are type 0. A builder runs only when its
    /// scene is loaded, so every load builds a fresh level.
    /// </summary>
    static void RegisterLevels()
    {
        cargo = Engine.Prefab("cargo", Cargo);
        // n is a fresh copy for each pass. The loop's i is one variable shared by all seven
        // lambdas, so without the copy they would all read 8 by the time a scene is loaded.
        for (int i = 1; i <= 7; i++) { int n = i; Engine.scenes["levelN" + n] = () => Level(1, n); }
        Engine.scenes["levelNa1"] = () => Level(2, 1);
        Engine.scenes["freeroamN1"] = () => Level(0, 1);
        Engine.scenes["freeroamN2"] = () => Level(0, 2);
    }

    // type is GameControl.lvlType: 0 free roam (one start waypoint), 1 waypoints to a finish, 2 cargo.
    static void Level(int type, int n)
    {
        // Every reference below goes straight into GameControl's fields, as the scene file would
        // hold it, so GameControl never has to search for them.
        var gc = Add<GameControl>(Obj("GameControl"));
        gc.lvlType = type;
        gc.level = n;
        // The main follower sits at distance 2 and height 0.75, the sensor follower at distance 3
        // and height 1 (see Cam).
        gc.camScript = Cam("camMain", 2, 0.75f);
        gc.senScript = Cam("camSensor", 3, 1);
        gc.sndWP = Add<AudioSource>(Obj("sndWP"));

        // the canvas: panels, buttons, the power slider and the HUD needles
        var ui = Obj("Canvas").transform;
        gc.pnlStart = Obj("pnlStart", ui);
        gc.txtStart = Label("txtStart", gc.pnlStart.transform);
        Btn("btnStart", gc.pnlStart.transform, gc.startLevel);
        Btn("btnQuit", gc.pnlStart.transform, gc.quitLevel);
        // The pause and finish panels start inactive. LoadScene wakes only objects that are active
        // in the hierarchy, so the buttons under these panels get no Awake until a panel is shown.
        gc.pnlPause = Obj("pnlPause", ui, active: false);
        Btn("btnPause", gc.pnlPause.transform, gc.pause);
        // btnQuit appears three times and btnPause twice. The host's click command finds a button
        // by name among active objects, so which copy answers depends on which panels are showing.
        Btn("btnQuit", gc.pnlPause.transform, gc.quitLevel);
        gc.pnlFinish = Obj("pnlFinish", ui, active: false);
        gc.txtFinish = Label("txtFinish", gc.pnlFinish.transform);
        Btn("btnReplay", gc.pnlFinish.transform, gc.replayLevel);
        gc.btnNextLvl = Btn("btnNextLvl", gc.pnlFinish.transform, gc.nextLevel).gameObject;
        Btn("btnQuit", gc.pnlFinish.transform, gc.quitLevel);
        gc.objTimer = Obj("objTimer", ui);
        gc.txtTime = Label("txtTime", gc.objTimer.transform);
        Btn("btnPause", ui, gc.pause);
        Btn("btnFlip", ui, gc.flipCar);
        Btn("btnReset", ui, gc.resetCar);
        // Both control panels get the same four buttons, each marked through UIButton.inputPos.
        // Only L and R are gathered, two per panel, so btnUD holds four objects in the order pnlC1
        // L, pnlC1 R, pnlC2 L, pnlC2 R.
        var steer = new List<GameObject>();
        foreach (var p in new[] { "pnlC1", "pnlC2" })
        {
            var pnl = Obj(p, ui);
            // Sets the field named after the panel by reflection. GameControl must have public
            // fields named exactly pnlC1 and pnlC2, or GetField gives null and SetValue throws.
            typeof(GameControl).GetField(p).SetValue(gc, pnl);
            foreach (var d in new[] { "FW", "BW", "L", "R" })
            {
                var b = Obj("btn" + d, pnl.transform);
                Add<Image>(b);
                Add<UIButton>(b).inputPos = d;
                if (d == "L" || d == "R") steer.Add(b);
            }
        }
        gc.btnUD = steer.ToArray();
        var sld = Obj("sldIPW", ui);
        Add<RectTransform>(sld);
        gc.sldIPW = Add<Slider>(sld);
        // The value is set before the listener is added, so this start value of 1 calls nothing.
        gc.sldIPW.value = 1;
        // Every later change, including the host's slide command, calls setPower. The new value v
        // is not passed on.
        gc.sldIPW.onValueChanged.AddListener(v => gc.setPower());
        foreach (var h in new[] { "Image_Heading", "Image_Target", "Image_TargetH" }) Add<Image>(Obj(h, ui));

        // the course: waypoints (the first is the start), ground, a wall for the camera check, a boost pad
        var block = Add<wpBlock>(Obj("wpBlock"));
        // Type 1 gets four waypoints: the start at the origin, then (10,0,10), (0,4,20) and the
        // finish at (0,0,30). Types 0 and 2 get only the start.
        var at = type == 1 ? new[] { Vector3.zero, new Vector3(10, 0, 10), new Vector3(0, 4, 20), new Vector3(0, 0, 30) } : new[] { Vector3.zero };
        block.WP = new wayPoint[at.Length];
        for (int i = 0; i < at.Length; i++)
        {
            // Each waypoint is a 3 x 3 x 1 trigger box under wpBlock, stored at its own index, so
            // WP[i].num equals i.
            var wp = block.WP[i] = Add<wayPoint>(Box<BoxCollider>("wp" + i, at[i], new Vector3(3, 3, 1), trigger: true, parent: block.transform).gameObject);
            wp.num = i;
            // For type 1 only i = 3, the last of four, is a finish. One-point levels have no
            // finish at all.
            wp.finish = type == 1 && i == at.Length - 1;
            wp.visual = Obj("visual", wp.transform);
            wp.flag = Obj("flag", wp.transform);
            wp.pointer = Obj("pointer", wp.transform);
        }
        Box<BoxCollider>("ground1", new Vector3(0, 0, 15), new Vector3(40, 1, 60), "G1");
        Box<BoxCollider>("ground2", new Vector3(40, 0, 0), new Vector3(20, 1, 20), "G2");
        // The wall goes on layer 9, the only bit set in the trucks' camCheckLM mask (1 << 9).
        Box<BoxCollider>("wall", new Vector3(0, 2, 50), new Vector3(4, 4, 0.5f)).gameObject.layer = 9;
        // The pad's box spans heights 0.5 to 0.7, so it rests on ground1, whose top face is at
        // 0.5.
        var pad = Box<BoxCollider>("boostPad", new Vector3(0, 0.6f, 25), new Vector3(3, 0.2f, 3), trigger: true).gameObject;
        Add<newBoostPad>(pad).sndBoost = Add<AudioSource>(pad);

        if (type == 2)
        {
            // The loader's spawn point sp sits 2 above it. Its load array holds the cargo prefab's
            // own transform rather than a live copy.
            var loader = Add<loadSpawn>(Box<BoxCollider>("loader", new Vector3(0, 1.5f, 10), new Vector3(4, 2, 4), trigger: true).gameObject);
            loader.sp = Obj("sp", loader.transform, new Vector3(0, 2, 0)).transform;
            loader.load = new[] { cargo.transform };
            Box<BoxCollider>("deliveryZone", new Vector3(10, 1.5f, 25), new Vector3(4, 2, 4), "deliveryZone", true);
        }

        // scenery that moves by itself
        var arrow = Add<rotateArrow>(Obj("arrow", position: new Vector3(0, 3, 10)));
        // The arrow turns at speed 90. The suspension and the fixed camera below both take the
        // arrow's transform as their target.
        arrow.speed = 90;
        Add<rotateFinish>(Obj("finishSign", position: new Vector3(0, 3, 30))).speed = 45;
        var osc = Add<Oscillator>(Obj("platform", position: new Vector3(-10, 1, 10)));
        osc.speed = 90;
        osc.height = 1;
        Add<suspension>(Obj("suspension", position: new Vector3(5, 1, 10))).target = arrow.transform;
        Add<CameraFixed>(Obj("CameraFixed", position: new Vector3(0, 5, -5))).TargetLookAt = arrow.transform;
        Add<instantDestroy>(Obj("instantDestroy"));
        Add<screenshot>(Obj("screenshot"));
    }

    /// <summary>
    /// Returns the camFollow script rather than the Camera, because callers store the follower in
    /// GameControl.
    /// </summary>
    static camFollow Cam(string name, float distance, float height)
    {
        var g = Obj(name);
        Add<Camera>(g);
        var cam = Add<camFollow>(g);
        cam.distance = distance;
        cam.height = height;
        return cam;
    }

    // the loader's cargo block
    static GameObject Cargo()
    {
        // A 0.3 cube at the origin. Its Rigidbody goes to tempCargo's rb. This builder runs once,
        // inside Engine.Prefab, while the engine's building flag is set.
        var box = Box<BoxCollider>("cargo", default, new Vector3(0.3f, 0.3f, 0.3f));
        Add<tempCargo>(box.gameObject).rb = Add<Rigidbody>(box.gameObject);
        return box.gameObject;
    }
}

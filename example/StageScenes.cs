// The old stages (MainControl and Car): built by the host as the scene files would hold them.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The explosion prefab: a bare object built once and shared by every stage's car.
    /// </summary>
    static GameObject explosion;

    /// <summary>
    /// level1 to level14 build type "stage" and level15 builds "soccer". freeroam1 reuses level
    /// number 1 as type "free".
    /// </summary>
    static void RegisterStages()
    {
        explosion = Engine.Prefab("explosion", () => Obj("explosion"));
        for (int n = 1; n <= 15; n++)
        {
            // level is copied per pass for the same reason as n in RegisterLevels: a lambda
            // capturing n would read 16.
            int level = n;
            Engine.scenes["level" + n] = () => Stage(level, level == 15 ? "soccer" : "stage");
        }
        Engine.scenes["freeroam1"] = () => Stage(1, "free");
    }

    // level1..level15 and freeroam1 share one course: the start, two reset points, the pickups, a
    // FAIL box, a FAILR box under it and, but in free roam, the Finish (for the ball on level15).
    static void Stage(int level, string levelType)
    {
        // MainControl lives on GENERAL, with an AudioSource beside it.
        var mc = Add<MainControl>(Obj("GENERAL"));
        Add<AudioSource>(mc.gameObject);
        mc.level = level;
        mc.levelType = levelType;
        // Each name must be a public field of MainControl, or GetField gives null and SetValue
        // throws. Each field gets a bare Texture named after it.
        foreach (var t in new[] { "playBtn", "closeBtn", "replayBtn", "nextBtn", "resetBtn", "timeBoard" })
            typeof(MainControl).GetField(t).SetValue(mc, Asset<Texture>(t));
        // The styles are likewise set by field name, each a default GUIStyle.
        foreach (var s in new[] { "msgBgStyle", "msgBtnStyle", "hudTime", "timeBoardSt", "textStyle" })
            typeof(MainControl).GetField(s).SetValue(mc, new GUIStyle());

        // The car
        var go = Obj("car", position: new Vector3(0, 0.3f, 0), tag: "CAR");
        Add<BoxCollider>(go).size = new Vector3(0.8f, 0.3f, 1.4f);
        Add<Rigidbody>(go).mass = 20;
        // carScript and controlScript link MainControl and Car in both directions.
        var car = mc.carScript = Add<Car>(go);
        car.controlScript = mc;
        car.audiosource = Add<AudioSource>(go);
        var fx = car.audioScript = Add<SoundEffects>(go);
        fx.channel1 = Add<AudioSource>(Obj("snd1", go.transform));
        fx.channel2 = Add<AudioSource>(Obj("snd2", go.transform));
        fx.channel3 = Add<AudioSource>(Obj("snd3", go.transform));
        fx.pickupClip = Asset<AudioClip>("pickup");
        fx.thump = Asset<AudioClip>("thump");
        // Wheels sit 0.1 below the car's centre, 0.4 to each side and 0.6 fore or aft, so wfl is
        // at (-0.4, -0.1, 0.6).
        WheelCollider Wheel(string name, float x, float z) => Add<WheelCollider>(Obj(name, go.transform, new Vector3(x, -0.1f, z)));
        car.wfl = Wheel("wfl", -0.4f, 0.6f);
        car.wfr = Wheel("wfr", 0.4f, 0.6f);
        car.wrl = Wheel("wrl", -0.4f, -0.6f);
        car.wrr = Wheel("wrr", 0.4f, -0.6f);
        car.centerOfMass = Obj("centerOfMass", go.transform, new Vector3(0, -0.1f, 0)).transform;
        car.explosion = explosion;
        Add<MeshRenderer>(Obj("body", go.transform));
        Add<MeshRenderer>(Obj("cshadow", go.transform, new Vector3(0, -0.3f, 0)));
        var tl = Add<taillight>(Obj("taillights", go.transform, new Vector3(0, 0.1f, -0.7f)));
        Add<MeshRenderer>(tl.gameObject);
        tl.carScript = car;
        tl.haloObjL = Obj("haloL", tl.transform, new Vector3(-0.3f, 0, 0), active: false);
        tl.haloObjR = Obj("haloR", tl.transform, new Vector3(0.3f, 0, 0), active: false);
        tl.matOn = Asset<Material>("matOn");
        tl.matOff = Asset<Material>("matOff");
        // Index 0 is a plain transform with no collider, copied from the car's start position (0,
        // 0.3, 0). Indexes 1 and 2 are trigger boxes at z 20 and 40, whose num equals their index.
        car.resetPoint = new[] { Obj("start", position: go.transform.position).transform, ResetPoint(1, 20), ResetPoint(2, 40) };

        // The camera, its sensor and the touch buttons
        var cam = Add<CameraSwingman>(Obj("Main Camera", position: new Vector3(0, 0.6f, -1)));
        cam.target = go.transform;
        // A 0.2 trigger cube under the camera, whose CameraSensor points back at the camera
        // script.
        var sensor = Box<BoxCollider>("camCheck", default, new Vector3(0.2f, 0.2f, 0.2f), trigger: true, parent: cam.transform);
        Add<CameraSensor>(sensor.gameObject).camScript = cam;
        var td = Add<TouchDetect>(Obj("TouchDetect"));
        td.MainCamera = Add<Camera>(td.gameObject);
        td.gui_up = Arrow("GUIup", td.transform, typeof(GUIup));
        td.gui_down = Arrow("GUIdown", td.transform, typeof(GUIdown));
        td.gui_left = Arrow("GUIleft", td.transform, typeof(GUIleft));
        td.gui_right = Arrow("GUIright", td.transform, typeof(GUIright));
        // The brake texture gets no arrow script, only its GUITexture.
        td.gui_brake = Arrow("GUIbrake", td.transform, null);

        // The course
        foreach (var (tag, z) in new[] { ("puBoost", 8f), ("puSpeed", 10f), ("puTorque", 12f), ("pdBoost", 14f) })
            Box<BoxCollider>(tag, new Vector3(0, 0.5f, z), Vector3.one, tag, true);
        // FAIL is a solid box beside the track. FAILR is a 100 x 100 trigger at y -5 that spans
        // the whole course below it.
        Box<BoxCollider>("FAIL", new Vector3(3, 0.5f, 30), new Vector3(2, 1, 10), "FAIL");
        Box<BoxCollider>("FAILR", new Vector3(0, -5, 30), new Vector3(100, 1, 100), "FAILR", true);
        // Built for every stage type except free roam; ball is true only for soccer.
        if (levelType != "free")
            Add<Finish>(Box<BoxCollider>("Finish", new Vector3(0, 1, 60), new Vector3(6, 2, 1), "finish", true).gameObject).ball = levelType == "soccer";
        // The ball has a Rigidbody and is tagged "ball". It exists only on level15.
        if (levelType == "soccer")
            Add<Rigidbody>(Box<BoxCollider>("ball", new Vector3(0, 0.3f, 3), new Vector3(0.5f, 0.5f, 0.5f), "ball").gameObject);
        Add<FPSDisplay>(Obj("FPSDisplay"));
        Add<RotateGameObject>(Obj("windmill", position: new Vector3(-5, 2, 20))).rot_speed_y = 90;
    }

    /// <summary>
    /// Each reset point is a trigger 6 wide across the track, tagged resetPoint and numbered.
    /// </summary>
    static Transform ResetPoint(int num, float z)
    {
        var rp = Box<BoxCollider>("resetPoint" + num, new Vector3(0, 0.5f, z), new Vector3(6, 2, 1), "resetPoint", true);
        Add<resetPoint>(rp.gameObject).num = num;
        return rp.transform;
    }

    /// <summary>
    /// The script is added by type only when given, then a GUITexture holding a bare texture named
    /// after the object.
    /// </summary>
    static GUITexture Arrow(string name, Transform parent, System.Type script)
    {
        var g = Obj(name, parent);
        if (script != null) g.AddComponent(script);
        var t = Add<GUITexture>(g);
        t.texture = Asset<Texture>(name);
        return t;
    }
}

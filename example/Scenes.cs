// The scenes and prefabs, built in code as the engine would load them from the project's scene
// files: just the objects that the scripts look up, hold in their fields, or that the user needs.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void Register()
    {
        Engine.scenes["gameload"] = GameLoad;
        Engine.scenes["menu"] = Menu;
        Engine.scenes["levelload"] = () => Add<levelload>(Obj("levelload"));
        foreach (var car in new[] { "RW1_1-5", "RW1B_1-5", "RW1C_1-5", "RW2_1-5" })
            Engine.Prefab("Cars/" + car, () => Truck(car));
        RegisterLevels();
        RegisterStages();
    }

    // ---- helpers shared by every scene ----
    public static GameObject Obj(string name, Transform parent = null, Vector3 position = default, string tag = null, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent);
        g.transform.localPosition = position;
        if (tag != null) g.tag = tag;
        g.activeSelf = active;
        return g;
    }
    public static T Add<T>(GameObject g) where T : Component => g.AddComponent<T>();
    public static T Asset<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };
    public static Text Label(string name, Transform parent) => Add<Text>(Obj(name, parent));
    public static Button Btn(string name, Transform parent, UnityAction onClick)
    {
        var g = Obj(name, parent);
        Add<Image>(g);
        var b = Add<Button>(g);
        b.onClick.AddListener(onClick);
        return b;
    }
    public static T Box<T>(string name, Vector3 position, Vector3 size, string tag = null, bool trigger = false, Transform parent = null) where T : Collider
    {
        var c = Add<T>(Obj(name, parent, position, tag));
        c.size = size;
        c.isTrigger = trigger;
        return c;
    }

    // ---- gameload: DATA's object, kept for the whole run, and the gameload object ----
    static void GameLoad()
    {
        var data = Obj("DATA");
        Add<DATA>(data);
        Add<gameData>(data);
        Add<myUAds>(data);
        Add<myVG>(data);
        Add<gameload>(Obj("gameload"));
    }

    static void Menu()
    {
        var menu = Add<MainMenu>(Obj("MainMenu"));
        Add<AudioSource>(menu.gameObject);
        menu.uiPanels = new GameObject[10];
        for (int i = 0; i < 10; i++) menu.uiPanels[i] = Obj("pnl" + i, menu.transform);
        foreach (var b in new[] { "btnB1", "btnB2", "btnB3", "btnB4" })
            typeof(MainMenu).GetField(b).SetValue(menu, Obj(b, menu.transform));
        // Only the buttons that reach the stages, wired as issue 4 says (the menu's own issue builds them all).
        var p = menu.uiPanels;
        Btn("btnPlay", p[0].transform, () => menu.setMenuPanel(1));
        Btn("btnClassic", p[1].transform, () => { menu.setMenuPanel(4); menu.prepareLvlMenu(); });
        Btn("btnFreeRoam", p[1].transform, () => menu.setMenuPanel(3));
        Btn("btnFree1", p[3].transform, () => menu.loadFreeLvl("freeroam1"));
        menu.btnLocked = Asset<Sprite>("btnLocked");
        menu.btnLevel = new GameObject[15];
        for (int i = 0; i < 15; i++)
        {
            int n = i + 1;
            menu.btnLevel[i] = Btn("btnLevel" + n, p[4].transform, () => menu.loadStageLvl(n)).gameObject;
            Label("Text", menu.btnLevel[i].transform).text = n.ToString();
        }
    }

    // ---- the truck prefabs (carDriver) ----
    static GameObject Truck(string code)
    {
        var truck = Obj(code, tag: "Player");
        var rb = Add<Rigidbody>(truck);
        rb.mass = 20;
        Box<BoxCollider>("body", new Vector3(0, 0.35f, 0), new Vector3(0.8f, 0.3f, 1.4f), parent: truck.transform);
        var car = Add<carDriver>(truck);
        car.torque = 50; car.topSpeed = 10; car.brakeTrq = 20;
        car.powerCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        car.RB = rb;
        car.COM = new Vector3(0, -0.2f, 0);
        car.sndEngine = Add<AudioSource>(Obj("sndEngine", truck.transform));
        car.sndThump = Add<AudioSource>(Obj("sndThump", truck.transform));
        car.camCheckLM = 1 << 9;
        car.taillights = Add<MeshRenderer>(Obj("taillights", truck.transform, new Vector3(0, 0.35f, -0.7f)));
        car.mtlTLOn = Asset<Material>("mtlTLOn");
        car.mtlTLOff = Asset<Material>("mtlTLOff");
        car.tlHalo = Obj("halo", truck.transform, new Vector3(0, 0.35f, -0.75f), active: false);
        car.indicator = Obj("indicator", truck.transform).transform;
        car.wheels = new System.Collections.Generic.List<wheelObject>();
        foreach (var (name, x, z) in new[] { ("FL", -0.5f, 0.7f), ("FR", 0.5f, 0.7f), ("RL", -0.5f, -0.7f), ("RR", 0.5f, -0.7f) })
        {
            var wc = Add<WheelController>(Obj("wheel" + name, truck.transform, new Vector3(x, 0, z)));
            Add<CapsuleCollider>(Obj("rim" + name, wc.transform)).size = new Vector3(0.2f, 0.6f, 0.6f);
            var mesh = Obj("mesh" + name, truck.transform, new Vector3(x, 0, z));
            Add<MeshRenderer>(mesh);
            Add<wheelAnimate>(mesh).CCollider = wc;
            car.wheels.Add(new wheelObject { wc = wc, steer = z > 0, power = true });
        }
        var bar = Add<AR_bar>(truck);
        bar.WheelL = car.wheels[2].wc;
        bar.WheelR = car.wheels[3].wc;
        return truck;
    }
}

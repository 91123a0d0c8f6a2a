// The scenes and prefabs, built in code as the engine would load them from the project's scene
// files: just the objects that the scripts look up, hold in their fields, or that the user needs.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Program calls this once before the first scene. Scenes become builders that run on each
    /// load. The prefabs (trucks, cargo, explosion) are built here at once, because Engine.Prefab
    /// calls its maker immediately.
    /// </summary>
    public static void Register()
    {
        Engine.scenes["gameload"] = GameLoad;
        Engine.scenes["menu"] = Menu;
        Engine.scenes["levelload"] = () => Add<levelload>(Obj("levelload"));
        // Each code becomes a prefab at "Cars/" plus the code, so "Cars/RW1_1-5" is RW1_1-5. All
        // four are built by the same Truck method and differ only in the root's name.
        foreach (var car in new[] { "RW1_1-5", "RW1B_1-5", "RW1C_1-5", "RW2_1-5" })
            Engine.Prefab("Cars/" + car, () => Truck(car));
        RegisterLevels();
        RegisterStages();
    }

    // ---- helpers shared by every scene ----
    public static GameObject Obj(string name, Transform parent = null, Vector3 position = default, string tag = null, bool active = true)
    {
        // The parent is set before the local position, so position counts from the parent. active:
        // false clears only activeSelf; the children keep their own flags but are inactive in the
        // hierarchy.
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent);
        g.transform.localPosition = position;
        if (tag != null) g.tag = tag;
        g.activeSelf = active;
        return g;
    }
    public static T Add<T>(GameObject g) where T : Component => g.AddComponent<T>();
    /// <summary>
    /// A bare asset object that carries only its name. Nothing is loaded from disk.
    /// </summary>
    public static T Asset<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };
    public static Text Label(string name, Transform parent) => Add<Text>(Obj(name, parent));
    /// <summary>
    /// Every button gets an Image, which the menu's level buttons later give a sprite, and exactly
    /// one click listener.
    /// </summary>
    public static Button Btn(string name, Transform parent, UnityAction onClick)
    {
        var g = Obj(name, parent);
        Add<Image>(g);
        var b = Add<Button>(g);
        b.onClick.AddListener(onClick);
        return b;
    }
    /// <summary>
    /// The position is local to the parent when one is given. trigger makes the box a trigger, as
    /// the waypoints, pickups and reset points need.
    /// </summary>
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

    // ---- menu: MainMenu, its music, the panels (0 main, 1 modes, 2 stages of a location, 3 free roam,
    // 4 classic stages, 5 options, 9 trucks; 6 to 8 unused) and a button for each menu action. Where a
    // click also fills a panel's buttons (btnLocation0/1, btnClassic), the panel is shown first: the
    // engine's GetComponentInChildren finds nothing in an inactive panel.
    static void Menu()
    {
        // The music source sits on MainMenu's own object as a looping clip.
        var m = Add<MainMenu>(Obj("MainMenu"));
        var music = Add<AudioSource>(m.gameObject);
        music.clip = Asset<AudioClip>("menuMusic");
        music.loop = true;
        m.btnLocked = Asset<Sprite>("btnLocked");
        m.btnOpen = Asset<Sprite>("btnOpen");
        m.carSpawnPoint = Obj("carSpawnPoint", null, new Vector3(0, 0.5f, 4)).transform;
        var canvas = Obj("Canvas").transform;
        // Ten panels, with only pnl0 active at load. Panels 1 to 8 each get a btnBack calling
        // setMenuPanel(-1). pnl9 gets its own back button further down, which also clears the car
        // menu.
        var p = m.uiPanels = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            p[i] = Obj("pnl" + i, canvas, active: i == 0);
            if (i > 0 && i < 9) Btn("btnBack", p[i].transform, () => m.setMenuPanel(-1));
        }
        Transform P(int i) => p[i].transform;
        // Makes count buttons numbered from 1, each with the open sprite and a child label showing
        // its number; click receives that number, not a zero-based index. Levels("btnLevel", 15,
        // …) makes btnLevel1 to btnLevel15 with labels txtLevel1 to txtLevel15, since Substring(3)
        // drops "btn".
        GameObject[] Levels(string name, int count, Transform panel, Action<int> click)
        {
            var list = new GameObject[count];
            for (int n = 1; n <= count; n++)
            {
                // k is a fresh copy for each pass. A lambda capturing n would read it after the
                // loop, as count + 1.
                int k = n;
                var b = Btn(name + n, panel, () => click(k));
                b.GetComponent<Image>().sprite = m.btnOpen;
                Label("txt" + name.Substring(3) + n, b.transform).text = n.ToString();
                list[n - 1] = b.gameObject;
            }
            return list;
        }

        Btn("btnPlay", P(0), () => m.setMenuPanel(1));
        Btn("btnOptions", P(0), () => { m.prepareOptMenu(); m.setMenuPanel(5); });
        Btn("btnExit", P(0), m.exitGame);

        Btn("btnLocation0", P(1), () => { m.setMenuPanel(2); m.setLocationStages(0); });
        Btn("btnLocation1", P(1), () => { m.setMenuPanel(2); m.setLocationStages(1); });
        Btn("btnFreeRoam", P(1), () => m.setMenuPanel(3));
        Btn("btnClassic", P(1), () => { m.setMenuPanel(4); m.prepareLvlMenu(); });

        // Panel 2 gets seven buttons calling selectLevelN(1 to 7), and panel 4 gets fifteen
        // calling loadStageLvl(1 to 15), matching the scenes level1 to level15.
        m.btnLevelN = Levels("btnLevelN", 7, P(2), m.selectLevelN);
        // The two new free-roam scenes go through selectLevelFree. The old freeroam1 is loaded
        // directly by loadFreeLvl.
        Btn("btnFreeN1", P(3), () => m.selectLevelFree("freeroamN1"));
        Btn("btnFreeN2", P(3), () => m.selectLevelFree("freeroamN2"));
        Btn("btnFree1", P(3), () => m.loadFreeLvl("freeroam1"));
        m.btnLevel = Levels("btnLevel", 15, P(4), m.loadStageLvl);

        // options: a row a setting; the steering rows (optRRGroup) and their heading (rrElements) are
        // for touch control only
        Btn("btnMusic", P(5), m.setMusic);
        m.txtMusic = Label("txtMusic", P(5));
        // Builds a row named "opt" plus the name, with Prev and Next buttons passing -1 and +1 to
        // the setter and a label returned through text. Row("SteerPos", …) makes optSteerPos with
        // btnSteerPosPrev, btnSteerPosNext and txtSteerPos.
        Transform Row(string name, Action<int> set, out Text text, string textName = null)
        {
            var row = Obj("opt" + name, P(5)).transform;
            Btn("btn" + name + "Prev", row, () => set(-1));
            Btn("btn" + name + "Next", row, () => set(1));
            text = Label(textName ?? "txt" + name, row);
            return row;
        }
        // The label name is given explicitly here, so the label is txtControlType rather than
        // txtControl.
        Row("Control", m.setControlType, out m.txtControlType, "txtControlType");
        m.rrElements = new[] { Label("lblSteering", P(5)).gameObject };
        m.rrElements[0].GetComponent<Text>().text = "Steering buttons";
        // Only the three steering rows go into optRRGroup; the control row stays outside it.
        m.optRRGroup = new[]
        {
            Row("SteerPos", m.setSteerPos, out m.txtSteerPos).gameObject,
            Row("SteerRate", m.setSteerRate, out m.txtSteerRate).gameObject,
            Row("ReturnRate", m.setReturnRate, out m.txtReturnRate).gameObject,
        };

        // Prev and next pass -1 and +1 to carSpawn.
        Btn("btnCarPrev", P(9), () => m.carSpawn(-1));
        Btn("btnCarNext", P(9), () => m.carSpawn(1));
        Btn("btnGo", P(9), m.loadGame);
        Btn("btnBack", P(9), () => { m.cleanCarMenu(); m.setMenuPanel(-1); });

        // banners on the main panel and the advert panel: their clicks go to clickBanner, which opens nothing
        GameObject Banner(string name, Transform parent, bool active = true)
        {
            // The active flag is set after the button is built. btnB2 to btnB4 therefore exist
            // inactive, while btnB1 and both advert banners start active.
            var b = Btn(name, parent, () => m.clickBanner("")).gameObject;
            b.activeSelf = active;
            return b;
        }
        m.btnB1 = Banner("btnB1", P(0));
        m.btnB2 = Banner("btnB2", P(0), false);
        m.btnB3 = Banner("btnB3", P(0), false);
        m.btnB4 = Banner("btnB4", P(0), false);
        // The advert panel starts hidden, so its banners, though active themselves, are inactive
        // in the hierarchy.
        m.pnlAdvert = Obj("pnlAdvert", canvas, active: false);
        m.btnAd1 = Banner("btnAd1", m.pnlAdvert.transform);
        m.btnAd2 = Banner("btnAd2", m.pnlAdvert.transform);
    }

    // ---- the truck prefabs (carDriver) ----
    static GameObject Truck(string code)
    {
        // The root and its child collider box are both tagged Player. The box sits 0.35 up and
        // measures 0.8 x 0.3 x 1.4.
        var truck = Obj(code, tag: "Player");
        var rb = Add<Rigidbody>(truck);
        rb.mass = 20;
        Box<BoxCollider>("truck", new Vector3(0, 0.35f, 0), new Vector3(0.8f, 0.3f, 1.4f), "Player", parent: truck.transform);
        var car = Add<carDriver>(truck);
        car.torque = 50; car.topSpeed = 10; car.brakeTrq = 20;
        car.powerCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        car.RB = rb;
        car.COM = new Vector3(0, -0.2f, 0);
        car.sndEngine = Add<AudioSource>(Obj("sndEngine", truck.transform));
        car.sndThump = Add<AudioSource>(Obj("sndThump", truck.transform));
        // A mask with only bit 9 set (value 512), matching the wall that LevelScenes puts on layer
        // 9.
        car.camCheckLM = 1 << 9;
        car.taillights = Add<MeshRenderer>(Obj("taillights", truck.transform, new Vector3(0, 0.35f, -0.7f)));
        car.mtlTLOn = Asset<Material>("mtlTLOn");
        car.mtlTLOff = Asset<Material>("mtlTLOff");
        car.tlHalo = Obj("halo", truck.transform, new Vector3(0, 0.35f, -0.75f), active: false);
        car.indicator = Obj("indicator", truck.transform).transform;
        car.wheels = new System.Collections.Generic.List<wheelObject>();
        // Wheels are added in the order FL, FR, RL, RR. The sign of z decides the roles: the front
        // pair (z 0.7) steers, and the rear pair (z -0.7) is powered.
        foreach (var (name, x, z) in new[] { ("FL", -0.5f, 0.7f), ("FR", 0.5f, 0.7f), ("RL", -0.5f, -0.7f), ("RR", 0.5f, -0.7f) })
        {
            var wc = Add<WheelController>(Obj("wheel" + name, truck.transform, new Vector3(x, 0, z)));
            Add<CapsuleCollider>(Obj("rim" + name, wc.transform)).size = new Vector3(0.2f, 0.6f, 0.6f);
            var mesh = Obj("mesh" + name, truck.transform, new Vector3(x, 0, z));
            Add<MeshRenderer>(mesh);
            // The visible mesh is a sibling of the wheel object under the truck, not its child.
            // wheelAnimate gets the wheel through CCollider.
            Add<wheelAnimate>(mesh).CCollider = wc;
            car.wheels.Add(new wheelObject { wc = wc, steer = z > 0, power = z < 0 });
        }
        var bar = Add<AR_bar>(truck);
        // Indexes 2 and 3 are RL and RR, so the bar links the rear pair.
        bar.WheelL = car.wheels[2].wc;
        bar.WheelR = car.wheels[3].wc;
        return truck;
    }
}
